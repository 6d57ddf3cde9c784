/*
 * Stores minimum and maximum values for X and Y, plus Z and point-id ranges, as mutable fields
 * behind getters and setters. The constructor calls InitializeBounds to give the four X and Y
 * limits fresh coordinates of their own axis type. Z and id limits start empty from their field
 * initializers and are not used by any test here. AllBounded reports whether all four X and Y
 * limits hold a value, and Contains checks a point against them.
 */
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Axis-aligned box for containment tests. The first coordinate is checked against X and the second
/// against Y. An import also keeps in it the range of the point ids and heights it read
/// (CoordinateCounters.GetBounds).
/// </summary>
internal sealed class CoordinateBounds
{
    private GCoordinate minX;
    private GCoordinate maxX;
    private GCoordinate minY;
    private GCoordinate maxY;
    /// <summary>
    /// Only these initializers set the Z and id limits, and InitializeBounds does not touch them,
    /// so a reused instance keeps its earlier Z and id range.
    /// </summary>
    private GCoordinate minZ = new GCoordinate(GCoordinate.CoordinateType.TypeZ);
    private GCoordinate maxZ = new GCoordinate(GCoordinate.CoordinateType.TypeZ);
    private GPntId minId = new GPntId();
    private GPntId maxId = new GPntId();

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

    public GCoordinate GetMinZ()
    {
        return minZ;
    }

    public void SetMinZ(GCoordinate value)
    {
        minZ = value;
    }

    public GCoordinate GetMaxZ()
    {
        return maxZ;
    }

    public void SetMaxZ(GCoordinate value)
    {
        maxZ = value;
    }

    public GPntId GetMinId()
    {
        return minId;
    }

    public void SetMinId(GPntId value)
    {
        minId = value;
    }

    public GPntId GetMaxId()
    {
        return maxId;
    }

    public void SetMaxId(GPntId value)
    {
        maxId = value;
    }

    public bool AllBounded()
    {
        // Z and id limits play no part in this check.
        return GetMinX().HasValue() && GetMaxX().HasValue() && GetMinY().HasValue() && GetMaxY().HasValue();
    }

    /// <summary>
    /// Each call replaces all four X and Y limits with new coordinates, which drops any limits set
    /// before.
    /// </summary>
    public void InitializeBounds()
    {
        SetMinX(new GCoordinate(GCoordinate.CoordinateType.TypeX));
        SetMaxX(new GCoordinate(GCoordinate.CoordinateType.TypeX));
        SetMinY(new GCoordinate(GCoordinate.CoordinateType.TypeY));
        SetMaxY(new GCoordinate(GCoordinate.CoordinateType.TypeY));
    }

    /// <summary>
    /// Both ranges are inclusive. For example, with X from 0 to 10 and Y from 0 to 5, the point
    /// (10, 3) is inside and (10.1, 3) is not. A limit that has no value takes part through its
    /// conversion to double.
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
