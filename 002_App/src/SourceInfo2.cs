using System;
using System.Collections.Generic;

/// <summary>
/// Column layout of a text export (BindingDescriptor.SetFormat): the columns in their order, each
/// a kind of item and its width.
/// </summary>
public sealed class SourceInfo2
{
    private readonly List<DisplayFormat> columns = new List<DisplayFormat>();
    private Type accessorType;

    public SourceInfo2()
    {
    }

    public List<DisplayFormat> GetColumns()
    {
        return columns;
    }

    /// <summary>
    /// The storage engine the layout is written for; null when it has none, so the source keeps
    /// its own engine (GDataSource.LoadFrom).
    /// </summary>
    public Type GetAccessorType()
    {
        return accessorType;
    }

    /// <summary>
    /// The first column of the given kind, or null when the layout has none (GDataSource reads
    /// its digits).
    /// </summary>
    public DisplayFormat GetFormat(ItemKind kind)
    {
        foreach (DisplayFormat column in columns)
        {
            if (column != null && column.Kind() == kind)
            {
                return column;
            }
        }
        return null;
    }
}
