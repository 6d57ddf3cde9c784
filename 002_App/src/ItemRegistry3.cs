/*
 * Keeps a list of PointIndex items that callers fill through GetItems.
 */
using System.Collections.Generic;
using System.Linq;

public sealed class ItemRegistry3
{
    private readonly List<PointIndex> items = new List<PointIndex>();

    public ItemRegistry3()
    {
    }

    public List<PointIndex> GetItems()
    {
        return this.items;
    }

    public PointIndex this[ImportSettings index]
    {
        get {
            // Linear search returning the first item whose key equals index, or the type's default
            // value when none matches.
            return this.GetItems().FirstOrDefault(item => item.GetKey() == index);
        }
    }
}
