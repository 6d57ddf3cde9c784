using Zalsatra.Core.BaseTypes;

/// <summary>
/// The comparison options of the user settings (ProjectSettings.GetComparisonSettings) that
/// TraverseProcessor.ApplyTolerance reads: the tolerance mode, the precision that gives the tolerance,
/// the fixed tolerance, and whether the normal is located.
/// </summary>
[Setting(Section = "ComparisonSettings")]
public sealed class ComparisonSettings : ConfigurableItem
{
    private TestMode toleranceMode;
    private GPntPrec precision;
    private double tolerance;
    private bool useLocateNormal;

    [Setting(Key = "ToleranceMode")]
    public TestMode ToleranceMode
    {
        get { return toleranceMode; }
        set { toleranceMode = value; }
    }

    [Setting(Key = "Precision")]
    public GPntPrec Precision
    {
        get { return precision; }
        set { precision = value; }
    }

    [Setting(Key = "Tolerance")]
    public double Tolerance
    {
        get { return tolerance; }
        set { tolerance = value; }
    }

    [Setting(Key = "UseLocateNormal")]
    public bool UseLocateNormal
    {
        get { return useLocateNormal; }
        set { useLocateNormal = value; }
    }
}
