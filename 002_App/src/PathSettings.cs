/// <summary>
/// The remembered paths of the user settings (ProjectSettings.GetPaths): the folder of the last import and
/// the format names last chosen for coordinates, polar and levelling imports (DataSourceManager).
/// </summary>
[Setting(Section = "Paths")]
public sealed class PathSettings : ConfigurableItem
{
    // Before any import Save As names its file in the user's documents folder, as Export does.
    private PathName lastImportDirectory = new PathName(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments));
    private string lastCoordinatesFormat;
    private string lastPolarFormat;
    private string lastLevellingFormat;

    [Setting(Key = "LastImportDirectory")]
    public PathName LastImportDirectory
    {
        get { return lastImportDirectory; }
        set { lastImportDirectory = value; }
    }

    [Setting(Key = "LastCoordinatesFormat")]
    public string LastCoordinatesFormat
    {
        get { return lastCoordinatesFormat; }
        set { lastCoordinatesFormat = value; }
    }

    [Setting(Key = "LastPolarFormat")]
    public string LastPolarFormat
    {
        get { return lastPolarFormat; }
        set { lastPolarFormat = value; }
    }

    [Setting(Key = "LastLevellingFormat")]
    public string LastLevellingFormat
    {
        get { return lastLevellingFormat; }
        set { lastLevellingFormat = value; }
    }

    /// <summary>
    /// A load that finds no folder stored (it reads an empty path) keeps the documents folder.
    /// </summary>
    public override void OnAfterLoad()
    {
        if (Zalsatra.Core.Io.GPathCommonBase.IsNullOrEmpty(lastImportDirectory))
        {
            lastImportDirectory = new PathName(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments));
        }
    }
}
