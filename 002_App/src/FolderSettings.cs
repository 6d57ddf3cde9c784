/// <summary>
/// The folders of the user settings (ProjectSettings.GetFolders): the data folder OptionsWindow's file
/// dialog starts in.
/// </summary>
[Setting(apal = "Folders")]
public sealed class FolderSettings : ConfigurableItem
{
    private PathName dataDirectory;

    [Setting(apan = "DataDirectory")]
    public PathName DataDirectory
    {
        get { return dataDirectory; }
        set { dataDirectory = value; }
    }
}
