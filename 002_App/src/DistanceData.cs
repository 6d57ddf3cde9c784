using Zalsatra.Core.BaseTypes;

/// <summary>
/// Two distances and a height of one measurement, kept together and replaced as a whole: the two
/// measured distances (first, second) and the height, or the eccentric offsets of a target along
/// and across the line of sight and in height.
/// </summary>
public sealed class DistanceData
{
    private readonly GDistance first;
    private readonly GDistance second;
    private readonly GHeight? height;

    public DistanceData()
    {
    }

    public DistanceData(GDistance first, GDistance second, GHeight? height)
    {
        this.first = first;
        this.second = second;
        this.height = height;
    }

    public GDistance GetFirstDistance()
    {
        return first;
    }

    public GDistance GetSecondDistance()
    {
        return second;
    }

    public GHeight? GetHeight()
    {
        return height;
    }

    /// <summary>
    /// The first distance read as the offset along the line of sight (added to the distance).
    /// </summary>
    public GDistance GetLengthOffset()
    {
        return first;
    }

    /// <summary>
    /// The second distance read as the offset across the line of sight.
    /// </summary>
    public GDistance GetSideOffset()
    {
        return second;
    }

    /// <summary>
    /// The height read as a height offset; unset when none was given.
    /// </summary>
    public GHeight GetHeightOffset()
    {
        return height ?? default(GHeight);
    }

    /// <summary>
    /// True when any of the three offsets is set.
    /// </summary>
    public bool HasOffsets()
    {
        return first.IsReady() || second.IsReady() || GetHeightOffset().IsReady();
    }

    public DistanceData ToDistanceData()
    {
        return new DistanceData(first, second, height);
    }
}
