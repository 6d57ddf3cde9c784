/// <summary>
/// Pairs an item kind with a digit count and lazily caches two values. One is a formatter from the
/// label-cache pattern at the kind's index, logged when null. The other is a scale of 10 raised to
/// digits, or 10 when digits ≤ 0, with -1 meaning not yet computed.
/// </summary>
public sealed class DisplayFormat
{
    private readonly ItemKind kind;
    private readonly int digits;
    private NumberFormat formatter;
    private double scale = -1d;

    public DisplayFormat(ItemKind kind, int digits)
    {
        this.kind = kind;
        this.digits = digits;
    }

    public ItemKind Kind()
    {
        return kind;
    }

    public int Digits()
    {
        return digits;
    }

    public NumberFormat Formatter()
    {
        if (formatter == null)
        {
            string pattern = LabelCache.GetNames()[(int)Kind()];
            if (pattern == null)
                Logger.Log(CacheDecoder.LookupString(1405688315));
            formatter = new NumberFormat(pattern);
        }
        return formatter;
    }

    public double Scale()
    {
        if (scale < 0d)
            scale = Digits() <= 0 ? 10d : MathUtil.Power(10, Digits());
        return scale;
    }
}
