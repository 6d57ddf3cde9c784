/// <summary>
/// The print options of the user settings (ProjectSettings.GetPrintSettings): the page margins and bold
/// headings of ReportPaginator, the columns DataSourceView prints for coordinates and for measurements, and
/// how a source printed to a report marks its points (DataSourceViewModel.BuildMeasurementLayer: rounded
/// values, the P and A marks, O left out with A). The columns printed are the flags that the print
/// settings dialogs keep (RecDeviceSettings.Flags: PrintSettingsDialog for coordinates,
/// PrintSettingsWindow for measurements); the margins are the report pages' (PrintSettingsPage, through
/// ReportSettings), and no page edits the marks yet.
/// </summary>
[Setting(Section = "PrintSettings")]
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

    [Setting(Key = "MarginLeft")]
    public double MarginLeft
    {
        get { return marginLeft; }
        set { marginLeft = value; }
    }

    [Setting(Key = "MarginTop")]
    public double MarginTop
    {
        get { return marginTop; }
        set { marginTop = value; }
    }

    [Setting(Key = "MarginRight")]
    public double MarginRight
    {
        get { return marginRight; }
        set { marginRight = value; }
    }

    [Setting(Key = "MarginBottom")]
    public double MarginBottom
    {
        get { return marginBottom; }
        set { marginBottom = value; }
    }

    [Setting(Key = "BoldHeadings")]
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

    [Setting(Key = "PrintAutoRounded")]
    public bool PrintAutoRounded
    {
        get { return printAutoRounded; }
        set { printAutoRounded = value; }
    }

    [Setting(Key = "PrintMarkP")]
    public bool PrintMarkP
    {
        get { return printMarkP; }
        set { printMarkP = value; }
    }

    [Setting(Key = "PrintMarkA")]
    public bool PrintMarkA
    {
        get { return printMarkA; }
        set { printMarkA = value; }
    }

    [Setting(Key = "PrintOmitO")]
    public bool PrintOmitO
    {
        get { return printOmitO; }
        set { printOmitO = value; }
    }
}
