/*
 * Keeps a coordinate, a label and a ValueFormatter behind protected accessors, so only derived
 * types can read or replace them. The constructor sets the inherited Caption from a CacheDecoder
 * lookup.
 */
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Record holding a coordinate with its label
/// </summary>
public class CoordinateRecord2 : DefaultPlaceholder
{
    private GCoordinate m_coordinate;
    private string m_label;
    /// <summary>
    /// Starts with a formatter from GeometryFactory rather than null, and SetStore can replace it
    /// later.
    /// </summary>
    private ValueFormatter m_store = GeometryFactory.CreateFormatter();

    public CoordinateRecord2()
    {
        Caption = CacheDecoder.LookupString(1405758279);
    }

    protected GCoordinate GetCoordinate()
    {
        return m_coordinate;
    }

    protected void SetCoordinate(GCoordinate value)
    {
        m_coordinate = value;
    }

    protected string GetLabel()
    {
        return m_label;
    }

    protected void SetLabel(string value)
    {
        m_label = value;
    }

    protected ValueFormatter GetStore()
    {
        return m_store;
    }

    protected void SetStore(ValueFormatter value)
    {
        m_store = value;
    }
}
