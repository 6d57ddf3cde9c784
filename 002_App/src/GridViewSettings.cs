/// <summary>
/// The grid options of the user settings (ProjectSettings.GetGridSettings): whether DataSourceView shows the
/// codes column.
/// </summary>
[Setting(apal = "GridSettings")]
public sealed class GridViewSettings : ConfigurableItem
{
    private bool showCodes;

    [Setting(apan = "ShowCodes")]
    public bool ShowCodes
    {
        get { return showCodes; }
        set { showCodes = value; }
    }
}
