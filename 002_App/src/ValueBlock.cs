/// <summary>
/// Holds eight independent public double fields with no behaviour; each starts at 0.0.
/// </summary>
sealed class ValueBlock
{
    public double Value1;
    public double Value2;
    public double Value3;
    public double Value4;
    public double Value5;
    public double Value6;
    public double Value7;
    public double Value8;
    public ValueBlock()
    {
    }
}
