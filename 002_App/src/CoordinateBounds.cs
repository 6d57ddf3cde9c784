using Zalsatra.Core.BaseTypes;

/// <summary>
/// Axis-aligned box for containment tests. The first coordinate is checked against X and the second
/// against Y.
/// </summary>
internal sealed class CoordinateBounds
{
    private GCoordinate minX;
    private GCoordinate maxX;
    private GCoordinate minY;
    private GCoordinate maxY;

    public CoordinateBounds()
    {
        InitializeBounds();
    }

    public GCoordinate GetMinX()
    {
        return minX;
    }

    public void SetMinX(GCoordinate value)
    {
        minX = value;
    }

    public GCoordinate GetMaxX()
    {
        return maxX;
    }

    public void SetMaxX(GCoordinate value)
    {
        maxX = value;
    }

    public GCoordinate GetMinY()
    {
        return minY;
    }

    public void SetMinY(GCoordinate value)
    {
        minY = value;
    }

    public GCoordinate GetMaxY()
    {
        return maxY;
    }

    public void SetMaxY(GCoordinate value)
    {
        maxY = value;
    }

    /// <summary>
    /// True only when all four limits have been assigned a value.
    /// </summary>
    public bool AllBounded()
    {
        return GetMinX().HasValue() && GetMaxX().HasValue() && GetMinY().HasValue() && GetMaxY().HasValue();
    }

    /// <summary>
    /// Resets every limit to an unset coordinate of the matching axis.
    /// </summary>
    public void InitializeBounds()
    {
        SetMinX(new GCoordinate(GCoordinate.CoordinateType.TypeX));
        SetMaxX(new GCoordinate(GCoordinate.CoordinateType.TypeX));
        SetMinY(new GCoordinate(GCoordinate.CoordinateType.TypeY));
        SetMaxY(new GCoordinate(GCoordinate.CoordinateType.TypeY));
    }

    /// <summary>
    /// Bounds are inclusive, so a point lying exactly on an edge counts as inside.
    /// </summary>
    public bool Contains(GPntGeometry point)
    {
        if ((double)point.GetCoordinateA() < (double)GetMinX() || (double)point.GetCoordinateA() > (double)GetMaxX())
        {
            return false;
        }
        if ((double)point.GetCoordinateB() < (double)GetMinY() || (double)point.GetCoordinateB() > (double)GetMaxY())
        {
            return false;
        }
        return true;
    }
}
