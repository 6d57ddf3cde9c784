using Zalsatra.Core.Settings;

/// <summary>
/// The display options of the user settings (ProjectSettings.GetDisplaySettings / GetDisplay): whether
/// tooltips are shown (ToolTipHelper hides them when off), the font of the plot view (MainWindow2's font
/// command) and of reports (PrintSettingsPage), whether visible records of a list are highlighted
/// (BrushHolder) and, with it, whether the main source's grid gets the selection background (TableLayout),
/// whether the main window shows the classic menu instead of the ribbon (MainWindow8),
/// the columns of the point editor's popup (PointEditor), whether a levelling run shows its result
/// tables (LevelingCommand) and the orientation of the plot's axes (PlotCanvas).
/// </summary>
[Setting(Section = "DisplaySettings")]
public sealed partial class DisplaySettings : ConfigurableItem
{
    private bool showToolTips = true;
    private TextStyle plotFont = new TextStyle();
    private bool highlightVisible;
    private bool useClassicMenu;
    private TextStyle reportFont = new TextStyle();
    private ParameterFlags popupFlags;
    private bool showResultTables;
    private AxisDirection plotAxes = AxisDirection.Normal;
    private bool highlightMainSource;

    [Setting(Key = "ShowToolTips")]
    public bool ShowToolTips
    {
        get { return showToolTips; }
        set { showToolTips = value; }
    }

    [Setting(Key = "PlotFont")]
    public TextStyle PlotFont
    {
        get { return plotFont; }
        set { plotFont = value; }
    }

    [Setting(Key = "HighlightVisible")]
    public bool HighlightVisible
    {
        get { return highlightVisible; }
        set { highlightVisible = value; }
    }

    [Setting(Key = "UseClassicMenu")]
    public bool UseClassicMenu
    {
        get { return useClassicMenu; }
        set { useClassicMenu = value; }
    }

    [Setting(Key = "ReportFont")]
    public TextStyle ReportFont
    {
        get { return reportFont; }
        set { reportFont = value; }
    }

    [Setting(Key = "PopupFlags")]
    public ParameterFlags PopupFlags
    {
        get { return popupFlags; }
        set { popupFlags = value; }
    }

    [Setting(Key = "ShowResultTables")]
    public bool ShowResultTables
    {
        get { return showResultTables; }
        set { showResultTables = value; }
    }

    [Setting(Key = "PlotAxes")]
    public AxisDirection PlotAxes
    {
        get { return plotAxes; }
        set { plotAxes = value; }
    }

    /// <summary>
    /// Together with HighlightVisible: the grid of the main data source is painted with the selection
    /// background (TableLayout).
    /// </summary>
    [Setting(Key = "HighlightMainSource")]
    public bool HighlightMainSource
    {
        get { return highlightMainSource; }
        set { highlightMainSource = value; }
    }
}
