/// <summary>
/// How UpdateClient.CopyDirectory treats a file it still cannot copy after its retries: batch
/// (backup, install) stops the copy and fails; required (restoring the backup) skips the file
/// and copies the rest.
/// </summary>
public sealed partial class UpdateClient
{
    [System.Flags]
    public enum CopyOptions
    {
        batch = 1,
        required = 2,
    }
}
