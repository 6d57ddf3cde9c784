/// <summary>
/// The print options of the user settings (ProjectSettings.GetPrintSettings): the page margins and bold
/// headings of ReportPaginator, and the columns DataSourceView prints for coordinates and for measurements.
/// </summary>
[Setting(apal = "PrintSettings")]
public sealed class PrintSettings : ConfigurableItem
{
    private double marginLeft;
    private double marginTop;
    private double marginRight;
    private double marginBottom;
    private bool boldHeadings;
    private AttributeCatalog.CurveSpec pointHeader;
    private AttributeCatalog.CurveSpec measurementHeader;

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

    [Setting(apan = "PointHeader")]
    public AttributeCatalog.CurveSpec PointHeader
    {
        get { return pointHeader; }
        set { pointHeader = value; }
    }

    [Setting(apan = "MeasurementHeader")]
    public AttributeCatalog.CurveSpec MeasurementHeader
    {
        get { return measurementHeader; }
        set { measurementHeader = value; }
    }
}
