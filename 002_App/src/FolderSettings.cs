/// <summary>
/// The folders of the user settings (ProjectSettings.GetFolders): the data folder OptionsWindow's file
/// dialog starts in.
/// </summary>
[Setting(Section = "Folders")]
public sealed class FolderSettings : ConfigurableItem
{
    private PathName dataDirectory;

    [Setting(Key = "DataDirectory")]
    public PathName DataDirectory
    {
        get { return dataDirectory; }
        set { dataDirectory = value; }
    }
}
