/// <summary>
/// Background job which downloads the update information.
/// </summary>
public sealed class DeviceQueryTask : ProgressWorker
{
    /// <summary>
    /// The constructor.
    /// </summary>
    public DeviceQueryTask()
    {
    }

    /// <summary>
    /// Runs the job.
    /// </summary>
    /// <returns>Always null.</returns>
    public override object? RunJob()
    {
        // The checker is built with the server address and the info URL on every run.
        UpdateChecker checker = new UpdateChecker(UpdateChecker.GetServerAddress(), UpdateChecker.BuildInfoUrl());
        // The download result is not kept; the job always returns null.
        checker.TryDownloadXml();
        return null;
    }
}
