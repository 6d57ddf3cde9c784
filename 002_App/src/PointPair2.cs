/// <summary>
/// Pair of points with a style.
/// </summary>
public sealed class PointPair2 : OverlayItem
{
    private readonly Point2D first;
    private readonly Point2D second;
    /// <summary>
    /// Despite its name, this holds the border style of the pair.
    /// </summary>
    private readonly CellBorderStyle2 tolerance;

    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="first">The first point.</param>
    /// <param name="second">The second point.</param>
    /// <param name="tolerance">The style.</param>
    public PointPair2(Point2D first, Point2D second, CellBorderStyle2 tolerance)
    {
        this.first = first;
        this.second = second;
        this.tolerance = tolerance;
    }

    /// <summary>
    /// Gets the first point.
    /// </summary>
    /// <returns>The first point.</returns>
    public Point2D GetFirst()
    {
        return this.first;
    }

    /// <summary>
    /// Gets the second point.
    /// </summary>
    /// <returns>The second point.</returns>
    public Point2D GetSecond()
    {
        return this.second;
    }

    /// <summary>
    /// Gets the style.
    /// </summary>
    /// <returns>The style.</returns>
    public CellBorderStyle2 GetTolerance()
    {
        return this.tolerance;
    }

    /// <summary>
    /// Have both points the same top?
    /// </summary>
    /// <returns>True, if they have.</returns>
    public bool IsSameTop()
    {
        // Exact equality on doubles, so computed coordinates that differ slightly count as
        // different.
        return this.GetFirst().Top == this.GetSecond().Top;
    }

    /// <summary>
    /// Have both points the same left?
    /// </summary>
    /// <returns>True, if they have.</returns>
    public bool IsSameLeft()
    {
        // Exact double comparison; a pair is left-aligned only if both values are identical.
        return this.GetFirst().Left == this.GetSecond().Left;
    }

    /// <summary>
    /// Describes the pair.
    /// </summary>
    /// <returns>The description.</returns>
    public string Describe()
    {
        return string.Format(CacheDecoder.LookupString(1405973853), this.GetFirst().Describe(), this.GetSecond().Describe(), this.GetTolerance());
    }
}
