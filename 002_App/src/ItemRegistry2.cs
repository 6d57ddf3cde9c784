using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Registry of value holders which can be looked up by their source.
/// </summary>
public sealed class ItemRegistry2
{
    /// <summary>
    /// The list is returned by reference, so callers add and remove items directly; no copy is
    /// made.
    /// </summary>
    private readonly List<ValueHolder> items = new List<ValueHolder>();

    /// <summary>
    /// The constructor.
    /// </summary>
    public ItemRegistry2()
    {
    }

    /// <summary>
    /// Gets the registered items.
    /// </summary>
    /// <returns>The List of items.</returns>
    public List<ValueHolder> GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// Is the item of the given source active?
    /// </summary>
    /// <param name="source">The source to look up.</param>
    /// <returns>True, if an item with this source exists and is enabled.</returns>
    public bool IsItemActive(Settings2 source)
    {
        // Only the first item with this source counts; a later duplicate with another enabled
        // state is never consulted.
        var item = this.GetItems().FirstOrDefault(l => l.GetSource() == source);
        return item != null && item.IsEnabled();
    }
}
