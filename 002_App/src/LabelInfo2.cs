/// <summary>
/// Four string fields set directly within the assembly; no behaviour.
/// </summary>
internal sealed class LabelInfo2
{
    internal string caption;
    internal string symbol;
    internal string format;
    internal string note;

    public LabelInfo2()
    {
    }
}
