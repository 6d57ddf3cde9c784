/*
 * Computes and reports adjustments of points that lie on lines or areas: each AdjustmentRow pairs
 * an original point and its adjacent point with a new point and its adjacent point, plus a
 * measured distance and a precision. ComputeDistances writes a summary report of real, calculated
 * and error distances for every visible row. AdjustAll runs AdjustRow on each row, grouped first
 * by the up kind and then by the side kind, and writes one report section per kind. Both replace
 * the shared PointRecorder held through SetReference/GetReference, and columns must be registered
 * before SetValue and FlushRecords fill each record. Results are written back into the row
 * objects, which DrawRow then draws.
 */
using System;
using System.Linq;
using Zalsatra.Core;
using Zalsatra.Core.BaseTypes;

// ReSharper disable InconsistentNaming

/// <summary>Calculation</summary>
internal sealed partial class PointAdjustTool : DrawingElement
{
    /// <summary>
    /// Keys for the summary report columns. Each member gets a column kind in
    /// RegisterSummaryColumns and is filled for each row by ComputeDistances, so adding a member
    /// needs both places changed.
    /// </summary>
    private enum SummaryField
    {
        PntId,
        PntIdNew,
        UpReal,
        UpTol,
        DistMeasured,
        DistCalculated,
        DistError,
        DistTol,
    }

    /// <summary>
    /// Keys for the side-adjustment section. They are registered in RegisterResultColumns for any
    /// kind other than up and filled in AdjustAll. Unlike AdjustmentField, this set has a
    /// ProjectionDistance column.
    /// </summary>
    private enum ProjectionField
    {
        PntIdOld,
        PntIdOldAdjacent,
        PntIdNew,
        PntIdNewAdjacent,
        ProjectionDistance,
        DistMeasured,
        DistCalculated,
        DistError,
        DistTol,
    }

    /// <summary>
    /// Keys for the up-adjustment section, registered and filled the same way as ProjectionField
    /// but without a projection distance column.
    /// </summary>
    private enum AdjustmentField
    {
        PntIdOld,
        PntIdOldAdjacent,
        PntIdNew,
        PntIdNewAdjacent,
        DistMeasured,
        DistCalculated,
        DistError,
        DistTol,
    }

    public sealed class AdjustmentOptions
    {
    }

    /// <summary>Calc object.</summary>
    public sealed class AdjustmentRow : PointRecord5
    {
        /// <summary>
        /// Precision of the row; both tolerance values are derived from it through ValidationRules.
        /// </summary>
        public GPntPrec Precision;
        public GDistance MeasuredDistance;                                              // measured distance
        public GDistance CalculatedDistance;                                            // calculated distance
        public GDistance ErrorDistance;                                                 // error
        public GDistance ToleranceDistance;                                             // tolerance
        /// <summary>
        /// RealDistance and ToleranceLimit are filled only by ComputeDistances and are read back
        /// through the Custom1 and Custom2 columns.
        /// </summary>
        public GDistance RealDistance;
        public GDistance ToleranceLimit;
        /// <summary>
        /// Selects the branch in AdjustRow, the report section in AdjustAll and the lines drawn in
        /// DrawRow; left unset it holds Point_side, the enum's first member.
        /// </summary>
        public AdjustmentKind Kind;                                                     // mode (up/side)
        /// <summary>
        /// Set only by the side branch of AdjustRow, as an out value of the projection.
        /// </summary>
        public GDistance ProjectionDistance2;                                           // projection distance
        /// <summary>
        /// Angle between the old line and the new line, set at the start of AdjustRow.
        /// </summary>
        public GAngle Angle;
        public GPoint OriginalPoint = new GPoint(GDataObject.CreationOptions.None);      // old point on line/area
        /// <summary>
        /// Used only in ComputeDistances, as the second point for RealDistance.
        /// </summary>
        public GPoint ReferencePoint = new GPoint(GDataObject.CreationOptions.None);
        public GPoint OldAdjacentPoint = new GPoint(GDataObject.CreationOptions.None);   // other point on line/area
        public GPoint NewPoint = new GPoint(GDataObject.CreationOptions.None);           // new point on line/area
        public GPoint NewAdjacentPoint = new GPoint(GDataObject.CreationOptions.None);   // other point on line/area

        /// <summary>Get data.</summary>
        public override object ReadValue(ColumnKind l)
        {
            // Maps a report column kind to this row's value. Kinds not listed yield the
            // placeholder string "???" rather than null, while a null adjacent point yields null
            // for its id column.
            switch (l)
            {
            case ColumnKind.PntId:                          // point id
                return OriginalPoint.PntId();
            case ColumnKind.PntId2:                         // new point id
                return NewPoint.PntId();
            case ColumnKind.PntId3:                         // adjacent point on line/area
                if (OldAdjacentPoint == null)
                {
                    return null;
                }
                else
                {
                    return OldAdjacentPoint.PntId();
                }
            case ColumnKind.PntId4:                         // adjacent point on line/area
                if (NewAdjacentPoint == null)
                {
                    return null;
                }
                else
                {
                    return NewAdjacentPoint.PntId();
                }
            case ColumnKind.DistanceError:                  // error
                return ErrorDistance;
            case ColumnKind.DistanceTol:                    // tolerance
                return ToleranceDistance;
            case ColumnKind.Custom1:
                return RealDistance;
            case ColumnKind.Custom2:
                return ToleranceLimit;
            default:
                return "???";
            }
        }
    }

    public sealed class AdjustmentInput
    {
        public GDistance Distance;
        public GNumericItem Value;
        public GPoint FromPoint = new GPoint(GDataObject.CreationOptions.None);
        public GPoint ToPoint = new GPoint(GDataObject.CreationOptions.None);
    }

    /// <summary>Calc points.</summary>
    [System.Reflection.DefaultMember("Item")]
    public sealed class AdjustmentRowList : EntryCollection
    {
        /// <summary>
        /// Indexes the collection's entries; the as cast gives null when the entry at that index is
        /// not an AdjustmentRow.
        /// </summary>
        public AdjustmentRow GetRow(int l)
        {
            return GetEntries()[l] as AdjustmentRow;
        }
    }

    public AdjustmentOptions Options = new AdjustmentOptions();
    public AdjustmentInput Input = new AdjustmentInput();

    public PointAdjustTool()
    {
    }

    /// <summary>
    /// Discards all rows, so ComputeDistances and AdjustAll then write no records.
    /// </summary>
    public override void ClearInput()
    {
        Rows.ClearEntries();
    }

    public AdjustmentRowList Rows = new AdjustmentRowList();

    /// <summary>
    /// Declares the eight summary columns on the current recorder in SummaryField order.
    /// ComputeDistances calls it after the title rows and before WriteRecords and the per-row
    /// SetValue calls.
    /// </summary>
    void RegisterSummaryColumns()
    {
        GetReference().SetFieldKind(SummaryField.PntId, ColumnKind.PntId, null);
        GetReference().SetFieldKind(SummaryField.PntIdNew, ColumnKind.PntId, null);
        GetReference().SetFieldKind(SummaryField.UpReal, ColumnKind.Distance, null);
        GetReference().SetFieldKind(SummaryField.UpTol, ColumnKind.Distance, null);
        GetReference().SetFieldKind(SummaryField.DistMeasured, ColumnKind.Distance, null);
        GetReference().SetFieldKind(SummaryField.DistCalculated, ColumnKind.Distance, null);
        GetReference().SetFieldKind(SummaryField.DistError, ColumnKind.Distance, null);
        GetReference().SetFieldKind(SummaryField.DistTol, ColumnKind.Distance, null);
    }

    /// <summary>
    /// Builds the summary report for all visible rows and writes the computed values back into each
    /// row; always returns true.
    /// </summary>
    public bool ComputeDistances(CalcOptions l)
    {
        // common init
        SetReference(new PointRecorder(this));
        // A fresh recorder replaces any previous one, so the report starts empty on each call.
        GetReference().BeginRecord(Messages.Message091());
        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message092(), null);
        GetReference().HasField(Messages.Message093(), null);
        GetReference().HasField(Messages.Message094(), null);
        RegisterSummaryColumns();

        GetReference().WriteRecords(ActionMode.Normal | ActionMode.Summary);

        // Rows that are not fully visible are skipped and are neither computed nor written.
        foreach (var j in Rows.GetEntries().Where(y => y.AllVisible))
        {
            var row = j as AdjustmentRow;

            // Offset from the original point to the reference point.
            double dx = (double)row.ReferencePoint.GetCoordinateA() - (double)row.OriginalPoint.GetCoordinateA();
            double dy = (double)row.ReferencePoint.GetCoordinateB() - (double)row.OriginalPoint.GetCoordinateB();
            // The real distance is the offset length divided by the square root of two: dx 3 and
            // dy 4 give sqrt(0.5 × 25) ≈ 3.54.
            row.RealDistance = (GDistance)Math.Sqrt(0.5 * (dx * dx + dy * dy));
            // Tolerance is derived from the measured distance and the row precision.
            row.ToleranceDistance = ValidationRules.ComputeDistanceToleranceOrDefault(row.MeasuredDistance, row.Precision);

            // The limit shown next to the real distance is twice the precision distance, so 0.02
            // gives 0.04.
            row.ToleranceLimit = (GDistance)(2 * (double)ValidationRules.GetPrecisionDistance(row.Precision));
            row.CalculatedDistance = GeometryOps.Distance(row.OriginalPoint, row.NewPoint);

            // Reset first so that a row without a significant calculated distance or a ready
            // measured distance reports an empty error rather than a value left from an earlier
            // run.
            row.ErrorDistance = default(GDistance);
            if (row.CalculatedDistance.IsSignificant() && row.MeasuredDistance.IsReady())
            {
                // Here the error is calculated minus measured: 10.03 calculated against 10.00
                // measured gives +0.03, the opposite sign to AdjustRow.
                row.ErrorDistance = row.CalculatedDistance - row.MeasuredDistance;
            }

            GetReference().SetValue(SummaryField.PntId, row.OriginalPoint.PntId());
            GetReference().SetValue(SummaryField.PntIdNew, row.NewPoint.PntId());
            GetReference().SetValue(SummaryField.UpReal, row.RealDistance);
            GetReference().SetValue(SummaryField.UpTol, row.ToleranceLimit);
            GetReference().SetValue(SummaryField.DistMeasured, row.MeasuredDistance);
            GetReference().SetValue(SummaryField.DistCalculated, row.CalculatedDistance);
            GetReference().SetValue(SummaryField.DistError, row.ErrorDistance);
            GetReference().SetValue(SummaryField.DistTol, row.ToleranceDistance);
            // Emits the values set above as one record, so every value for a row must be set
            // before this call.
            GetReference().FlushRecords(null);
        }

        // Closes the table even when no row was visible.
        GetReference().WriteTrailer(ActionMode.Normal);

        return true;
    }

    /// <summary>
    /// Adjusts one row in place. It moves the row's own point by intersection (up) or projection
    /// (side), then compares the distance to the new adjacent point with the measured distance. It
    /// returns false when the geometry fails or the kind is not handled, and in that case some
    /// fields are already updated.
    /// </summary>
    public bool AdjustRow(KeyBinding2 l, AdjustmentRow m)
    {
        // init
        m.CalculatedDistance = GeometryOps.Distance(m.OriginalPoint, m.NewPoint);
        m.Angle = GeometryOps.AngleBetweenLines(m.OriginalPoint, m.OldAdjacentPoint, m.NewPoint, m.NewAdjacentPoint);
        m.ToleranceDistance = ValidationRules.ComputeDistanceToleranceOrDefault(m.MeasuredDistance, m.Precision);
        // Seeds the row's own point with the new point. The branches below replace it with the
        // adjusted position, and on failure SetPoint is not called again.
        m.SetPoint(m.NewPoint.GetTypedItem());

        // calculations
        switch (m.Kind)
        {
        // Up: the point is placed at the intersection of the old line (original to old adjacent)
        // with the new line (new to new adjacent).
        case AdjustmentKind.Point_up:
        {
            GPoint x = m.Point();
            if (!GeometryOps.TryIntersectLines(this, l, m.OriginalPoint, m.OldAdjacentPoint, m.NewPoint, m.NewAdjacentPoint, ref x, CalcOptions.VG_MEASURE_CALC_NONE))
            {
                return false;
            }
            m.SetPoint(x);
            break;
        }
        // Side: the projection is computed from the original point, the old adjacent point and the
        // new point with VG_MEASURE_CALC_FORBID_SIDE. It returns the projected position and
        // ProjectionDistance2.
        case AdjustmentKind.Point_side:
        {
            GPoint y = m.Point();

            m.ErrorDistance = default(GDistance);
            if (!GeometryOps.ProjectPointOnLine(this, m.OriginalPoint, m.OldAdjacentPoint, m.NewPoint, out y, out m.ProjectionDistance2, CalcOptions.VG_MEASURE_CALC_FORBID_SIDE))
            {
                return false;
            }

            m.SetPoint(y);
            break;
        }
        // Any other kind value is logged and rejected.
        default:
        {
            Logger.Log("UP_SIDE.CalculateRealUpOrSide - wrong type");
            return false;
        }
        }

        // Final comparison: the distance from the adjusted point to the new adjacent point.
        m.CalculatedDistance = GeometryOps.Distance(m.Point(), m.NewAdjacentPoint);
        m.ErrorDistance = default(GDistance);
        // Both distances must be significant. Otherwise the error stays empty and the tolerance
        // keeps the value computed above from the measured distance.
        if (m.CalculatedDistance.IsSignificant() && m.MeasuredDistance.IsSignificant())
        {
            // Error is measured minus calculated: 25.00 measured and 24.97 calculated give +0.03.
            m.ErrorDistance = m.MeasuredDistance - m.CalculatedDistance;
            // Tolerance is taken from the larger of the two distances, here max(24.97, 25.00) =
            // 25.00.
            GDistance tol = (GDistance)Math.Max((double)m.CalculatedDistance, (double)m.MeasuredDistance);   // issue_36  max(+p, -p)
            m.ToleranceDistance = ValidationRules.ComputeDistanceToleranceOrDefault(tol, m.Precision);
        }
        return true;
    }

    /// <summary>
    /// Starts one report section with a title, header rows and column kinds, then writes header and
    /// normal records. Up uses AdjustmentField and every other kind uses ProjectionField, so the
    /// caller's later SetValue keys must match the kind passed here.
    /// </summary>
    public void RegisterResultColumns(AdjustmentKind l)
    {
        if (l == AdjustmentKind.Point_up)
        {
            GetReference().WriteWithFlags(Messages.Message095(), ActionMode.Title);
            GetReference().TryWriteRow((ColumnDescriptor)Messages.Message096(), null);
            GetReference().HasField(Messages.Message097(), null);
            GetReference().HasField(Messages.Message098(), null);
            GetReference().SetFieldKind(AdjustmentField.PntIdOld, ColumnKind.PntId, null);
            GetReference().SetFieldKind(AdjustmentField.PntIdOldAdjacent, ColumnKind.PntId, null);
            GetReference().SetFieldKind(AdjustmentField.PntIdNew, ColumnKind.PntId, null);
            GetReference().SetFieldKind(AdjustmentField.PntIdNewAdjacent, ColumnKind.PntId, null);
            GetReference().SetFieldKind(AdjustmentField.DistMeasured, ColumnKind.Distance, null);
            GetReference().SetFieldKind(AdjustmentField.DistCalculated, ColumnKind.Distance, null);
            GetReference().SetFieldKind(AdjustmentField.DistError, ColumnKind.Distance, null);
            GetReference().SetFieldKind(AdjustmentField.DistTol, ColumnKind.Distance, null);
            GetReference().WriteRecords(ActionMode.Header);
            GetReference().WriteRecords(ActionMode.Normal);
            return;
        }

        GetReference().WriteWithFlags(Messages.Message099(), ActionMode.Title);
        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message100(), null);
        GetReference().HasField(Messages.Message101(), null);
        GetReference().HasField(Messages.Message102(), null);
        GetReference().SetFieldKind(ProjectionField.PntIdOld, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ProjectionField.PntIdOldAdjacent, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ProjectionField.PntIdNew, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ProjectionField.PntIdNewAdjacent, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ProjectionField.ProjectionDistance, ColumnKind.Distance, null);
        GetReference().SetFieldKind(ProjectionField.DistMeasured, ColumnKind.Distance, null);
        GetReference().SetFieldKind(ProjectionField.DistCalculated, ColumnKind.Distance, null);
        GetReference().SetFieldKind(ProjectionField.DistError, ColumnKind.Distance, null);
        GetReference().SetFieldKind(ProjectionField.DistTol, ColumnKind.Distance, null);
        GetReference().WriteRecords(ActionMode.Header);
        GetReference().WriteRecords(ActionMode.Normal);
    }

    public bool AdjustAll(KeyBinding2 l, CalcOptions m)
    {
        SetReference(new PointRecorder(this));

        // Two passes over the rows, up first and side second, so each kind forms one continuous
        // section regardless of row order.
        foreach (var kind in new AdjustmentKind[] { AdjustmentKind.Point_up, AdjustmentKind.Point_side })
        {
            // The section header is written on the first matching row only, so a kind with no
            // visible rows produces no section, trailer or blank line.
            bool headerWritten = false;
            foreach (var j in Rows.GetEntries().Where(y => y.AllVisible))
            {
                var row = j as AdjustmentRow;
                if (row.Kind != kind)
                {
                    continue;
                }

                if (!headerWritten)
                {
                    RegisterResultColumns(kind);
                    headerWritten = true;
                }

                // A row whose adjustment fails produces no record but still starts the section,
                // and its fields may be partly updated.
                if (AdjustRow(l, row))
                {
                    // The key set used here must match the one registered for this kind in
                    // RegisterResultColumns; only the side set has a projection distance.
                    if (row.Kind == AdjustmentKind.Point_up)
                    {
                        GetReference().SetValue(AdjustmentField.PntIdOld, row.OriginalPoint.PntId());
                        GetReference().SetValue(AdjustmentField.PntIdOldAdjacent, row.OldAdjacentPoint.PntId());
                        GetReference().SetValue(AdjustmentField.PntIdNew, row.NewPoint.PntId());
                        GetReference().SetValue(AdjustmentField.PntIdNewAdjacent, row.NewAdjacentPoint.PntId());
                        GetReference().SetValue(AdjustmentField.DistMeasured, row.MeasuredDistance);
                        GetReference().SetValue(AdjustmentField.DistCalculated, row.CalculatedDistance);
                        GetReference().SetValue(AdjustmentField.DistError, row.ErrorDistance);
                        GetReference().SetValue(AdjustmentField.DistTol, row.ToleranceDistance);
                    }
                    else
                    {
                        GetReference().SetValue(ProjectionField.PntIdOld, row.OriginalPoint.PntId());
                        GetReference().SetValue(ProjectionField.PntIdOldAdjacent, row.OldAdjacentPoint.PntId());
                        GetReference().SetValue(ProjectionField.PntIdNew, row.NewPoint.PntId());
                        GetReference().SetValue(ProjectionField.PntIdNewAdjacent, row.NewAdjacentPoint.PntId());
                        GetReference().SetValue(ProjectionField.ProjectionDistance, row.ProjectionDistance2);
                        GetReference().SetValue(ProjectionField.DistMeasured, row.MeasuredDistance);
                        GetReference().SetValue(ProjectionField.DistCalculated, row.CalculatedDistance);
                        GetReference().SetValue(ProjectionField.DistError, row.ErrorDistance);
                        GetReference().SetValue(ProjectionField.DistTol, row.ToleranceDistance);
                    }
                    // One record per adjusted row.
                    GetReference().FlushRecords(null);
                }
            }

            if (headerWritten)
            {
                GetReference().WriteTrailer(ActionMode.Normal);
                GetReference().WriteBlankLines(1);
            }
        }

        // Always true; rows that fail are only left out of the report.
        return true;
    }

    /// <summary>
    /// Draws one row after AdjustRow, since it uses the adjusted point from Point(). It clears the
    /// viewer document first so that only this row shows.
    /// </summary>
    public void DrawRow(AdjustmentRow l)
    {
        ViewerCommands.ResetDocument(null);
        ViewerCommands.BeginSelection();
        // Side shows one highlighted segment from the new point to its projection; up shows two,
        // from the original point and from the new point to the intersection.
        if (l.Kind == AdjustmentKind.Point_side)
        {
            ViewerCommands.AddLine(l.NewPoint, l.Point(), ViewerCommands.LabelAlignment.Highlight, ViewerCommands.LabelPlacement.Center);
        }
        else if (l.Kind == AdjustmentKind.Point_up)
        {
            ViewerCommands.AddLine(l.OriginalPoint, l.Point(), ViewerCommands.LabelAlignment.Highlight, ViewerCommands.LabelPlacement.Center);
            ViewerCommands.AddLine(l.NewPoint, l.Point(), ViewerCommands.LabelAlignment.Highlight, ViewerCommands.LabelPlacement.Center);
        }
        // Context in background style: the four input points and the old and new lines, followed
        // by the adjusted point in highlight style.
        ViewerCommands.AddPoint(l.OriginalPoint, ViewerCommands.LabelAlignment.Background, ViewerCommands.LabelPlacement.None);
        ViewerCommands.AddPoint(l.OldAdjacentPoint, ViewerCommands.LabelAlignment.Background, ViewerCommands.LabelPlacement.None);
        ViewerCommands.AddPoint(l.NewPoint, ViewerCommands.LabelAlignment.Background, ViewerCommands.LabelPlacement.None);
        ViewerCommands.AddPoint(l.NewAdjacentPoint, ViewerCommands.LabelAlignment.Background, ViewerCommands.LabelPlacement.None);
        ViewerCommands.AddLine(l.OriginalPoint, l.OldAdjacentPoint, ViewerCommands.LabelAlignment.Background, ViewerCommands.LabelPlacement.None);
        ViewerCommands.AddLine(l.NewPoint, l.NewAdjacentPoint, ViewerCommands.LabelAlignment.Background, ViewerCommands.LabelPlacement.None);
        ViewerCommands.AddPoint(l.Point(), ViewerCommands.LabelAlignment.Highlight, ViewerCommands.LabelPlacement.None);
        ViewerCommands.EndSelection();
    }

    /// <summary>
    /// Direction in which a point is moved: sideways or along the line.
    /// </summary>
    public enum AdjustmentKind
    {
        /// <summary>
        /// Point_side is the first member and so the default value of AdjustmentRow.Kind.
        /// </summary>
        Point_side,
        Point_up,
    }
}
