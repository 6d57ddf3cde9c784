/// <summary>
/// The report options of the user settings (ProjectSettings.GetReportSettings).
/// </summary>
[Setting(apal = "ReportSettings")]
public sealed class ReportSettings : ConfigurableItem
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
}
