/// <summary>
/// Rewrites point references in a text (EditSumPointsDialog: the text of a report): every point
/// number of the attribute pairs (PointSetDocument, "old new" per line) is replaced in the target
/// text by the number it pairs with, written as PointPair writes them.
/// </summary>
public sealed class ReferenceRewriter : PointDataFlags
{
    private IConfigStore target;
    private CacheableSource filter;

    /// <summary>
    /// The text whose references are rewritten.
    /// </summary>
    public IConfigStore GetTarget()
    {
        return target;
    }

    public void SetTarget(IConfigStore value)
    {
        target = value;
    }

    /// <summary>
    /// The selection the rewrite is limited to; null for none (the only value the dialog sets).
    /// </summary>
    public CacheableSource GetFilter()
    {
        return filter;
    }

    public void SetFilter(CacheableSource value)
    {
        filter = value;
    }

    /// <summary>
    /// Replaces, pair by pair in the order of the attributes, each occurrence of the first number
    /// in the target text by the second. Returns false when there is no target.
    /// </summary>
    public bool RewriteReferences()
    {
        if (GetTarget() == null)
        {
            return false;
        }
        ValueFormatter formatter = GeometryFactory.GetFormatter();
        foreach (PointPair pair in GetAttributes().GetItems())
        {
            string oldText = formatter.Format(pair.GetFromPoint(), ValueFormatter.FormatOptions.Default);
            string newText = formatter.Format(pair.GetToPoint(), ValueFormatter.FormatOptions.Default);
            if (!string.IsNullOrEmpty(oldText))
            {
                GetTarget().TryGetValue(oldText, newText, MessageCatalog.RewriteFlags.None);
            }
        }
        return true;
    }
}
