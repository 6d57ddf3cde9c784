/*
 * Holds reference, measured and difference points for a position error row. Column reads for the
 * two coordinate differences and the distance error are answered here, and all other columns go to
 * PointRecord5. Only DifferencePoint is read in this class, and all three points start as newly
 * created GPoints.
 */
using System;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Position error record of a point
/// </summary>
internal class PositionErrorInfo : PointRecord5
{
    internal GPoint ReferencePoint = new GPoint(GDataObject.CreationOptions.None);
    internal GPoint MeasuredPoint = new GPoint(GDataObject.CreationOptions.None);
    internal GPoint DifferencePoint = new GPoint(GDataObject.CreationOptions.None);

    /// <summary>
    /// Initializes a new instance of the <see cref="PositionErrorInfo"/> class.
    /// </summary>
    public PositionErrorInfo()
    {
    }

    /// <summary>
    /// Gets the distance error of this instance.
    /// </summary>
    /// <returns></returns>
    internal Zalsatra.Core.BaseTypes.GDistance CalculateDistanceError()
    {
        // Both differences must have values. For example, differences of 3 and 4 give Sqrt(9 + 16)
        // = 5.
        if (DifferencePoint.GetCoordinateA().HasValue() && DifferencePoint.GetCoordinateB().HasValue())
        {
            return new Zalsatra.Core.BaseTypes.GDistance(System.Math.Sqrt(
                (double)DifferencePoint.GetCoordinateA() * (double)DifferencePoint.GetCoordinateA() +
                (double)DifferencePoint.GetCoordinateB() * (double)DifferencePoint.GetCoordinateB()));
        }

        // If either difference is missing, the result is an empty GDistance rather than a value
        // from one axis alone.
        return new Zalsatra.Core.BaseTypes.GDistance();
    }

    public override object ReadValue(ColumnKind colKind)
    {
        switch (colKind)
        {
            case ColumnKind.CoordDiff_X: return DifferencePoint.GetCoordinateA();
            case ColumnKind.CoordDiff_Y: return DifferencePoint.GetCoordinateB();
            // The distance error is computed again on each read rather than stored.
            case ColumnKind.DistanceError: return CalculateDistanceError();

            default:
                return base.ReadValue(colKind);
        }
    }
}
