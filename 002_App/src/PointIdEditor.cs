using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Rewrites the point ids of the records of a source as PointIdDialog sets it up: with the
/// renumbering list (Main) each record whose id the list holds gets the list's new id; otherwise
/// the prefix (typed, or of the given point id), the prefix offset and the numbering from the given
/// id by the increment are applied to every record (or every selected one), in the source's order.
/// Every action (the OK button and the three action buttons) runs the same rewrite: what else the
/// buttons would do is not in the code.
/// </summary>
public sealed class PointIdEditor
{
    private GDataSource source;
    private GDataSource target;
    private PointIdFlags.BaseFlags flags;
    private string prefixText;
    private string numberText;
    private int increment;
    private long offset;
    private GPntId pointId = new GPntId();
    private PointIdFlags.PointIdAction action;
    private readonly PointSetDocument items = new PointSetDocument();

    public GDataSource GetSource() { return source; }
    public void SetSource(GDataSource value) { source = value; }
    public GDataSource GetTarget() { return target; }
    public void SetTarget(GDataSource value) { target = value; }
    public PointIdFlags.BaseFlags GetFlags() { return flags; }
    public void SetFlags(PointIdFlags.BaseFlags value) { flags = value; }
    public string GetPrefix() { return prefixText; }
    public void SetPrefix(string value) { prefixText = value; }
    public string GetNumberText() { return numberText; }
    public void SetNumberText(string value) { numberText = value; }
    public int GetIncrement() { return increment; }
    public void SetIncrement(int value) { increment = value; }
    public long GetOffset() { return offset; }
    public void SetOffset(long value) { offset = value; }
    public GPntId GetPointId() { return pointId; }
    public void SetPointId(GPntId value) { pointId = value; }
    public PointIdFlags.PointIdAction GetAction() { return action; }
    public void SetAction(PointIdFlags.PointIdAction value) { action = value; }

    /// <summary>
    /// The renumbering list (old id -> new id) the dialog edits with ItemTextEditor.
    /// </summary>
    public PointSetDocument GetItems() { return items; }

    private bool Has(PointIdFlags.BaseFlags flag)
    {
        return (flags & flag) == flag;
    }

    /// <summary>
    /// Rewrites the ids; false without a source, when a typed prefix or number cannot be read, or
    /// when a record cannot be stored (the records stored before it keep their new ids).
    /// </summary>
    public bool Run()
    {
        if (source == null)
        {
            return false;
        }
        ValueFormatter formatter = GeometryFactory.GetFormatter();
        GNumPrefix prefix = pointId.GetPrefix();
        if (prefixText != null && !formatter.TryParsePrefix(prefixText, out prefix, ValueFormatter.ParseOptions.Default))
        {
            return false;
        }
        GPntId next = pointId;
        if (numberText != null && !formatter.TryParsePointId(numberText, out next, ValueFormatter.ParseOptions.Default))
        {
            return false;
        }
        long step = Has(PointIdFlags.BaseFlags.NumberIncrement) ? increment : 1;

        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
        if (Has(PointIdFlags.BaseFlags.Selection))
        {
            cursor.SetSearchFlags(cursor.GetSearchFlags() | GDataSourceCursor.SearchFlags.SkipUnselected);
        }
        using (IScope scope = source.BeginTransaction(null))
        {
            while (cursor.SkipForward())
            {
                GDataObject item = cursor.FetchItem()?.GetTypedItem();
                if (item == null)
                {
                    continue;
                }
                GPntId id = item.PntId();
                GPntId newId = id;
                if (Has(PointIdFlags.BaseFlags.Main))
                {
                    PointPair pair = items.FindItemByPoint(id);
                    if (pair == null)
                    {
                        continue;
                    }
                    newId = pair.GetToPoint();
                }
                else
                {
                    if (Has(PointIdFlags.BaseFlags.Prefix))
                    {
                        newId = new GPntId(newId, prefix);
                    }
                    if (Has(PointIdFlags.BaseFlags.PrefixOffset))
                    {
                        newId = new GPntId(newId, new GNumPrefix(newId.GetPrefix().GetNumber() + offset));
                    }
                    if (Has(PointIdFlags.BaseFlags.Number))
                    {
                        newId = new GPntId(newId, next.GetNumber());
                        next = next.Increment(step, GPntId.IncrementMode.Numeric);
                    }
                }
                if (GPntId.AreEqual(newId, id))
                {
                    continue;
                }
                item.SetPntId(newId);
                if (!cursor.Update(item, scope, NotifyMode.Deferred, GDataSource.StoreOptions.None))
                {
                    return false;
                }
            }
        }
        source.NotifyContentsChanged();
        return true;
    }
}
