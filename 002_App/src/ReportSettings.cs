/// <summary>
/// The report options of the user settings (ProjectSettings.GetReportSettings); the Dim* flags are the
/// report page of the settings dialog (ConnectedView, group 801).
/// </summary>
[Setting(apal = "ReportSettings")]
public sealed partial class ReportSettings : ConfigurableItem
{
    private bool isEnabled;
    [Setting(apan = "IsEnabled")]
    public bool IsEnabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }

    private bool showLabels;
    [Setting(apan = "ShowLabels")]
    public bool ShowLabels
    {
        get { return showLabels; }
        set { showLabels = value; }
    }

    private bool printInputPoints;
    [Setting(apan = "PrintInputPoints")]
    public bool PrintInputPoints
    {
        get { return printInputPoints; }
        set { printInputPoints = value; }
    }

    private bool ignoreCadastrePointNumbers;
    [Setting(apan = "IgnoreCadastrePointNumbers")]
    public bool IgnoreCadastrePointNumbers
    {
        get { return ignoreCadastrePointNumbers; }
        set { ignoreCadastrePointNumbers = value; }
    }

    private bool ignoreNonMeasuredPointsInChartOutput;
    [Setting(apan = "IgnoreNonMeasuredPointsInChartOutput")]
    public bool IgnoreNonMeasuredPointsInChartOutput
    {
        get { return ignoreNonMeasuredPointsInChartOutput; }
        set { ignoreNonMeasuredPointsInChartOutput = value; }
    }

    private bool dimensionEq;
    [Setting(apan = "DimensionEq")]
    public bool DimensionEq
    {
        get { return dimensionEq; }
        set { dimensionEq = value; }
    }

    private bool dimDist;
    [Setting(apan = "DimDist")]
    public bool DimDist
    {
        get { return dimDist; }
        set { dimDist = value; }
    }

    private bool dimX;
    [Setting(apan = "DimX")]
    public bool DimX
    {
        get { return dimX; }
        set { dimX = value; }
    }

    private bool dimY;
    [Setting(apan = "DimY")]
    public bool DimY
    {
        get { return dimY; }
        set { dimY = value; }
    }

    private bool dimZ;
    [Setting(apan = "DimZ")]
    public bool DimZ
    {
        get { return dimZ; }
        set { dimZ = value; }
    }

    private bool dimRelative;
    [Setting(apan = "DimRelative")]
    public bool DimRelative
    {
        get { return dimRelative; }
        set { dimRelative = value; }
    }

    private bool dimAbsolute;
    [Setting(apan = "DimAbsolute")]
    public bool DimAbsolute
    {
        get { return dimAbsolute; }
        set { dimAbsolute = value; }
    }
}
