/*
 * Computes a point's coordinates from a station, an orientation angle and a polar measurement,
 * either once or averaged over several orientations, and records the result in a PointRecorder
 * preview table. ProcessCore chooses the path from the input flags, calls ComputePoint for each
 * orientation, stores the answer in Output and sets a phase result; a final validation can still
 * reject the point. Output's ready flag links the calculation to DrawResult, which draws only a
 * ready point. Observation columns are registered once through EnsureColumns, guarded by the
 * initialized flag.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Zalsatra.Core;
using Zalsatra.Core.BaseTypes;

// ReSharper disable InconsistentNaming

/// <summary>Calculation</summary>
internal sealed class PointCalculationCommand : DrawingElement
{
    public MeasurementInput Input = new MeasurementInput();
    public CalculatedPointState Output = new CalculatedPointState();

    /// <summary>
    /// Set by InitializeColumns so the observation columns are written to the recorder only once;
    /// SetInitialized(false) makes the next EnsureColumns register them again.
    /// </summary>
    private bool initialized;
    private readonly int index = 1;
    private readonly string text = Messages.Message158();

    public PointCalculationCommand()
    {
    }

    // properties
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetIndex()
    {
        return index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetText()
    {
        return text;
    }

    public bool IsInitialized()
    {
        return initialized;
    }

    public void SetInitialized(bool l)
    {
        initialized = l;
    }

    /// <summary>
    /// Polar point computation. It returns null when the start angle is invalid, when the
    /// measurement lacks a horizontal angle or distance, when it is excluded, or when the
    /// measurement check fails. X and Y are the station plus the horizontal distance along angle t
    /// + Hz.
    /// </summary>
    public static GPoint ComputePoint(IDocumentHost l, GPoint m, GHeight r, GAngle t, GMeasData x, CalcOptions y)
    {
        if (!t.IsValid())
        {
            Logger.Log("MEAS_CALC.CalcPointMeas - wrong start angle");
            return null;
        }

        GMeasData z = x.GetTypedItem();
        GPoint point = new GPoint(GDataObject.CreationOptions.None);
        // Fills the new point from the measurement before X, Y and possibly Z are overwritten
        // below.
        AppHost.GetMeasurementConverter().ApplyMeasurementToPoint(point, z);
        if (z.HasHzAngle() && z.HasHorizontalDistance())
        {
            if (z.IsExcluded())
            {
                // An excluded measurement is reported against its point id as well as ending the
                // computation.
                ItemUpdater.ReportError(ErrorIds.InvalidMeasurement(), z.PntId());
                return null;
            }

            AppHost.GetMeasurementConverter().NormalizeFace2Angles(z);
            // For example, a station at A 100, B 200 with t + Hz = 0 and distance 50 gives X 150
            // and Y 200.
            point.SetXValue((double)m.GetCoordinateA() + Math.Cos((double)(t + z.GetHzAngle())) * (double)z.GetHorizontalDistance());
            point.SetYValue((double)m.GetCoordinateB() + Math.Sin((double)(t + z.GetHzAngle())) * (double)z.GetHorizontalDistance());
            // Height is set only when this flag check passes, the station has a Z, the measurement
            // carries height data and the instrument height is ready; otherwise Z is not set here.
            if (DrawingElement.IsDebugEnabled(y) && m.HasCoordinateC() && z.HasHeightData() && r.IsReady())
            {
                // compute height
                GHeight heightDiff = AppHost.GetMeasurementConverter().GetHeightOrReport(l, z, y);
                if (heightDiff.IsReady())
                {
                    // Z = station Z + instrument height + height difference, so 100 + 1.5 + 2.0
                    // gives 103.5.
                    point.SetZValue((double)((GHeight)((double)m.GetCoordinateC() + (double)r) + heightDiff));
                }
            }

            // The check runs with VG_MEASURE_CALC_FORBID_SIDE added to the caller's flags, and a
            // failed check discards the point.
            if (!CalcTaskChecks.CheckPassed(CalcTaskChecks.CheckMeasurement(l, m, r, t, z, point, y | CalcOptions.VG_MEASURE_CALC_FORBID_SIDE)))
            {
                return null;
            }

            return point;
        }

        return null;
    }

    /// <summary>
    /// Uses the adjustment's station, instrument height and orientation, then sets the adjustment's
    /// combined precision on any point returned; null passes through.
    /// </summary>
    public static GPoint ComputePoint(IDocumentHost l, StationAdjustment m, GMeasData r, CalcOptions t)
    {
        GPoint point = ComputePoint(l, m.GetStation(), m.GetInstrumentHeight(), m.GetOrientation(), r, t);
        if (point != null)
        {
            point.SetPrecision(m.GetCombinedPrecision());
        }

        return point;
    }

    protected override bool ProcessCore(KeyBinding2 l)
    {
        // Cleared first so that every early return leaves no result marked ready.
        Output.SetReady(false);

        // Only zero-angle input or a computed observation is processed. Anything else is reported
        // as out of range and returns false, since Output stays not ready.
        if (Input.UsesZeroAngle() || Input.Observation.GetIsComputed())
        {
            // meas or rel
            if (Input.IsAveraged())
            {
                // mean
                var tused = new List<GPoint>();

                // vc counts visible observations. Any failed point returns early, so vc ends equal
                // to the number of collected points and serves as the divisor for X and Y.
                int vc = 0;
                foreach (var observation in Input.Observation.Observations.Where(on => on.AllVisible))
                {
                    vc++;

                    // Each visible observation supplies its own orientation through GetAngleError,
                    // applied to the same station and measurement.
                    GPoint computed = ComputePoint(this, Input.Observation.GetStation(), Input.Observation.GetInstrumentHeight(), observation.GetAngleError(), Input.Measurement, GetFlags2());
                    if (computed == null)
                    {
                        SetPhase(DrawingElement.CalcResult.__Get_Answer_Error);
                        return false;
                    }
                    tused.Add(computed);
                }

                // OK is set before the empty check, which overrides it with Zero when no
                // observation was visible.
                SetPhase(DrawingElement.CalcResult.__Get_Answer_OK);
                if (tused.Count < 1)
                {
                    SetPhase(DrawingElement.CalcResult.__Get_Answer_Zero);
                    return false;
                }

                // add all points
                GPoint mean = new GPoint(GDataObject.CreationOptions.None);
                // The mean starts as a point filled from the measurement, with X and Y zeroed so
                // they can hold sums.
                AppHost.GetMeasurementConverter().ApplyMeasurementToPoint(mean, Input.Measurement);
                mean.SetXValue(0d);
                mean.SetYValue(0d);

                int hc = 0;
                foreach (var point in tused)
                {
                    mean.SetXValue((double)mean.GetCoordinateA() + (double)point.GetCoordinateA());
                    mean.SetYValue((double)mean.GetCoordinateB() + (double)point.GetCoordinateB());

                    // Z is summed only over points that have one, and hc counts them, so Z may be
                    // divided by a different count than X and Y.
                    if (point.HasCoordinateC())
                    {
                        if (!mean.HasCoordinateC())
                        {
                            mean.SetZValue(0d);
                        }

                        mean.SetZValue((double)mean.GetCoordinateC() + (double)point.GetCoordinateC());
                        hc++;
                    }
                }

                // For example, X values 10 and 12 sum to 22 over vc 2, giving 11; if only one
                // point had Z 5, the mean Z is 5 / 1.
                mean.SetXValue((double)mean.GetCoordinateA() / vc);
                mean.SetYValue((double)mean.GetCoordinateB() / vc);
                if (hc > 0)
                {
                    mean.SetZValue((double)mean.GetCoordinateC() / hc);
                }

                // Precision comes from the observation, not from the individual points.
                mean.SetPrecision(Input.Observation.GetCombinedPrecision());

                Output.ComputedPoint = mean;
                Output.SetReady(true);

                // preview - collect data
                if (GetReference() == null)
                {
                    // An existing recorder is reused, so this table is appended after earlier
                    // output.
                    SetReference(new PointRecorder(this));
                }

                GetReference().WriteBlankLines(1);
                GetReference().TryWriteRow((ColumnDescriptor)Messages.Message160(), null);
                GetReference().SetFieldKind(CoordinateColumn.PntId, ColumnKind.PntId, null);
                GetReference().SetFieldKind(CoordinateColumn.X, ColumnKind.Coord_X, null);
                GetReference().SetFieldKind(CoordinateColumn.Y, ColumnKind.Coord_Y, null);
                GetReference().SetFieldKind(CoordinateColumn.Z, ColumnKind.Coord_Z, null);
                // Dx and Dy reuse the coordinate column kinds, Dz uses a height-difference kind
                // and Dp a distance kind.
                GetReference().SetFieldKind(CoordinateColumn.Dx, ColumnKind.Coord_X, null);
                GetReference().SetFieldKind(CoordinateColumn.Dy, ColumnKind.Coord_Y, null);
                GetReference().SetFieldKind(CoordinateColumn.Dz, ColumnKind.CoordDiff_Z, null);
                GetReference().SetFieldKind(CoordinateColumn.Dp, ColumnKind.Distance, null);

                GetReference().WriteRecords(ActionMode.Normal);
                foreach (var point in tused)
                {
                    // observations
                    GetReference().AddMeasurement(point, SurveyTable.UpdateMode.None);

                    // Differences are the mean minus the individual point, so a point at X 10 with
                    // a mean of 11 shows Dx +1.
                    GetReference().SetValue(CoordinateColumn.Dx,
                        new GCoordinate(GCoordinate.CoordinateType.TypeX, (double)mean.GetCoordinateA() - (double)point.GetCoordinateA()));
                    GetReference().SetValue(CoordinateColumn.Dy,
                        new GCoordinate(GCoordinate.CoordinateType.TypeY, (double)mean.GetCoordinateB() - (double)point.GetCoordinateB()));

                    // Dz and Dp are written only when available; otherwise those fields stay unset
                    // for that record.
                    if (mean.HasCoordinateC() && point.HasCoordinateC())
                    {
                        GetReference().SetValue(CoordinateColumn.Dz,
                            new GCoordinate(GCoordinate.CoordinateType.TypeZ, (double)mean.GetCoordinateC() - (double)point.GetCoordinateC()));
                    }

                    GDistance distance = GeometryOps.Distance(mean, point);

                    if (distance.IsReady())
                    {
                        GetReference().SetValue(CoordinateColumn.Dp, distance);
                    }

                    GetReference().FlushRecords(null);
                }

                GetReference().WriteTrailer(ActionMode.Normal);

                // mean
                GetReference().AddMeasurement(mean, SurveyTable.UpdateMode.None);
                // The mean is written after the trailer as its own record.
                GetReference().FlushRecords(null);
            }
            else
            {
                // abs
                if (Input.UsesZeroAngle())
                {
                    // Zero-angle mode ignores the observation's orientation and uses 0 as the
                    // start angle.
                    Output.ComputedPoint = ComputePoint(this, Input.Observation.GetStation(), Input.Observation.GetInstrumentHeight(), (GAngle)0d, Input.Measurement, GetFlags2());
                }
                else
                {
                    Output.ComputedPoint = ComputePoint(this, Input.Observation.GetStation(), Input.Observation.GetInstrumentHeight(), Input.Observation.GetOrientation(), Input.Measurement, GetFlags2());
                }

                // answer
                if (Output.ComputedPoint == null)
                {
                    // error
                    SetPhase(DrawingElement.CalcResult.__Get_Answer_Error);
                    return false;
                }

                Output.SetReady(true);
                Output.ComputedPoint.SetPrecision(Input.Observation.GetCombinedPrecision());

                // preview
                if (GetReference() == null)
                {
                    SetReference(new PointRecorder(this));
                }

                // Single-point mode writes into the observation columns, which are registered once
                // per initialized state; the averaged path uses its own coordinate columns
                // instead.
                EnsureColumns();

                // observations
                GetReference().AddMeasurement(Output.ComputedPoint, SurveyTable.UpdateMode.None);
                // The record holds both the computed point and the source measurement.
                GetReference().AddMeasurement(Input.Measurement);

                GetReference().FlushRecords(null);
            }
        }
        else
        {
            // error
            SetPhase(DrawingElement.CalcResult.__Get_Answer_OutOfRange);
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString029(), null, null, MessageOptions.None);
        }

        // post processing
        if (Output.IsReady())
        {
            // A computed point can still be rejected here, which turns ready off and sets the
            // NoBackground phase; a pass sets the phase to OK.
            if (!ValidationRules.ValidateMeasurement(Input.Observation, Output.ComputedPoint, Input.Measurement, CalcOptions.VG_MEASURE_CALC_NONE))
            {
                Output.SetReady(false);
                SetPhase(DrawingElement.CalcResult.__Get_Answer_NoBackground);
            }
            else
            {
                Output.SetReady(true);
                SetPhase(DrawingElement.CalcResult.__Get_Answer_OK);
            }
        }

        // True only when a point was computed and passed validation.
        return Output.IsReady();
    }

    public void InitializeColumns()
    {
        if (GetReference() == null)
        {
            SetReference(new PointRecorder(this));
        }
        // Flushes any pending line before the observation header row and column kinds.
        GetReference().FlushLastLine();

        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message165(), null);
        GetReference().SetFieldKind(ObservationColumn.PntId, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ObservationColumn.HzAngle, ColumnKind.HzAngle, null);
        GetReference().SetFieldKind(ObservationColumn.ZAngle, ColumnKind.ZAngle, null);
        GetReference().SetFieldKind(ObservationColumn.HeightDiff, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(ObservationColumn.Signal, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(ObservationColumn.Distance, ColumnKind.Distance, null);
        GetReference().SetFieldKind(ObservationColumn.X, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(ObservationColumn.Y, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(ObservationColumn.Z, ColumnKind.Coord_Z, null);
        GetReference().SetFieldKind(ObservationColumn.Code, ColumnKind.Code, null);

        GetReference().WriteRecords(ActionMode.Normal);

        SetInitialized(true);
    }

    public void EnsureColumns()
    {
        if (!IsInitialized())
        {
            InitializeColumns();
        }
    }

    /// <summary>
    /// Highlights the station adjustment's geometry as the input selection.
    /// </summary>
    public void HighlightInput()
    {
        ViewerCommands.AddSelectionGeometry(Input.Observation);
    }

    public void DrawResult()
    {
        // Draws nothing until a point is ready; then it draws the point and a line from the
        // station to it.
        if (Output.IsReady())
        {
            ViewerCommands.BeginSelection();
            ViewerCommands.AddPoint(Output.ComputedPoint, ViewerCommands.LabelAlignment.Highlight, ViewerCommands.LabelPlacement.None);
            ViewerCommands.AddLine(Input.Observation.GetStation(), Output.ComputedPoint, ViewerCommands.LabelAlignment.Highlight, ViewerCommands.LabelPlacement.Center);
            ViewerCommands.EndSelection();
        }
    }

    public void ApplySelection(PointRecorder2 l)
    {
        // Applies the recorder's transformation to the observation data only; the computed point
        // is not touched here.
        Input.Observation.TransformPoints(l, null);
    }

    public sealed class MeasurementInput
    {
        public StationAdjustment Observation = new StationAdjustment();
        public GMeasData Measurement = new GMeasData();
        /// <summary>
        /// usesZeroAngle makes ProcessCore use 0 instead of the orientation, and averaged selects
        /// the mean over all visible observations.
        /// </summary>
        private bool usesZeroAngle;
        private bool averaged;

        public bool UsesZeroAngle()
        {
            return usesZeroAngle;
        }

        public void SetUsesZeroAngle(bool l)
        {
            usesZeroAngle = l;
        }

        public bool IsAveraged()
        {
            return averaged;
        }

        public void SetAveraged(bool l)
        {
            averaged = l;
        }
    }

    public sealed class CalculatedPointState
    {
        /// <summary>
        /// Replaced by ProcessCore on each computation and may be null after a failed single
        /// computation, so read it only when IsReady is true.
        /// </summary>
        public GPoint ComputedPoint = new GPoint(GDataObject.CreationOptions.None);   // answer
        private bool ready;

        public bool IsReady()
        {
            return ready;
        }

        public void SetReady(bool l)
        {
            ready = l;
        }
    }

    /// <summary>
    /// Keys for the averaged-point table registered in ProcessCore.
    /// </summary>
    private enum CoordinateColumn
    {
        PntId,
        X,
        Y,
        Z,
        Dx,
        Dy,
        Dz,
        Dp,
    }

    /// <summary>
    /// Keys for the observation table registered in InitializeColumns.
    /// </summary>
    private enum ObservationColumn
    {
        PntId,
        HzAngle,
        ZAngle,
        HeightDiff,
        Signal,
        Distance,
        X,
        Y,
        Z,
        Code,
    }
}

/// <summary>
/// Holds two numeric items built from doubles; IsValid requires both of them to be ready.
/// </summary>
public class NumericPair
{
    private GNumericItem first;
    private GNumericItem second;

    public NumericPair(double l, double m)
    {
        SetFirst((GNumericItem)l);
        SetSecond((GNumericItem)m);
    }

    public GNumericItem GetFirst()
    {
        return first;
    }

    public void SetFirst(GNumericItem l)
    {
        first = l;
    }

    public GNumericItem GetSecond()
    {
        return second;
    }

    public void SetSecond(GNumericItem l)
    {
        second = l;
    }

    // properties
    public virtual bool IsValid()
    {
        // The second item is checked only when the first is ready.
        if (GetFirst().IsReady())
        {
            return GetSecond().IsReady();
        }

        return false;
    }
}
