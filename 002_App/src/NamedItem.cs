/// <summary>
/// Item with public fields whose ToString returns name; Quote wraps a value in the same looked-up
/// string on both sides only when quoteMode is TEXT.
/// </summary>
public sealed class NamedItem
{
    public string name;
    public int rank;
    internal FieldDataType quoteMode;
    public bool isEnabled;
    public int position;
    public NamedItem()
    {
    }
    public string Quote(string value)
    {
        if (quoteMode == FieldDataType.TEXT)
        {
            return CacheDecoder.LookupString(1405706470) + value + CacheDecoder.LookupString(1405706470);
        }
        return value;
    }
    public override string ToString()
    {
        return name;
    }
}
