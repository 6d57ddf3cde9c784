/*
 * Holds one item list, starting empty; GetItems returns that same list object and SetItems
 * replaces it.
 */
using System.Collections.Generic;

public sealed class ItemHolder2
{
    private List<Item> items = new List<Item>();
    public ItemHolder2()
    {
    }

    public List<Item> GetItems()
    {
        return items;
    }

    public void SetItems(List<Item> l)
    {
        items = l;
    }
}
