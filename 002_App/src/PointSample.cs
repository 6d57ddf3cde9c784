/*
 * Holds one sampled point with a distance and an unsigned offset. Distance and offset start at 0,
 * and the point starts as an undefined geometry, so GetPoint returns null only after SetPoint is
 * given null.
 */
using Zalsatra.Core.BaseTypes;

#pragma warning disable CS1591
public sealed class PointSample
{
    private double myDistance;
    private uint myOffset;
    private GPntGeometry myPoint = new GPntGeometry(GPntGeometry.CreationFlags.Undefined);

    public PointSample()
    {
    }

    #region Setter/Getter funkce
    public GPntGeometry GetPoint()
    {
        return myPoint;
    }

    public void SetPoint(GPntGeometry point)
    {
        myPoint = point;
    }

    public double GetDistance()
    {
        return myDistance;
    }

    public void SetDistance(double distance)
    {
        myDistance = distance;
    }

    public uint GetOffset()
    {
        return myOffset;
    }

    public void SetOffset(uint offset)
    {
        myOffset = offset;
    }
    #endregion
} // of class 'PointSample'
