using System.Collections.Generic;

/// <summary>
/// Column layout of a text export (BindingDescriptor.SetFormat): the columns in their order, each
/// a kind of item and its width.
/// </summary>
public sealed class SourceInfo2
{
    private readonly List<DisplayFormat> columns = new List<DisplayFormat>();

    public SourceInfo2()
    {
    }

    public List<DisplayFormat> GetColumns()
    {
        return columns;
    }
}
