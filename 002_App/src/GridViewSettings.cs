/// <summary>
/// The grid options of the user settings (ProjectSettings.GetGridSettings): whether DataSourceView shows the
/// codes column.
/// </summary>
[Setting(Section = "GridSettings")]
public sealed class GridViewSettings : ConfigurableItem
{
    private bool showCodes;

    [Setting(Key = "ShowCodes")]
    public bool ShowCodes
    {
        get { return showCodes; }
        set { showCodes = value; }
    }
}
