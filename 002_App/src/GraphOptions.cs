using Zalsatra.Core.BaseTypes;

/// <summary>
/// Options of a point comparison / traverse closure run and its report (TraverseProcessor,
/// ChartLabelBuilder.WriteLabels) as the options page fills them (PointInputPage): the option bits, the
/// test mode with its tolerance (fixed, as a coordinate, or by precision class), the tolerance
/// ratio and factor, the variance the deviations are divided by, the scale of the statistics,
/// the leg length limit and which rows the report lists.
/// </summary>
public sealed class GraphOptions
{
    private LabelFlags flags;
    private TestMode testMode;
    private CoordsReportType reportType;
    private double tolerance;
    private GCoordinate toleranceCoordinate;
    private double ratio;
    private double factor;
    private double variance;
    private double scale;
    private double length;
    private GPntPrec precision;

    public GraphOptions()
    {
    }

    public LabelFlags GetFlags() { return flags; }
    public void SetFlags(LabelFlags value) { flags = value; }

    public TestMode GetTestMode() { return testMode; }
    public void SetTestMode(TestMode value) { testMode = value; }

    public CoordsReportType GetReportType() { return reportType; }
    public void SetReportType(CoordsReportType value) { reportType = value; }

    /// <summary>The position tolerance (m) the deviations are tested against.</summary>
    public double GetTolerance() { return tolerance; }
    public void SetTolerance(double value) { tolerance = value; }

    /// <summary>The tolerance given as a coordinate (TestMode.CoordinateTolerance).</summary>
    public GCoordinate GetToleranceCoordinate() { return toleranceCoordinate; }
    public void SetToleranceCoordinate(GCoordinate value) { toleranceCoordinate = value; }

    /// <summary>Multiple of the tolerance beyond which a deviation counts as gross.</summary>
    public double GetRatio() { return ratio; }
    public void SetRatio(double value) { ratio = value; }

    public double GetFactor() { return factor; }
    public void SetFactor(double value) { factor = value; }

    /// <summary>Divisor of the squared deltas for sx, sy and sxy; near zero stops the leg.</summary>
    public double GetVariance() { return variance; }
    public void SetVariance(double value) { variance = value; }

    public double GetScale() { return scale; }
    public void SetScale(double value) { scale = value; }

    public double GetLength() { return length; }
    public void SetLength(double value) { length = value; }

    public GPntPrec GetPrecision() { return precision; }
    public void SetPrecision(GPntPrec value) { precision = value; }
}
