/// <summary>
/// The data container layouts of the user settings (ProjectSettings.GetContentSettings): the
/// layout (the view's name) that a coordinate source's primary and secondary data container
/// opens with. The source saves the layout it was shown with (CacheableSource.SetConfig), as
/// ColumnLayoutSettings keeps those of the measurement sources.
/// </summary>
[Setting(Section = "ContentSettings")]
public sealed class ContentSettings : ConfigurableItem
{
    private string primaryConfiguration;
    [Setting(Key = "PrimaryConfiguration")]
    public string PrimaryConfiguration
    {
        get { return primaryConfiguration; }
        set { primaryConfiguration = value; }
    }

    private string secondaryConfiguration;
    [Setting(Key = "SecondaryConfiguration")]
    public string SecondaryConfiguration
    {
        get { return secondaryConfiguration; }
        set { secondaryConfiguration = value; }
    }
}
