/// <summary>
/// Builds a label from the fixed prefix, a looked-up separator, the current summary of an owned
/// ItemList2 and a looked-up closing string. Callers fill the list through GetBuilder, so
/// BuildLabel reflects its contents at call time.
/// </summary>
public sealed class LabelBuilder
{
    private readonly string m_prefix;
    private readonly ItemList2 m_builder = new ItemList2();

    public LabelBuilder(string prefix)
    {
        m_prefix = prefix;
    }

    public string GetPrefix()
    {
        return m_prefix;
    }

    public ItemList2 GetBuilder()
    {
        return m_builder;
    }

    public string BuildLabel()
    {
        return GetPrefix() + CacheDecoder.LookupString(1405711030) + GetBuilder().GetSummary() + CacheDecoder.LookupString(1405708516);
    }
}
