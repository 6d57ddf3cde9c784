/*
 * Holds station parameters: the station point, the instrument height, start, end and zenith
 * angles, a flags word and an array of added points. The setters store values as given, without
 * checks.
 */
using Zalsatra.Core.BaseTypes;

public sealed class StationData
{
    private GPoint point;
    private double instrumentHeight;
    private GAngle startAngle;
    private GAngle endAngle;
    private GAngle zenithAngle;
    private uint flags;
    /// <summary>
    /// Starts as three null slots. SetPoints can replace it with an array of any length, or with
    /// null. GetPoints returns the array itself, so callers can change entries in place.
    /// </summary>
    private GPoint[] addedPoints = new GPoint[3];

    public GPoint[] GetPoints()
    {
        return addedPoints;
    }

    public void SetPoints(GPoint[] value)
    {
        addedPoints = value;
    }

    public GPoint GetPoint()
    {
        return point;
    }

    public void SetPoint(GPoint value)
    {
        point = value;
    }

    public double GetInstrumentHeight()
    {
        return instrumentHeight;
    }

    public void SetInstrumentHeight(double value)
    {
        instrumentHeight = value;
    }

    public GAngle GetStartAngle()
    {
        return startAngle;
    }

    public void SetStartAngle(GAngle value)
    {
        startAngle = value;
    }

    public GAngle GetEndAngle()
    {
        return endAngle;
    }

    public void SetEndAngle(GAngle value)
    {
        endAngle = value;
    }

    public GAngle GetZenithAngle()
    {
        return zenithAngle;
    }

    public void SetZenithAngle(GAngle value)
    {
        zenithAngle = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }
}
