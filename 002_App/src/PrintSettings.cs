/// <summary>
/// The print options of the user settings (ProjectSettings.GetPrintSettings): the page margins and bold
/// headings of ReportPaginator, the columns DataSourceView prints for coordinates and for measurements, and
/// how a source printed to a report marks its points (DataSourceViewModel.BuildMeasurementLayer: rounded
/// values, the P and A marks, O left out with A). The columns printed are the flags that the print
/// settings dialogs keep (RecDeviceSettings.Flags: PrintSettingsDialog for coordinates,
/// PrintSettingsWindow for measurements); the margins are the report pages' (PrintSettingsPage, through
/// ReportSettings), and no page edits the marks yet.
/// </summary>
[Setting(apal = "PrintSettings")]
public sealed class PrintSettings : ConfigurableItem
{
    private double marginLeft;
    private double marginTop;
    private double marginRight;
    private double marginBottom;
    private bool boldHeadings;
    private bool printAutoRounded;
    private bool printMarkP;
    private bool printMarkA;
    private bool printOmitO;

    [Setting(apan = "MarginLeft")]
    public double MarginLeft
    {
        get { return marginLeft; }
        set { marginLeft = value; }
    }

    [Setting(apan = "MarginTop")]
    public double MarginTop
    {
        get { return marginTop; }
        set { marginTop = value; }
    }

    [Setting(apan = "MarginRight")]
    public double MarginRight
    {
        get { return marginRight; }
        set { marginRight = value; }
    }

    [Setting(apan = "MarginBottom")]
    public double MarginBottom
    {
        get { return marginBottom; }
        set { marginBottom = value; }
    }

    [Setting(apan = "BoldHeadings")]
    public bool BoldHeadings
    {
        get { return boldHeadings; }
        set { boldHeadings = value; }
    }

    public AttributeCatalog.CurveSpec PointHeader
    {
        get { return AppHost.GetUserSettings().GetPrintOptions().Flags; }
        set { AppHost.GetUserSettings().GetPrintOptions().Flags = value; }
    }

    public AttributeCatalog.CurveSpec MeasurementHeader
    {
        get { return AppHost.GetUserSettings().GetPrintOptions().Flags; }
        set { AppHost.GetUserSettings().GetPrintOptions().Flags = value; }
    }

    [Setting(apan = "PrintAutoRounded")]
    public bool PrintAutoRounded
    {
        get { return printAutoRounded; }
        set { printAutoRounded = value; }
    }

    [Setting(apan = "PrintMarkP")]
    public bool PrintMarkP
    {
        get { return printMarkP; }
        set { printMarkP = value; }
    }

    [Setting(apan = "PrintMarkA")]
    public bool PrintMarkA
    {
        get { return printMarkA; }
        set { printMarkA = value; }
    }

    [Setting(apan = "PrintOmitO")]
    public bool PrintOmitO
    {
        get { return printOmitO; }
        set { printOmitO = value; }
    }
}
