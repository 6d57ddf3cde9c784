/*
 * Holds the settings of one field binding (load mode, export format, value type, a converter and a
 * format source) as plain get/set pairs on top of a FieldDescriptor. It also checks the inherited
 * fields before the binding is used.
 */
using System;

public sealed class BindingDescriptor : FieldDescriptor
{
    private PluginLoader.LoadMode m_Kind;
    private Marker.ExportFormat m_Mode;
    private Type m_ValueType;
    private FilterBuilder m_Converter;
    private SourceInfo2 m_Format;

    public PluginLoader.LoadMode GetKind2()
    {
        return m_Kind;
    }

    public void SetKind(PluginLoader.LoadMode value)
    {
        m_Kind = value;
    }

    public Marker.ExportFormat GetMode()
    {
        return m_Mode;
    }

    public void SetMode(Marker.ExportFormat value)
    {
        m_Mode = value;
    }

    public Type GetValueType2()
    {
        return m_ValueType;
    }

    public void SetValueType2(Type value)
    {
        m_ValueType = value;
    }

    public FilterBuilder GetConverter()
    {
        return m_Converter;
    }

    public void SetConverter(FilterBuilder value)
    {
        m_Converter = value;
    }

    public SourceInfo2 GetFormat()
    {
        return m_Format;
    }

    public void SetFormat(SourceInfo2 value)
    {
        m_Format = value;
    }

    /// <summary>
    /// Valid only when source, contents type and style are all non-zero and the content has
    /// non-whitespace text; otherwise a message is logged and false is returned.
    /// </summary>
    public bool IsValid()
    {
        if (GetSource() == 0 || GetContentsType() == 0 || GetStyle() == 0 || string.IsNullOrWhiteSpace(GetContent()))
        {
            Logger.Log(CacheDecoder.LookupString(1405642488));
            return false;
        }
        return true;
    }
}
