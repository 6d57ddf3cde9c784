/// <summary>
/// Builds one report row from a keyed item, with the identifier taken from the item's number as
/// formatted by the manager. A special item gets its rank as value text and fixed looked-up strings
/// everywhere else. Any other item gets its text from the resolved cadastre number and its
/// description from GetZpmzNo. The two cases swap the same pair of looked-up strings between Suffix
/// and Prefix on one side and Kind on the other.
/// </summary>
internal sealed class ReportRow
{
    public string Text;
    public string Description;
    public string ValueText;
    public string Identifier;
    public string Suffix;
    public string Prefix;
    public string Kind;

    public ReportRow(PointContext scope, IKeyedItem item, ProjectManager manager, PointRecorder recorder)
    {
        Identifier = manager.Formatter.Format(item.GetNumber());
        if (item.IsSpecial())
        {
            Text = CacheDecoder.LookupString(1405696786);
            Description = CacheDecoder.LookupString(1405696786);
            ValueText = item.GetRank().ToString();
            Suffix = CacheDecoder.LookupString(1405686200);
            Prefix = CacheDecoder.LookupString(1405686200);
            Kind = CacheDecoder.LookupString(1405705445);
            return;
        }
        Text = manager.ResolveCadastreNo(scope, item, recorder).ToText();
        Description = item.GetZpmzNo().ToText();
        ValueText = CacheDecoder.LookupString(1405696786);
        Suffix = CacheDecoder.LookupString(1405705445);
        Prefix = CacheDecoder.LookupString(1405705445);
        Kind = CacheDecoder.LookupString(1405686200);
    }
}
