/// <summary>
/// Numeric options defaulting to offset 0, width 7 and precision 2, with a static step of 3 shared
/// by all instances.
/// </summary>
public sealed class NumericOptions : DeviceSettings
{
    public short Offset;
    public short Width = 7;
    public int Precision = 2;

    public NumericOptions()
    {
    }

    public static short DefaultStep = 3;
}
