/// <summary>
/// The report options of the user settings (ProjectSettings.GetReportSettings); the Dim* flags are the
/// report page of the settings dialog (ConnectedView, group 801).
/// </summary>
[Setting(Section = "ReportSettings")]
public sealed partial class ReportSettings : ConfigurableItem
{
    private bool isEnabled;
    [Setting(Key = "IsEnabled")]
    public bool IsEnabled
    {
        get { return isEnabled; }
        set { isEnabled = value; }
    }

    private bool showLabels;
    [Setting(Key = "ShowLabels")]
    public bool ShowLabels
    {
        get { return showLabels; }
        set { showLabels = value; }
    }

    private bool printInputPoints;
    [Setting(Key = "PrintInputPoints")]
    public bool PrintInputPoints
    {
        get { return printInputPoints; }
        set { printInputPoints = value; }
    }

    private bool ignoreCadastrePointNumbers;
    [Setting(Key = "IgnoreCadastrePointNumbers")]
    public bool IgnoreCadastrePointNumbers
    {
        get { return ignoreCadastrePointNumbers; }
        set { ignoreCadastrePointNumbers = value; }
    }

    private bool ignoreNonMeasuredPointsInChartOutput;
    [Setting(Key = "IgnoreNonMeasuredPointsInChartOutput")]
    public bool IgnoreNonMeasuredPointsInChartOutput
    {
        get { return ignoreNonMeasuredPointsInChartOutput; }
        set { ignoreNonMeasuredPointsInChartOutput = value; }
    }

    private bool dimensionEq;
    [Setting(Key = "DimensionEq")]
    public bool DimensionEq
    {
        get { return dimensionEq; }
        set { dimensionEq = value; }
    }

    private bool dimDist;
    [Setting(Key = "DimDist")]
    public bool DimDist
    {
        get { return dimDist; }
        set { dimDist = value; }
    }

    private bool dimX;
    [Setting(Key = "DimX")]
    public bool DimX
    {
        get { return dimX; }
        set { dimX = value; }
    }

    private bool dimY;
    [Setting(Key = "DimY")]
    public bool DimY
    {
        get { return dimY; }
        set { dimY = value; }
    }

    private bool dimZ;
    [Setting(Key = "DimZ")]
    public bool DimZ
    {
        get { return dimZ; }
        set { dimZ = value; }
    }

    private bool dimRelative;
    [Setting(Key = "DimRelative")]
    public bool DimRelative
    {
        get { return dimRelative; }
        set { dimRelative = value; }
    }

    private bool dimAbsolute;
    [Setting(Key = "DimAbsolute")]
    public bool DimAbsolute
    {
        get { return dimAbsolute; }
        set { dimAbsolute = value; }
    }
}
