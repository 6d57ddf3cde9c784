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
}
