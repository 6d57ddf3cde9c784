/*
 * Holds a list of CellRange2 items that starts empty and is filled through the public field.
 */
using System.Collections.Generic;

public sealed class SelectionInfo2
{
    public System.Collections.Generic.List<CellRange2> Items = new  System.Collections.Generic.List<CellRange2>();
}
