/*
 * Fits a calibration from control points, each a measured point paired with a reference point, and
 * then maps an origin point into the measured frame. The inherited Calibration object is the
 * shared state that every method reads. Prepare runs the fit, finds the extremes of the first
 * offset coordinate, and writes the tables. It writes the header row only if loop closure
 * validates. ProcessCore transforms Origin.Point into PendingPoint, combines precisions, may
 * interpolate a height, checks the distance tolerance, and records the point with its two offsets
 * through a PointRecorder created on first use.
 */
using System.Linq;
using Zalsatra.Core.BaseTypes;

internal sealed class OffsetPointTool : ProjectionTaskBase
{
    private readonly int typeId;
    private GDistance spanDistance;
    private GDistance range;
    private GDistance minValue;
    private readonly string label = Messages.Message149();
    public Origin2 Origin = new Origin2();
    public PointState PendingPoint = new PointState();
    /// <summary>
    /// The constructor copies this into Calibration, so assigning the field later does not change
    /// the fit.
    /// </summary>
    private TransformKind transformKind = TransformKind.XF_ISOTROPIC;

    public OffsetPointTool()
    {
        Calibration.transformKind = transformKind;
    }

    public override int GetIndex()
    {
        return typeId;
    }

    public override string GetText()
    {
        return label;
    }

    public bool HasValidSource()
    {
        return Calibration.CanCalculate();
    }

    public GDistance GetSpanDistance()
    {
        return spanDistance;
    }

    public GDistance GetRange()
    {
        return range;
    }

    public GDistance GetMinValue()
    {
        return minValue;
    }

    public override void ClearInput()
    {
        Calibration.ClearPoints();
    }

    /// <summary>
    /// Compares the first two visible control points: the distance between their measured points
    /// minus the distance between their reference points. For example, 10.02 measured against 10.00
    /// reference gives 0.02. If the fit cannot be calculated or fewer than two points are visible,
    /// the default GDistance is returned.
    /// </summary>
    public GDistance ComputeSpacingDifference()
    {
        PositionErrorInfo first = null;
        PositionErrorInfo second = null;
        GDistance difference = default(GDistance);
        if (Calibration.CanCalculate())
        {
            foreach (PointRecord5 record in Calibration.points.GetEntries().Where(item => item.AllVisible))
            {
                PositionErrorInfo info = record as PositionErrorInfo;
                if (first == null)
                {
                    first = info;
                }
                else if (second == null)
                {
                    second = info;
                    break;
                }
            }
            if (first != null && second != null)
            {
                GDistance measured;
                GeometryOps.TryDistance(first.Point(), second.Point(), out measured);
                GDistance reference;
                GeometryOps.TryDistance(first.ReferencePoint, second.ReferencePoint, out reference);
                difference = measured - reference;
            }
        }
        return difference;
    }

    /// <summary>
    /// Scans the visible points for the smallest and largest first offset coordinate, then stores
    /// the minimum, the range (maximum minus minimum) and the distance between the measured points
    /// at those two indices. For example, offsets 2, −1 and 5 give a minimum of −1, a range of 6,
    /// and the span between measured points 1 and 2.
    /// </summary>
    public bool FindExtremes()
    {
        GDistance min = (GDistance)0d;
        GDistance max = (GDistance)0d;
        int minIndex = -1;
        int maxIndex = -1;
        bool first = true;
        for (int i = 0; i < Calibration.GetPointCount(); i++)
        {
            if (Calibration.points[i].AllVisible)
            {
                double offset = (double)Calibration.GetOffsetPoint(i).GetCoordinateA();
                if (first)
                {
                    min = (GDistance)offset;
                    max = (GDistance)offset;
                    minIndex = i;
                    maxIndex = i;
                }
                else
                {
                    // The comparisons are strict, so when two offsets tie the earlier index is
                    // kept.
                    if (offset < (double)min)
                    {
                        min = (GDistance)offset;
                        minIndex = i;
                    }
                    if (offset > (double)max)
                    {
                        max = (GDistance)offset;
                        maxIndex = i;
                    }
                }
                // Set after every visible point, so only the first visible point seeds both
                // extremes.
                first = false;
            }
        }
        minValue = min;
        range = max - min;
        spanDistance = GeometryOps.Distance(Calibration.GetMeasuredPoint(minIndex), Calibration.GetMeasuredPoint(maxIndex));
        return true;
    }

    /// <summary>
    /// Interpolates height linearly along the offset, using only points 0 and 1: z = z0 + (z1 −
    /// z0)/(a1 − a0)·(a − a0). For example, z0 = 100, z1 = 102, a0 = 0, a1 = 20 and a = 5 give
    /// 100.5. When it returns false, target is left untouched.
    /// </summary>
    public bool InterpolatePoint(GPoint source, GPoint target)
    {
        if (!DrawingElement.IsDebugEnabled(CalcOptions.None))
        {
            return false;
        }
        if (!Calibration.HasHeights)
        {
            return false;
        }
        double heightDelta = (double)Calibration.GetMeasuredPoint(1).GetCoordinateC() - (double)Calibration.GetMeasuredPoint(0).GetCoordinateC();
        double offsetDelta = (double)Calibration.GetOffsetPoint(1).GetCoordinateA() - (double)Calibration.GetOffsetPoint(0).GetCoordinateA();
        // Stops the division by a zero offset difference in the formula below.
        if (MathUtil.IsWithinTolerance(offsetDelta, 0d, 1e-08))
        {
            return false;
        }
        double offset = (double)source.GetCoordinateA() - (double)Calibration.GetOffsetPoint(0).GetCoordinateA();
        target.SetZValue((double)Calibration.GetMeasuredPoint(0).GetCoordinateC() + heightDelta / offsetDelta * offset);
        return true;
    }

    /// <summary>
    /// Draws all visible control points within one selection. A point whose reference has both
    /// coordinates near zero becomes the start, and one whose reference has only the second
    /// coordinate near zero becomes the end, the last such point winning. For example, a reference
    /// of (0, 0) marks the start and (25, 0) marks the end. The connecting line is drawn only when
    /// both are found.
    /// </summary>
    public void MarkEndpoints()
    {
        ViewerCommands.BeginSelection();
        GPoint start = null;
        GPoint end = null;
        for (int i = 0; i < Calibration.points.GetCount(); i++)
        {
            if (Calibration.points[i].AllVisible)
            {
                GPoint point = Calibration.points[i].Point();
                GPoint reference = Calibration.points[i].ReferencePoint;
                ViewerCommands.AddPoint(point, ViewerCommands.LabelAlignment.None, ViewerCommands.LabelPlacement.Default);
                if (MathUtil.IsNearZero((double)reference.GetCoordinateA(), 1e-08) && MathUtil.IsNearZero((double)reference.GetCoordinateB(), 1e-08))
                {
                    start = point;
                }
                else if (MathUtil.IsNearZero((double)reference.GetCoordinateB(), 1e-08))
                {
                    end = point;
                }
            }
        }
        if (start != null && end != null)
        {
            ViewerCommands.AddLine(start, end, ViewerCommands.LabelAlignment.Connector, ViewerCommands.LabelPlacement.Default);
        }
        ViewerCommands.EndSelection();
    }

    public void DrawPendingPoint()
    {
        if (PendingPoint.HasPoint())
        {
            ViewerCommands.BeginSelection();
            ViewerCommands.AddPoint(PendingPoint.Point, ViewerCommands.LabelAlignment.Selected, ViewerCommands.LabelPlacement.Default);
            ViewerCommands.EndSelection();
        }
    }

    /// <summary>
    /// The fit has to run first, because FindExtremes and BuildTableRows both read its results. If
    /// loop closure fails, the calibration is marked invalid and the header row is skipped.
    /// </summary>
    public void Prepare()
    {
        Calibration.Calculate(this);
        FindExtremes();
        SetMessage(Messages.Message149());
        BuildTableRows();
        if (!ValidationRules.ValidateLoopClosure(this, CalcOptions.None))
        {
            Calibration.SetValidity(false);
            return;
        }
        WriteHeaderRow();
    }

    /// <summary>
    /// Takes the worst precision among visible points whose precision passes IsPrecisionDigit,
    /// seeding with the first such point. If no point passes, the default value is returned.
    /// </summary>
    public GPntPrec ComputeCombinedPoint()
    {
        GPntPrec precision = default(GPntPrec);
        foreach (PointRecord5 record in Calibration.points.GetEntries().Where(item => item.AllVisible))
        {
            PositionErrorInfo info = record as PositionErrorInfo;
            if (info.Point().GetPrecision().IsPrecisionDigit())
            {
                if (!precision.HasValue())
                {
                    precision = info.Point().GetPrecision();
                }
                else
                {
                    precision = ValidationRules.WorstPrecision(precision, info.Point().GetPrecision());
                }
            }
        }
        return precision;
    }

    /// <summary>
    /// The pending flag is cleared first, so an early return leaves no pending point. When the fit
    /// cannot be calculated, the phase is set to NotEnoughPoints and nothing is recorded.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 binding)
    {
        PendingPoint.SetHasPoint(false);
        if (!Calibration.CanCalculate())
        {
            SetPhase(CalcResult.NotEnoughPoints);
            return false;
        }
        PendingPoint.Point = Calibration.TransformPoint(Origin.Point, GetFlags2());
        // The transformed point is never more precise than the origin or the worst control point.
        PendingPoint.Point.SetPrecision(ValidationRules.WorstPrecision(Origin.Point.GetPrecision(), ComputeCombinedPoint()));
        if (PendingPoint.Point != null)
        {
            PendingPoint.SetHasPoint(true);
            // When interpolation returns false, the height from TransformPoint stays in place.
            InterpolatePoint(Origin.Point, PendingPoint.Point);
            RuleSet rules;
            // If the tolerance check fails, the point is kept in PendingPoint.Point but marked as
            // absent.
            if (!ValidationRules.ValidatePointDistance(this, Origin.Point, out rules, CalcOptions.None))
            {
                PendingPoint.SetHasPoint(false);
                SetPhase(CalcResult.OutOfTolerance);
            }
            else
            {
                PendingPoint.SetHasPoint(true);
                SetPhase(CalcResult.Success);
            }
        }
        // The recorder is created on first use, and the row is written even after a tolerance
        // failure, with the origin's two coordinates as the offset columns.
        if (GetReference() == null)
        {
            SetReference(new PointRecorder(this));
        }
        GetReference().AddMeasurement(PendingPoint.Point, SurveyTable.UpdateMode.Default);
        GetReference().SetValue(ColumnKind.OffsetRad, new GDistance((double)Origin.Point.GetCoordinateA()));
        GetReference().SetValue(ColumnKind.OffsetPerp, new GDistance((double)Origin.Point.GetCoordinateB()));
        GetReference().FlushRecords(null);
        return PendingPoint.HasPoint();
    }

    public void BuildTableRows()
    {
        // Read before any table is written. The results section is validated and written only when
        // the fit holds more than two entries.
        int count = Calibration.fitResult.Count;
        if (Calibration.CanCalculate())
        {
            // The control-point table is written only for a licensed recorder; the flags, point
            // table and labels below are written either way.
            if (GetReference().IsLicensed())
            {
                GetReference().TryWriteRow((ColumnDescriptor)Messages.Message150(), null);
                GetReference().SetFieldKind(ColumnKind.PntId, global::ColumnKind.PntId, null);
                GetReference().SetFieldKind(ColumnKind.X, global::ColumnKind.Coord_X, null);
                GetReference().SetFieldKind(ColumnKind.Y, global::ColumnKind.Coord_Y, null);
                GetReference().SetFieldKind(ColumnKind.Z, global::ColumnKind.Coord_Z, null);
                GetReference().SetFieldKind(ColumnKind.OffsetRad, global::ColumnKind.Distance, null);
                GetReference().SetFieldKind(ColumnKind.OffsetPerp, global::ColumnKind.Distance, null);
                if (!DrawingElement.IsDebugEnabled(CalcOptions.None) || !Calibration.HasHeights)
                {
                    // Index 3 is ColumnKind.Z, so the height column is hidden when interpolation
                    // is disabled or the calibration has no heights.
                    GetReference().SetFieldFlag(3, true, null);
                }
                GetReference().WriteRaw(Messages.Message257(), ActionMode.None);
                GetReference().WriteRecords(ActionMode.Table);
                for (int i = 0; i < Calibration.GetPointCount(); i++)
                {
                    GetReference().AddMeasurement(Calibration.points[i].Point(), SurveyTable.UpdateMode.Default);
                    GetReference().SetValue(ColumnKind.OffsetRad, new GDistance((double)Calibration.points[i].ReferencePoint.GetCoordinateA()));
                    GetReference().SetValue(ColumnKind.OffsetPerp, new GDistance((double)Calibration.points[i].ReferencePoint.GetCoordinateB()));
                    GetReference().FlushRecords(null);
                }
                GetReference().WriteTrailer(ActionMode.Table);
            }
            // Turns on residual and parameter output before the point table is written, so both
            // appear in it.
            Calibration.fitResult.Flags |= ElementFlags.ShowResiduals | ElementFlags.ShowParameters;
            Calibration.WritePointTable(GetReference());
            Calibration.WriteLabels(GetReference());
            if (count > 2)
            {
                Calibration.WriteResultsAndValidate(GetReference());
            }
        }
    }

    /// <summary>
    /// Lets the recorder replace the measured point of each pair (as StationAdjustment's
    /// TransformPoints does with its observations). A Cancel stops midway and gives false; the pairs
    /// already handled keep their new points.
    /// </summary>
    public bool ApplyEdit(PointRecorder2 recorder, KeyBinding2 keyBinding)
    {
        foreach (PointRecord5 entry in Calibration.points.GetEntries())
        {
            GPoint point = entry.Point();
            if (recorder.MatchPoint(ref point, keyBinding) == PointRecorder2.MatchResult.Cancelled)
            {
                return false;
            }
            // The point MatchPoint left in the variable is always written back, even if it did not
            // change it.
            entry.SetPoint(point);
        }
        return true;
    }

    /// <summary>
    /// Declares the same columns as the licensed table in BuildTableRows plus Code. Here Z is
    /// hidden whenever the debug option is off, whether or not there are heights.
    /// </summary>
    public void WriteHeaderRow()
    {
        GetReference().WriteRaw(Messages.Message068(), ActionMode.None);
        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message150(), null);
        GetReference().SetFieldKind(ColumnKind.PntId, global::ColumnKind.PntId, null);
        GetReference().SetFieldKind(ColumnKind.X, global::ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(ColumnKind.Y, global::ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(ColumnKind.Z, global::ColumnKind.Coord_Z, null);
        GetReference().SetFieldKind(ColumnKind.OffsetRad, global::ColumnKind.Distance, null);
        GetReference().SetFieldKind(ColumnKind.OffsetPerp, global::ColumnKind.Distance, null);
        GetReference().SetFieldKind(ColumnKind.Code, global::ColumnKind.Code, null);
        if (!DrawingElement.IsDebugEnabled(CalcOptions.None))
        {
            GetReference().SetFieldFlag(ColumnKind.Z, true, null);
        }
        GetReference().WriteRecords(ActionMode.Table);
    }

    /// <summary>
    /// The flag is separate from Point, so Point can still hold a value while HasPoint is false, as
    /// happens after a tolerance failure.
    /// </summary>
    public sealed class PointState
    {
        private bool hasPoint;
        public GPoint Point = new GPoint(GDataObject.CreationOptions.None);

        public PointState()
        {
        }

        public bool HasPoint()
        {
            return hasPoint;
        }

        public void SetHasPoint(bool value)
        {
            hasPoint = value;
        }
    }

    public sealed class Origin2
    {
        public GPoint Point = new GPoint(GDataObject.CreationOptions.None);

        public Origin2()
        {
        }
    }

    /// <summary>
    /// The values are column positions in the recorder. This nested enum hides the top-level
    /// ColumnKind, which is why the field kinds above are written as global::ColumnKind.
    /// </summary>
    private enum ColumnKind
    {
        PntId = 0,
        X = 1,
        Y = 2,
        Z = 3,
        OffsetRad = 4,
        OffsetPerp = 5,
        Code = 6,
    }
}
