/// <summary>
/// The clipboard options of the user settings (ProjectSettings.GetClipboardSettings): the names of the stored
/// labels ClipboardHelper copies points and measurements with.
/// </summary>
[Setting(Section = "ClipboardSettings")]
public sealed class ClipboardSettings : ConfigurableItem
{
    private string pointCopyTemplate;
    private string dataCopyTemplate;

    [Setting(Key = "PointCopyTemplate")]
    public string PointCopyTemplate
    {
        get { return pointCopyTemplate; }
        set { pointCopyTemplate = value; }
    }

    [Setting(Key = "DataCopyTemplate")]
    public string DataCopyTemplate
    {
        get { return dataCopyTemplate; }
        set { dataCopyTemplate = value; }
    }
}
