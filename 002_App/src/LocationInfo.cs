/// <summary>
/// Where a tolerance formula is evaluated (FormulaEvaluator.EvaluateWithLocation): the index of
/// the measurement and its distance, which the formula reads as variables.
/// </summary>
public sealed class LocationInfo
{
    private int index;
    private double distance;

    public int GetIndex() => index;
    public void SetIndex(int value) => index = value;
    public double GetDistance() => distance;
    public void SetDistance(double value) => distance = value;
}
