/*
 * Holds one column's settings as plain get/set pairs: an owner, a name, a format, a data type and
 * an alignment. Nothing is validated or derived.
 */
using Zalsatra.Core.BaseTypes;

public sealed class ColumnDefinition2
{
    private ToleranceKind _Owner;
    private string _Name;
    private ColumnDescriptor _Format;
    private DataType _DataTypes;
    private DimensionFlags _Alignment;

    /// <summary>
    /// Leaves every field at its default, so the setters must fill them afterwards.
    /// </summary>
    public ColumnDefinition2()
    {
    }

    /// <summary>
    /// Sets every field except the alignment, which keeps its default until SetAlignment is called.
    /// The format string becomes a ColumnDescriptor through an explicit cast.
    /// </summary>
    public ColumnDefinition2(ToleranceKind owner, string name, string format, DataType datatype)
    {
        SetOwner(owner);
        SetName(name);
        SetFormat((ColumnDescriptor)format);
        SetDataType(datatype);
    }

    public ToleranceKind GetOwner()
    {
        return _Owner;
    }

    public void SetOwner(ToleranceKind value)
    {
        _Owner = value;
    }

    public string GetName()
    {
        return _Name;
    }

    public void SetName(string value)
    {
        _Name = value;
    }

    public ColumnDescriptor GetFormat()
    {
        return _Format;
    }

    public void SetFormat(ColumnDescriptor value)
    {
        _Format = value;
    }

    public DataType GetDataType()
    {
        return _DataTypes;
    }

    public void SetDataType(DataType value)
    {
        _DataTypes = value;
    }

    public DimensionFlags GetAlignment()
    {
        return _Alignment;
    }

    public void SetAlignment(DimensionFlags value)
    {
        _Alignment = value;
    }
}
