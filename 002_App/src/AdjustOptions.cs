using Zalsatra.Core.Io;

/// <summary>
/// A settings group of the user settings (ProjectSettings.GetAdjustOptions): the path the last
/// adjustment export went to (EntryEditorPage).
/// </summary>
[Setting(Section = "AdjustOptions")]
public sealed class AdjustOptions : ConfigurableItem
{
    private GPathName lastExportPath;
    [Setting(Key = "LastExportPath")]
    public GPathName LastExportPath
    {
        get { return lastExportPath; }
        set { lastExportPath = value; }
    }
}
