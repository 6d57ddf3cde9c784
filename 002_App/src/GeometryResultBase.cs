/*
 * Abstract base on top of CircularElement that adds internal fields for a validity flag, a scale,
 * start and end points, X and Y offsets and X and Y spans.
 */
using Zalsatra.Core.BaseTypes;

public abstract class GeometryResultBase : CircularElement
{
    internal bool isValid;
    internal double scale;
    internal Zalsatra.Core.BaseTypes.GPntGeometry startPoint;
    internal Zalsatra.Core.BaseTypes.GPntGeometry endPoint;
    internal double offsetX;
    internal double offsetY;
    internal double spanX;
    internal double spanY;

    protected GeometryResultBase() : base()
    {
    }
}
