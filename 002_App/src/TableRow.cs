/// <summary>
/// Describes one labelled entry with a name, label, value, default value, data type, display flags
/// and an ActionMode source. The flags decide what is rendered: GetBracketedValue wraps the value
/// between two CacheDecoder strings when ShowBracketed is set, GetPlainValue returns it when
/// ShowPlain is set, and both give an empty string for a blank value. ResolveValue fills an empty
/// value with the formatter's unit suffix only when a display flag is set and the type is not
/// Neutral. The length methods measure these pieces; a four-character default with plain value "m"
/// gives a total of 6.
/// </summary>
public sealed class TableRow
{
    private string name;
    private string label;
    private string value;
    private Zalsatra.Core.BaseTypes.DataType dataType;
    private CellFlags flags;
    private ActionMode source;
    private string defaultValue = (string)new ColumnDescriptor();

    public TableRow()
    {
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string l)
    {
        name = l;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string l)
    {
        label = l;
    }

    public string GetDefaultValue()
    {
        return defaultValue;
    }

    public void SetDefaultValue(string l)
    {
        defaultValue = l;
    }

    public string GetValue()
    {
        return value;
    }

    public void SetValue(string l)
    {
        value = l;
    }

    public Zalsatra.Core.BaseTypes.DataType GetDataType()
    {
        return dataType;
    }

    public void SetDataType(Zalsatra.Core.BaseTypes.DataType l)
    {
        dataType = l;
    }

    public CellFlags GetFlags()
    {
        return flags;
    }

    public void SetFlags(CellFlags l)
    {
        flags = l;
    }

    public ActionMode GetSource()
    {
        return source;
    }

    public void SetSource(ActionMode l)
    {
        source = l;
    }

    public string GetBracketedValue()
    {
        if ((GetFlags() & CellFlags.ShowBracketed) != 0 &&
            !string.IsNullOrWhiteSpace(GetValue()))
        {
            return CacheDecoder.LookupString(1405708524) + GetValue() + CacheDecoder.LookupString(1405708516);
        }

        return string.Empty;
    }

    public string GetPlainValue()
    {
        if ((GetFlags() & CellFlags.ShowPlain) != 0 &&
            !string.IsNullOrWhiteSpace(GetValue()))
        {
            return GetValue();
        }

        return string.Empty;
    }

    public string GetFullText()
    {
        return GetName() + CacheDecoder.LookupString(1405705445) + GetDefaultValue();
    }

    public void ResolveValue(ValueFormatter formatter)
    {
        if (string.IsNullOrEmpty(GetValue()) &&
            (GetFlags() & (CellFlags.ShowPlain | CellFlags.ShowBracketed)) != 0 &&
            GetDataType() != Zalsatra.Core.BaseTypes.DataType.Neutral)
        {
            SetValue(formatter.GetUnitSuffix(GetDataType()));
        }
    }

    public int GetNameLength()
    {
        int x = GetName().Length;
        return x;
    }

    public int GetBracketedLength()
    {
        int x = 0;
        if ((GetFlags() & CellFlags.ShowBracketed) != 0)
        {
            x = GetBracketedValue().Length;
        }

        return x;
    }

    public int GetTotalLength()
    {
        int x = GetDefaultValue().Length;
        if ((GetFlags() & CellFlags.ShowPlain) != 0 &&
            !string.IsNullOrWhiteSpace(GetPlainValue()))
        {
            x += 1 + GetPlainValue().Length;
        }

        return x;
    }
}
