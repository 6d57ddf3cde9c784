using Zalsatra.Core.BaseTypes;

/// <summary>
/// Two distances and a height of one measurement, kept together and replaced as a whole: the two
/// measured distances (first, second) and the height, or the offsets of a point along and across
/// a line and its height.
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
    /// The first distance read as the offset along a line.
    /// </summary>
    public GDistance GetAlong()
    {
        return first;
    }

    /// <summary>
    /// The second distance read as the offset across a line.
    /// </summary>
    public GDistance GetAcross()
    {
        return second;
    }

    public DistanceData ToDistanceData()
    {
        return new DistanceData(first, second, height);
    }
}
