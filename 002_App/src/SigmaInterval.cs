using System.Globalization;

/// <summary>
/// The confidence interval of the ratio of the a posteriori to the a priori standard deviation
/// (an adjustment's state, PointRecord3.GetAttributes): the bounds 1 -/+ sqrt(2 / redundancy)
/// that the adjustment sets, the ratio it computes, and whether the ratio falls outside the bounds
/// (the report then warns).
/// </summary>
public sealed class SigmaInterval
{
    private double lowerBound;
    private double upperBound;
    private double ratio;

    public SigmaInterval()
    {
    }

    public double GetLowerBound()
    {
        return this.lowerBound;
    }

    public void SetLowerBound(double value)
    {
        this.lowerBound = value;
    }

    public double GetUpperBound()
    {
        return this.upperBound;
    }

    public void SetUpperBound(double value)
    {
        this.upperBound = value;
    }

    public double GetRatio()
    {
        return this.ratio;
    }

    public void SetRatio(double value)
    {
        this.ratio = value;
    }

    /// <summary>True when the ratio lies below the lower or above the upper bound.</summary>
    public bool IsOutside()
    {
        return this.ratio < this.lowerBound || this.ratio > this.upperBound;
    }

    public string FormatRatio()
    {
        return ReportBuilder2.FormatNumber(this.ratio);
    }

    /// <summary>The interval as "lower - upper", each bound in the report's number format.</summary>
    public string FormatInterval()
    {
        return string.Format(CultureInfo.InvariantCulture, "{0} - {1}", ReportBuilder2.FormatNumber(this.lowerBound), ReportBuilder2.FormatNumber(this.upperBound));
    }
}
