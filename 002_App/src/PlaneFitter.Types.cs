using Zalsatra.Core.BaseTypes;
using System;

internal sealed partial class PlaneFitter
{
    /// <summary>
    /// Class used to hold the result of the last calculation.
    /// </summary>
    internal sealed class ResultHolder
    {
        /// <summary>
        /// A holder lets the result be replaced while other code keeps a reference to Results.
        /// </summary>
        public FitResult Result = new FitResult();
    }

    /// <summary>
    /// Class used to store a minimum or maximum value.
    /// </summary>
    public sealed class ExtremePoint
    {
        public GDistance Value;
        /// <summary>
        /// -1 matches no row index, so a missing extreme marks no row in the report.
        /// </summary>
        public int Index = -1;

        public bool HasValue()
        {
            // Whether an extreme exists depends on Value being ready, not on Index; a new instance
            // has no value.
            return Value.IsReady();
        }
    }

    /// <summary>
    /// Plane equation NormalX * x + NormalY * y + NormalZ * z + Offset = 0.
    /// </summary>
    public sealed class PlaneEquation
    {
        public bool IsValid;
        public double NormalX;
        public double NormalY;
        public double NormalZ;
        public double Offset;

        /// <summary>
        /// Returns true when the plane is vertical.
        /// </summary>
        public bool IsVertical()
        {
            // An invalid plane is logged but still tested, so the answer comes from whatever
            // normal it holds.
            if (!IsValid)
            {
                Logger.Log(CacheDecoder.LookupString(1405699337));
            }

            // A vertical plane has no Z component in its normal; vertical projection onto it would
            // divide by zero.
            return MathUtil.IsNearZero(NormalZ, 1e-08);
        }
    }

    /// <summary>
    /// Parameters of the calculation.
    /// </summary>
    internal sealed class FitSettings
    {
        public ProjectionMode Projection;
        public FitMethod Method;
        public ShiftMode Shift;
        public string Title;
    }

    /// <summary>
    /// Result of a plane approximation.
    /// </summary>
    internal sealed class FitResult
    {
        public ProjectionMode Projection;
        public FitMethod Method;
        public ShiftMode Shift;
        public string Title;
        public double Residual;
        /// <summary>
        /// Each result owns its own plane and extremes, so results never share these objects.
        /// </summary>
        public PlaneEquation Plane = new PlaneEquation();
        public ExtremePoint InMinimum = new ExtremePoint();
        public ExtremePoint InMaximum = new ExtremePoint();
        public ExtremePoint OutMinimum = new ExtremePoint();
        public ExtremePoint OutMaximum = new ExtremePoint();
    }

    /// <summary>
    /// Headers of the columns in the approximation table.
    /// </summary>
    private enum ColumnId : int
    {
        /// <summary>
        /// The numeric values are passed as column indices to the recorder, for example the
        /// Distance cast to int.
        /// </summary>
        Definition = 0,
        PntId = 1,
        CoordX = 2,
        CoordY = 3,
        CoordZ = 4,
        Distance = 5,
        Comments = 6,
    }

    /// <summary>
    /// Result of a fit or of a projection step.
    /// </summary>
    internal enum FitStatus
    {
        Success,
        NotEnoughPoints,
        InvalidInput,
        NoSolution,
        DegeneratePlane,
        CalculationError,
    }

    /// <summary>
    /// Kind of plane sought: a general plane, a horizontal one or a vertical one.
    /// </summary>
    internal enum FitMethod
    {
        Standard,
        Horizontal,
        Vertical,
        Weighted,
        Robust,
    }

    /// <summary>
    /// How the points are carried onto the plane.
    /// </summary>
    internal enum ProjectionMode
    {
        None,
        Perpendicular,
        Vertical,
        InPlane,
        InPlaneWithDistance,
        Default,
        Horizontal,
        Inclined,
        VerticalX,
        VerticalY,
    }

    /// <summary>
    /// Shift of the distances to the plane: none, or by their minimum or maximum.
    /// </summary>
    internal enum ShiftMode
    {
        None,
        Minimum,
        Maximum,
        ToCentroid,
        ToOrigin,
    }
}
