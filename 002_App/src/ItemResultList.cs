using System.Runtime.CompilerServices;

#nullable enable
/// <summary>
/// Collection of result items.
/// </summary>
public sealed class ItemResultList : EntryCollection
{
    /// <summary>
    /// Default constructor.
    /// </summary>
    public ItemResultList()
    {
    }

    /// <summary>
    /// Access to items by index.
    /// </summary>
    /// <param name="index">The <b>Index</b>-th item.</param>
    /// <returns>Item as <see cref="ChainageItem"/> or null.</returns>
    [IndexerName("apid")]
    public ChainageItem? this[int index]
    {
        // Returns null, rather than throwing, for entries that are not ChainageItem; an index
        // out of range still throws.
        get { return GetEntries()[index] as ChainageItem; }
    }
}
