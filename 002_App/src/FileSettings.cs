/// <summary>
/// The remembered file choices of the user settings (ProjectSettings.GetFileSettings) that CommandBindings
/// reads and writes: the folder of the last opened file, the last format chosen and the last export folder.
/// </summary>
[Setting(Section = "FileSettings")]
public sealed class FileSettings : ConfigurableItem
{
    // Before any file was opened the Open dialog starts in, and Export names its file in, the
    // user's documents folder.
    private PathName lastOpenFolder = new PathName(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments));
    private string lastFormat;
    private PathName lastExportFolder;

    [Setting(Key = "LastOpenFolder")]
    public PathName LastOpenFolder
    {
        get { return lastOpenFolder; }
        set { lastOpenFolder = value; }
    }

    [Setting(Key = "LastFormat")]
    public string LastFormat
    {
        get { return lastFormat; }
        set { lastFormat = value; }
    }

    [Setting(Key = "LastExportFolder")]
    public PathName LastExportFolder
    {
        get { return lastExportFolder; }
        set { lastExportFolder = value; }
    }

    /// <summary>
    /// A load that finds no folder stored (it reads an empty path) keeps the documents folder.
    /// </summary>
    public override void OnAfterLoad()
    {
        if (Zalsatra.Core.Io.GPathCommonBase.IsNullOrEmpty(lastOpenFolder))
        {
            lastOpenFolder = new PathName(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments));
        }
    }
}
