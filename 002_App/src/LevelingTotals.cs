/// <summary>
/// The sums of a levelling line (HeightProfile.Compute): the back and fore readings and their counts,
/// the height difference, the computed end height, the expected difference to a known end, the
/// misclosure and the correction given to each back reading.
/// </summary>
public sealed class LevelingTotals
{
    private double backSum;
    private double foreSum;
    private double heightDifference;
    private int backCount;
    private int foreCount;
    private double computedEndHeight;
    private double expectedDifference;
    private double misclosure;
    private double correction;

    public double BackSum() { return backSum; }
    public void SetBackSum(double value) { backSum = value; }
    public double ForeSum() { return foreSum; }
    public void SetForeSum(double value) { foreSum = value; }
    public double HeightDifference() { return heightDifference; }
    public void SetHeightDifference(double value) { heightDifference = value; }
    public int BackCount() { return backCount; }
    public void SetBackCount(int value) { backCount = value; }
    public int ForeCount() { return foreCount; }
    public void SetForeCount(int value) { foreCount = value; }
    public double ComputedEndHeight() { return computedEndHeight; }
    public void SetComputedEndHeight(double value) { computedEndHeight = value; }
    public double ExpectedDifference() { return expectedDifference; }
    public void SetExpectedDifference(double value) { expectedDifference = value; }
    public double Misclosure() { return misclosure; }
    public void SetMisclosure(double value) { misclosure = value; }
    public double Correction() { return correction; }
    public void SetCorrection(double value) { correction = value; }
}
