/// <summary>
/// Stand-in for the program's file name texts of the first-version data files (their extensions
/// now and in the older naming, for the file and its backup), which are not part of the code: like
/// the hidden-string stand-ins, each entry returns its own name.
/// </summary>
public static class DataFileNames
{
    public static string Extension { get { return nameof(Extension); } }
    public static string LegacyExtension { get { return nameof(LegacyExtension); } }
    public static string BackupExtension { get { return nameof(BackupExtension); } }
    public static string LegacyBackupExtension { get { return nameof(LegacyBackupExtension); } }
}
