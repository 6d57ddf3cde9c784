/*
 * Sealed List of ItemEntry adding no members beyond its empty constructor.
 */
using System.Collections.Generic;

public sealed class ItemList4 : List<ItemEntry>
{
    public ItemList4()
    {
    }
}
