using System;

using Zalsatra.Core.BaseTypes;

#nullable enable
/// <summary>
/// Marker attribute for the grid column properties.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public sealed class ColumnMarkerAttribute : Attribute
{
    /// <summary>
    /// Default class constructor.
    /// </summary>
    public ColumnMarkerAttribute()
    { }
}

/// <summary>
/// Row record with an index, a number prefix, a label, a value and a total, shown through the
/// custom columns and sortable.
/// </summary>
public sealed class NumberRecord : RecordBase2, IComparable
{
    /// <summary>
    /// Buffer for the index value.
    /// </summary>
    private int m_index;

    /// <summary>
    /// Buffer for the number value.
    /// </summary>
    private GNumPrefix? m_numPrefix;

    /// <summary>
    /// Label buffer.
    /// </summary>
    private string? m_label;

    /// <summary>
    /// Buffer for the value.
    /// </summary>
    private GNum? m_value;

    /// <summary>
    /// Buffer for the total value.
    /// </summary>
    private GNum? m_total;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public NumberRecord()
    { }

    /// <summary>
    /// Index access.
    /// </summary>
    public int GetIndex() { return m_index; }
    public void SetIndex(int value) { m_index = value; }

    /// <summary>
    /// Caption and representaion of the number.
    /// </summary>
    public GNumPrefix? GetPrefix() { return m_numPrefix; }
    public void SetPrefix(GNumPrefix? value) { m_numPrefix = value; }

    /// <summary>
    /// Label access.
    /// </summary>
    public string? GetLabel() { return m_label; }
    public void SetLabel(string? value) { m_label = value; }

    /// <summary>
    /// Value access.
    /// </summary>
    public GNum? GetValue() { return m_value; }
    public void SetValue(GNum? value) { m_value = value; }

    /// <summary>
    /// Total value access.
    /// </summary>
    public GNum? GetTotal() { return m_total; }
    public void SetTotal(GNum? value) { m_total = value; }

    /// <summary>
    /// Comparation function is to compare instances according to their number prefix values.
    /// </summary>
    /// <param name="ob">Object to compare.</param>
    /// <returns>Comparison result.</returns>
    public int CompareTo(object? ob)
    {
        // A null or foreign object sorts before this record (result 1) and is logged, rather than
        // causing an exception.
        if (ob is not NumberRecord other)
        {
            Logger.Log(CacheDecoder.LookupString(1405769167));

            return 1;
        }

        // Records sort by their prefixes; a missing prefix throws.
        return GetPrefix()!.Value.GetValue().CompareTo(other.GetPrefix()!.Value.GetValue());
    }

    /// <summary>
    /// Fills in column visual parameters.
    /// </summary>
    /// <param name="type">Column object data type.</param>
    /// <returns>Text representation <see cref="object"/>.</returns>
    public override object? GetCellValue(ColumnKind type)
        => type switch
        {
            ColumnKind.Custom1 => GetIndex().ToString(),
            ColumnKind.Custom2 => GetPrefix()!.Value.GetValue().ToString(),
            ColumnKind.Custom3 => GetPrefix()!.Value.GetCadastreNo().ToText(),
            ColumnKind.Custom4 => GetPrefix()!.Value.GetZoneNumber().ToText(),
            ColumnKind.Custom5 => GetValue()!.ToString(),
            ColumnKind.Custom6 => GetTotal()!.ToString(),
            ColumnKind.Custom7 => GetLabel(),
            _ => base.GetCellValue(type),
        };
}
