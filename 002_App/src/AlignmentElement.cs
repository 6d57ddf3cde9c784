/*
 * Base for alignment elements that hold geometry fields (chainage, offset, bearing, lengths, end
 * points) and a list of chainage items, and that add a one-based number and a type name as two
 * extra readable columns. Subclasses supply only their element kind, and ElementFactory turns that
 * kind into the name.
 */
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;

public abstract class AlignmentElement : PointRecord5
{
    private int m_Level;
    internal GChainage Chainage;
    internal GDistance Offset;
    internal GAngle Bearing;
    internal GDistance Length;
    internal GDistance Width;
    internal bool Reversed;
    internal GDistance Height;
    internal GDistance Depth;
    internal GDistance Gap;
    internal GPoint StartPoint;
    internal GPoint EndPoint;
    internal List<ChainageItem> Elements = new List<ChainageItem>();

    internal abstract ElementKind GetDataKind();

    internal int GetLevel()
    {
        return m_Level;
    }

    internal void SetLevel(int level)
    {
        m_Level = level;
    }

    /// <summary>
    /// The level is stored zero-based, so a level of 2 is shown as number 3.
    /// </summary>
    internal int GetNumber()
    {
        return GetLevel() + 1;
    }

    public string GetTypeName()
    {
        return ElementFactory.GetName(GetDataKind());
    }

    internal string FormatNumber()
    {
        return string.Format(ResourceStrings5.GetMessage13(), GetNumber());
    }

    /// <summary>
    /// Only Custom1 and Custom2 are answered here; every other column goes to the base record.
    /// </summary>
    public override object ReadValue(ColumnKind column)
    {
        switch (column)
        {
            case ColumnKind.Custom1:
                return GetNumber().ToString();
            case ColumnKind.Custom2:
                return GetTypeName();
            default:
                return base.ReadValue(column);
        }
    }
}
