/*
 * Holds the settings of a rectangular point filter: corner limits, index range, label, reference
 * objects and a disabled flag. Each field has a plain get/set pair. Only IsWithinBounds applies
 * any logic, and it reads just the four limits and the disabled flag.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Výběr bodů podle obdélníkové oblasti.
/// </summary>
public sealed class BoundingFilter
{
    private PointIndex pointIndex;
    private CoordinateRecord referenceFrame;
    private double minX;
    private double minY;
    private double maxX;
    private double maxY;
    private int startIndex;
    private int endIndex;
    private string label;
    private PathSegment pointRule;
    private bool disabled;
    /// <summary>
    /// Starts as MapTiles.LevelCount zeros, not as an empty list. GetSelectedIds hands out this
    /// same instance, so callers fill or change it in place.
    /// </summary>
    private readonly List<int> selectedIds = new int[MapTiles.LevelCount].ToList();

    public BoundingFilter()
    {
    }

    public PointIndex GetPointIndex()
    {
        return pointIndex;
    }

    public void SetPointIndex(PointIndex value)
    {
        pointIndex = value;
    }

    public CoordinateRecord GetReferenceFrame()
    {
        return referenceFrame;
    }

    public void SetReferenceFrame(CoordinateRecord value)
    {
        referenceFrame = value;
    }

    public double GetMinX()
    {
        return minX;
    }

    public void SetMinX(double value)
    {
        minX = value;
    }

    public double GetMinY()
    {
        return minY;
    }

    public void SetMinY(double value)
    {
        minY = value;
    }

    public double GetMaxX()
    {
        return maxX;
    }

    public void SetMaxX(double value)
    {
        maxX = value;
    }

    public double GetMaxY()
    {
        return maxY;
    }

    public void SetMaxY(double value)
    {
        maxY = value;
    }

    public int GetStartIndex()
    {
        return startIndex;
    }

    public void SetStartIndex(int value)
    {
        startIndex = value;
    }

    public int GetEndIndex()
    {
        return endIndex;
    }

    public void SetEndIndex(int value)
    {
        endIndex = value;
    }

    public List<int> GetSelectedIds()
    {
        return selectedIds;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public PathSegment GetPointRule()
    {
        return pointRule;
    }

    public void SetPointRule(PathSegment value)
    {
        pointRule = value;
    }

    public bool IsDisabled()
    {
        return disabled;
    }

    public void SetDisabled(bool value)
    {
        disabled = value;
    }

    /// <summary>
    /// Leží bod uvnitř oblasti?
    /// </summary>
    public bool IsWithinBounds(IFullPointRecord point)
    {
        // A disabled filter rejects every point before the point itself is inspected.
        if (IsDisabled())
            return false;
        // Accepts only fixed points, with both limits inclusive. Coordinate A is tested against
        // the X limits and B against the Y limits. For example, with MinX 0 and MaxX 10, a point
        // with A = 10 passes. If a minimum is set above its maximum, no point passes.
        if (point.IsFixed() && (double)point.GetCoordinateA() >= GetMinX() && (double)point.GetCoordinateA() <= GetMaxX() && (double)point.GetCoordinateB() >= GetMinY() && (double)point.GetCoordinateB() <= GetMaxY())
            return true;
        return false;
    }
}
