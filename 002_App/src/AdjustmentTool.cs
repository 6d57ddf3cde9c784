/*
 * Computes a free station's position from its observations to known points, then reruns the
 * station's own computation with that position. ProcessCore takes the mode from the context, or
 * from the user settings when it is None. It then either builds and runs a least-squares network
 * (BuildSolver, RunLeastSquares) or runs the transformation path in RunTransformation. That path
 * solves with distances (one distance by a triangle, several by a fitted transform) or, without
 * distances, by a three-point resection refined iteratively by directions. Missing distances may
 * be estimated first and are cleared again afterwards. On the transformation paths the station
 * height comes from ApplyHeightCorrections as a weighted mean over the targets, and ProcessCore
 * stores point, transform and outcome in the result field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalsatra.Core.BaseTypes;
using App.Views;

/// <summary>
/// Вычисление свободной станции: трансформация, засечка по направлениям или уравнивание
/// </summary>
public partial class AdjustmentTool : DrawingElement
{
    /// <summary>
    /// Constant returned unchanged by GetIndex.
    /// </summary>
    private readonly int index = 8;
    /// <summary>
    /// Message text, read once at construction; ProcessCore shows it through SetMessage when the
    /// element is selectable.
    /// </summary>
    private readonly string text = Messages.Message083();
    /// <summary>
    /// Holds the adjustment mode and the StationAdjustment that every solving step reads and
    /// updates; SetContext replaces the whole object.
    /// </summary>
    private AdjustmentContext context = new AdjustmentContext();
    /// <summary>
    /// Receives the solved point, the fitted transform and the outcome from ProcessCore; each run
    /// starts by putting a fresh transform into it.
    /// </summary>
    private AdjustmentResult result = new AdjustmentResult();

    public AdjustmentTool()
    {
    }

    public override int GetIndex()
    {
        return index;
    }

    public override string GetText()
    {
        return text;
    }

    public AdjustmentContext GetContext2()
    {
        return context;
    }

    public void SetContext(AdjustmentContext value)
    {
        context = value;
    }

    public AdjustmentResult GetResult()
    {
        return result;
    }

    public void SetResult(AdjustmentResult value)
    {
        result = value;
    }

    /// <summary>
    /// Runs one full free-station computation and returns true only when a position was found and
    /// the station's own Compute then succeeded. The phase is set on every path, so callers can
    /// read why a false result happened.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 binding)
    {
        // Results of an earlier run are cleared before anything else, so the steps below start
        // from the current observations only.
        GetContext2().GetAdjustment().ClearResults();
        if (IsSelectable())
        {
            SetMessage(GetText());
        }
        // Seeds the result point with the current station point, or with an empty point if there
        // is none, so GetPoint returns an object while the run is in progress; failure paths
        // replace it with null.
        if (GetContext2().GetAdjustment().GetStation() != null)
        {
            GetResult().SetPoint(GetContext2().GetAdjustment().GetStation().GetTypedItem());
        }
        else
        {
            GetResult().SetPoint(new GPoint(GDataObject.CreationOptions.None));
        }
        GetContext2().GetAdjustment().SetParent(this);
        GetResult().SetTransform(new CalibrationTransform());
        bool success = false;
        // Mode None means "use the user's default"; the chosen mode is written back into the
        // context, so later runs of the same tool keep it even if the setting changes.
        if (GetContext2().GetMode() == AdjustmentMode.None)
        {
            GetContext2().SetMode(AppHost.GetUserSettings().GetFreeStationSettings().CalcFreeStationAdjustmentType);
        }
        if (GetContext2().GetMode() == AdjustmentMode.LSAdjustment)
        {
            GPoint point;
            // In least-squares mode the solved point replaces the seeded one only on success; on
            // failure the seed stays until the common failure branch below sets it to null.
            success = RunLeastSquares(binding, GetContext2().GetAdjustment(), out point, GetFlags2());
            if (success)
            {
                GetResult().SetPoint(point);
            }
        }
        else
        {
            // Only the two transformation modes may reach this branch. Any other value, including
            // None if the user setting itself holds None, is logged with the mode's name and ends
            // the run as Failed with a null point.
            if (GetContext2().GetMode() != AdjustmentMode.Xform_Identity && GetContext2().GetMode() != AdjustmentMode.Xform_Similarity)
            {
                Logger.Log(CacheDecoder.LookupString(1405700492), GetContext2().GetMode().ToString(CacheDecoder.LookupString(1405707067)), null, null, Logger.LogOptions.None);
                SetPhase(DrawingElement.CalcResult.Failed);
                GetResult().SetPoint(null);
                return false;
            }
            // The transform stays marked invalid while the transformation runs; only the common
            // success branch below marks it valid again.
            GetResult().GetTransform().SetValidity(false);
            GPoint point;
            CalibrationTransform transform;
            AdjustmentOutcome outcome;
            success = RunTransformation(GetContext2().GetAdjustment(), out point, out transform, out outcome, GetFlags2());
            if (success)
            {
                GetResult().SetPoint(point);
                GetResult().SetTransform(transform);
                GetResult().SetOutcome(outcome);
            }
        }
        // After either path succeeds, the station takes the solved point and the adjustment is
        // recomputed with it. The return value is the result of that Compute, not of the solving
        // path. Selection geometry is added whether Compute succeeds or not.
        if (success)
        {
            GetResult().GetTransform().SetValidity(true);
            GetContext2().GetAdjustment().SetStation(GetResult().GetPoint().GetTypedItem());
            GetContext2().GetAdjustment().SetParent(this);
            success = GetContext2().GetAdjustment().Compute();
            if (success)
            {
                SetPhase(DrawingElement.CalcResult.Ok);
            }
            else
            {
                SetPhase(GetContext2().GetAdjustment().GetPhase());
            }
            ViewerCommands.AddSelectionGeometry(GetContext2().GetAdjustment());
            return success;
        }
        // Reached only when the chosen path failed; the result point is set to null so no stale
        // position is shown.
        SetPhase(DrawingElement.CalcResult.Failed);
        GetResult().SetPoint(null);
        return false;
    }

    /// <summary>
    /// Превышение и вес для наблюдения по высоте
    /// </summary>
    private bool TryGetHeightDifference(StationAdjustment station, MeasureErrorState observation, out double heightDifference, out double weight)
    {
        // Outputs are zeroed first, so every false return leaves heightDifference and weight at 0.
        heightDifference = weight = 0d;
        bool found = false;
        // Targets already marked GraphVisible = false are skipped. This method also clears that
        // flag itself below, so a target rejected once is skipped by every later call and by the
        // height observations in BuildSolver.
        if (!observation.GraphVisible)
        {
            return false;
        }
        // Only targets that carry a C coordinate can give a height difference; all others return
        // false without changing any flag.
        if (observation.Point().HasCoordinateC())
        {
            GDistance distance = default(GDistance);
            // Prefers the distance computed from coordinates when the station is fixed and falls
            // back to the measured distance. A target without either, or with a distance near
            // zero, is removed from height use by clearing GraphVisible.
            if (station.GetStation().IsFixed())
            {
                distance = GeometryOps.Distance(station.GetStation(), observation.Point());
            }
            if (!distance.IsReady() && observation.GetMeasData().HasDistance())
            {
                distance = observation.GetMeasData().GetDistance();
            }
            if (!distance.IsReady() || MathUtil.IsNearZero((double)distance, 1e-08))
            {
                observation.GraphVisible = false;
                return false;
            }
            // The measured distance is set aside and the chosen distance is put into the
            // measurement, so the height conversion uses it. Both exits below put the original
            // distance back.
            GDistance measured = observation.GetMeasData().GetDistance();
            observation.GetMeasData().SetDistance(distance);
            GHeight height = AppHost.GetMeasurementConverter().GetHeightOrReport(station, observation.GetMeasData(), CalcOptions.None);
            if (height.IsReady())
            {
                FormulaEvaluator evaluator = new FormulaEvaluator();
                double value;
                // The weight comes from the user's HeightWeight formula evaluated at the distance.
                // If evaluation fails, an error is reported for this target and it contributes
                // nothing.
                if (!evaluator.EvaluateTime((ColumnDescriptor)AppHost.GetUserSettings().GetFreeStationSettings().HeightWeight, (double)distance, out value))
                {
                    ItemUpdater.ReportError(ErrorIds.WeightComputationFailed(), observation.GetMeasData().PntId());
                    observation.GetMeasData().SetDistance(measured);
                    return false;
                }
                found = true;
                weight = value;
                heightDifference = (double)height;
            }
            observation.GetMeasData().SetDistance(measured);
        }
        return found;
    }

    /// <summary>
    /// Sets the station's C value to the weighted mean of the heights implied by each usable
    /// target, then checks each target's deviation against the height tolerance. Returns false,
    /// leaving the height unset, when the instrument height is missing, no target is usable or the
    /// weights sum to zero.
    /// </summary>
    protected bool ApplyHeightCorrections(StationAdjustment station, CalcOptions options)
    {
        // The coordinate flag is reset before any check, so even an early false return leaves the
        // station without its previous C flag.
        station.GetStation().ResetCoordinateFlag();
        if (!station.GetInstrumentHeight().IsReady())
        {
            return false;
        }
        ToleranceConstraint tolerance;
        double weightSum = 0d;
        double weight;
        double weightedSum = 0d;
        int count = 0;
        double heightDifference;
        foreach (MeasureErrorState observation in station.Observations)
        {
            if (TryGetHeightDifference(station, observation, out heightDifference, out weight))
            {
                weightSum += weight;
                // Each target implies station height = target Z − height difference − instrument
                // height. Example: Z 105.00, dh 3.20, ih 1.60 gives 100.20 with weight 1; Z
                // 104.00, dh 2.30 gives 100.10 with weight 3; the mean is (100.20 + 300.30) / 4 =
                // 100.125.
                weightedSum += (double)((GHeight)(observation.Point().GetZValue() - heightDifference) - station.GetInstrumentHeight()) * weight;
                count++;
            }
        }
        if (count <= 0)
        {
            return false;
        }
        // A zero or negative weight sum would make the division meaningless, so it counts as
        // failure even when some targets were usable.
        if (weightSum > 0d)
        {
            station.GetStation().SetZValue(weightedSum / weightSum);
        }
        else
        {
            return false;
        }
        // The report table header and its column formats are written only when NoReport is clear;
        // the rows follow in the second loop and the trailer comes after it.
        if ((options & CalcOptions.NoReport) == 0)
        {
            GetReference().WriteRaw(LocalizedStrings4.LocalizedText097(), ActionMode.None);
            GetReference().TryWriteRow((ColumnDescriptor)LocalizedStrings4.LocalizedText096(), null);
            GetReference().SetFieldKind(ReportColumn.PntId, ColumnKind.PntId, null);
            GetReference().SetFieldKind(ReportColumn.ZenithAngle, ColumnKind.ZAngle, null);
            GetReference().SetFieldKind(ReportColumn.DhMeas, ColumnKind.HeightDifference, null);
            GetReference().SetFieldKind(ReportColumn.Weight, ColumnKind.Float, null);
            GetReference().SetFieldIndex(ReportColumn.Weight, 4);
            GetReference().SetFieldKind(ReportColumn.Z, ColumnKind.HeightDifference, null);
            GetReference().SetFieldKind(ReportColumn.DhCorr, ColumnKind.HeightDifference, null);
            GetReference().WriteRecords(ActionMode.Table);
        }
        double stationHeight;
        // The second pass runs TryGetHeightDifference again for each target, now against the
        // height just set. It stores each target's deviation and writes one report row per target.
        foreach (MeasureErrorState observation in station.Observations)
        {
            if (TryGetHeightDifference(station, observation, out heightDifference, out weight))
            {
                stationHeight = (double)((GHeight)((double)observation.Point().GetCoordinateC() - heightDifference) - station.GetInstrumentHeight());
                // The stored error is the mean station height minus this target's own estimate;
                // with the numbers above it is 100.125 − 100.20 = −0.075 for the first target.
                observation.SetHeightError((GHeight)((double)station.GetStation().GetCoordinateC() - stationHeight));
                // Weights very close to zero are shown as exactly 0 in the report.
                if (MathUtil.IsNearZero(weight, 1e-08))
                {
                    weight = 0d;
                }
                if ((options & CalcOptions.NoReport) == 0)
                {
                    GetReference().SetValue(ReportColumn.PntId, observation.Point().PntId());
                    GetReference().SetValue(ReportColumn.ZenithAngle, observation.GetMeasData().GetZenithAngle());
                    GetReference().SetValue(ReportColumn.DhMeas, heightDifference);
                    GetReference().SetValue(ReportColumn.Weight, weight);
                    GetReference().SetValue(ReportColumn.Z, stationHeight);
                    GetReference().SetValue(ReportColumn.DhCorr, observation.GetHeightError());
                    GetReference().FlushRecords(null);
                }
                // When tolerance checking is enabled and the tolerance applies, a triggered check
                // marks the station as not computed and returns false at once, before the report
                // trailer is written. The new station height is kept.
                if ((options & CalcOptions.NoToleranceCheck) == 0)
                {
                    tolerance = new ToleranceConstraint(ToleranceKind.TOL_OR_HEIGHT);
                    if (tolerance.IsApplicable())
                    {
                        tolerance.SetValue((double)observation.GetHeightError());
                        tolerance.SetMeasData(observation.GetMeasData());
                        tolerance.SetStyle(this);
                        if (tolerance.Run(this))
                        {
                            station.SetIsComputed(false);
                            return false;
                        }
                    }
                }
            }
        }
        if ((options & CalcOptions.NoReport) == 0)
        {
            GetReference().WriteTrailer(ActionMode.Table);
            GetReference().WriteBlankLines(1);
        }
        return true;
    }

    /// <summary>
    /// Обратная засечка по трём направлениям
    /// </summary>
    private bool SolveThreePointResection(GPoint first, GPoint second, GPoint third, GAngle firstDirection, GAngle secondDirection, GAngle thirdDirection, ref GPoint station, CalcOptions options)
    {
        // Finds the station from three known points and the directions observed to them. Returns
        // false, showing a warning unless Silent is set, when an angle between consecutive
        // directions is near 0 or π, or when the two helper points coincide.
        GPntGeometry firstHelper, secondHelper;
        GAngle firstAngle, secondAngle;
        double firstCotangent, secondCotangent, lengthSquared, factor;
        double dxFirst = (double)second.GetCoordinateA() - (double)first.GetCoordinateA();
        double dyFirst = (double)second.GetCoordinateB() - (double)first.GetCoordinateB();
        double dxSecond = (double)third.GetCoordinateA() - (double)second.GetCoordinateA();
        double dySecond = (double)third.GetCoordinateB() - (double)second.GetCoordinateB();
        // Angles are taken between consecutive directions, first to second and second to third,
        // and normalized, so the order of the three points matters.
        firstAngle = (secondDirection - firstDirection).Normalize();
        secondAngle = (thirdDirection - secondDirection).Normalize();
        // At 0 or π the sine is zero and the cotangent below would divide by zero, so these cases
        // are rejected first.
        if (MathUtil.IsNearZero((double)firstAngle, 1e-08) || MathUtil.IsWithinTolerance((double)firstAngle, Math.PI, 1e-08))
        {
            if ((options & CalcOptions.Silent) == 0)
            {
                AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString009(), null, null, MessageOptions.None);
            }
            return false;
        }
        if (MathUtil.IsNearZero((double)secondAngle, 1e-08) || MathUtil.IsWithinTolerance((double)secondAngle, Math.PI, 1e-08))
        {
            if ((options & CalcOptions.Silent) == 0)
            {
                AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString009(), null, null, MessageOptions.None);
            }
            return false;
        }
        firstCotangent = Math.Cos((double)firstAngle) / Math.Sin((double)firstAngle);
        secondCotangent = Math.Cos((double)secondAngle) / Math.Sin((double)secondAngle);
        // Each helper point is the outer known point moved across its baseline by the baseline's
        // components times the cotangent. Example: first (0,0), second (100,0) and a 90° angle
        // give cotangent 0, so the first helper equals the first point.
        firstHelper = new GPntGeometry(GPntGeometry.CreationFlags.None);
        firstHelper.setX((double)first.GetCoordinateA() - dyFirst * firstCotangent);
        firstHelper.setY((double)first.GetCoordinateB() + dxFirst * firstCotangent);
        secondHelper = new GPntGeometry(GPntGeometry.CreationFlags.None);
        secondHelper.setX((double)third.GetCoordinateA() - dySecond * secondCotangent);
        secondHelper.setY((double)third.GetCoordinateB() + dxSecond * secondCotangent);
        // The helper points define a line; if they coincide there is no line and no unique
        // station.
        lengthSquared = MathUtil.Square((double)secondHelper.GetCoordinateB() - (double)firstHelper.GetCoordinateB()) + MathUtil.Square((double)secondHelper.GetCoordinateA() - (double)firstHelper.GetCoordinateA());
        if (MathUtil.IsNearZero(lengthSquared, 1e-08))
        {
            if ((options & CalcOptions.Silent) == 0)
            {
                AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString009(), null, null, MessageOptions.None);
            }
            return false;
        }
        // The station is the foot of the perpendicular from the second point onto the helper line.
        // Example: helpers (0,0) and (100,100) with second point (100,0) give factor 0.5 and
        // station (50,50), which sees both baselines under 90°.
        factor = (((double)firstHelper.GetCoordinateB() - (double)second.GetCoordinateB()) * ((double)secondHelper.GetCoordinateA() - (double)firstHelper.GetCoordinateA()) - ((double)firstHelper.GetCoordinateA() - (double)second.GetCoordinateA()) * ((double)secondHelper.GetCoordinateB() - (double)firstHelper.GetCoordinateB())) / lengthSquared;
        station.SetXValue((double)second.GetCoordinateA() - factor * ((double)secondHelper.GetCoordinateB() - (double)firstHelper.GetCoordinateB()));
        station.SetYValue((double)second.GetCoordinateB() + factor * ((double)secondHelper.GetCoordinateA() - (double)firstHelper.GetCoordinateA()));
        return true;
    }

    /// <summary>
    /// Засечка по двум пунктам с одним измеренным расстоянием
    /// </summary>
    private bool SolveWithOneDistance(StationAdjustment station, ref GPoint stationPoint, ref GPoint firstPoint, ref GPoint secondPoint, ref AdjustmentOutcome outcome, CalcOptions options)
    {
        GAngle[] angles;
        int distanceIndex, candidate, otherIndex;
        GPoint[] candidates;
        int i, j, k;
        GAngle includedAngle;
        GAngle[] directions;
        GMeasData measData;
        GDistance baseLength;
        double[] deviations;
        GPoint checkPoint;
        bool allowAmbiguous;
        GDistance measured;
        bool longer;
        int best;
        bool preferSecond;
        // Preference and ambiguity come from the element's own flags, not from the options
        // argument; options only controls messages and the point computation.
        if ((GetFlags2() & CalcOptions.PreferSecondSolution) != 0)
        {
            preferSecond = true;
        }
        else
        {
            preferSecond = false;
        }
        if ((GetFlags2() & CalcOptions.AllowAmbiguous) != 0)
        {
            allowAmbiguous = true;
        }
        else
        {
            allowAmbiguous = false;
        }
        outcome = AdjustmentOutcome.Unique;
        bool mirrored;
        GAngle bearing;
        double sine;
        // Enabled count is read before the station changes; three or more later allows a resection
        // check between two candidates.
        int enabledCount = station.CountEnabled();
        distanceIndex = -1;
        // Both scans keep the last match: the last visible observation with a distance, and the
        // last other visible observation. Those two targets define the triangle with the station.
        for (i = 0; i < station.Observations.Count; i++)
        {
            if (station.Observations[i].TextVisible && station.Observations[i].GetMeasData().HasDistance())
            {
                distanceIndex = i;
            }
        }
        if (distanceIndex < 0)
        {
            SetPhase(DrawingElement.CalcResult.InsufficientData);
            return false;
        }
        otherIndex = -1;
        for (j = 0; j < station.Observations.Count; j++)
        {
            if (station.Observations[j].TextVisible && j != distanceIndex)
            {
                otherIndex = j;
            }
        }
        if (otherIndex < 0)
        {
            SetPhase(DrawingElement.CalcResult.InsufficientData);
            return false;
        }
        firstPoint = station.Observations[distanceIndex].Point();
        secondPoint = station.Observations[otherIndex].Point();
        // Included angle at the station between the two targets. Above π the triangle is treated
        // mirrored: the angle is replaced by 2π minus it and the computed directions are mirrored
        // back below.
        includedAngle = (station.Observations[otherIndex].GetMeasData().GetDirection() - station.Observations[distanceIndex].GetMeasData().GetDirection()).Normalize();
        if ((double)includedAngle > Math.PI)
        {
            mirrored = true;
            includedAngle = (GAngle)(2 * Math.PI) - includedAngle;
        }
        else
        {
            mirrored = false;
        }
        // Bearing and length of the baseline between the two known targets; an invalid bearing or
        // an insignificant length ends the computation.
        bearing = GeometryOps.Bearing(station.Observations[distanceIndex].Point(), station.Observations[otherIndex].Point(), CalcOptions.None);
        baseLength = GeometryOps.Distance(station.Observations[distanceIndex].Point(), station.Observations[otherIndex].Point());
        if (!bearing.IsValid())
        {
            SetPhase(DrawingElement.CalcResult.InvalidGeometry);
            return false;
        }
        if (!baseLength.IsSignificant())
        {
            SetPhase(DrawingElement.CalcResult.InsufficientData);
            return false;
        }
        measured = station.Observations[distanceIndex].GetMeasData().GetDistance();
        // A measured distance longer than the baseline makes the triangle ambiguous. Without
        // AllowAmbiguous this is rejected at once, so the later "longer" branch runs only when
        // AllowAmbiguous is set.
        if ((double)measured > (double)baseLength)
        {
            longer = true;
        }
        else
        {
            longer = false;
        }
        if (longer && !allowAmbiguous)
        {
            if ((options & CalcOptions.Silent) == 0)
            {
                AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString002(), null, null, MessageOptions.None);
            }
            SetPhase(DrawingElement.CalcResult.Ambiguous);
            return false;
        }
        // Law of sines: the sine of the angle at the second target is the measured distance over
        // the baseline times the sine of the included angle. Example: distance 50, baseline 100
        // and 90° give sine 0.5, so 30°.
        sine = (double)measured / (double)baseLength * Math.Sin((double)includedAngle);
        // A value beyond ±1 has no arcsine; the measurements cannot form a triangle.
        if (Math.Abs(sine) > 1d)
        {
            if ((options & CalcOptions.Silent) == 0)
            {
                AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString014(), null, null, MessageOptions.None);
            }
            SetPhase(DrawingElement.CalcResult.InsufficientData);
            return false;
        }
        angles = new GAngle[2];
        angles[0] = (GAngle)Math.Asin(sine);
        angles[0] = angles[0].Normalize();
        // The arcsine is brought into 0 to π/2 by normalizing and folding, and is then turned
        // obtuse when the distance exceeds the baseline.
        if ((double)angles[0] > Math.PI)
        {
            angles[0] = (GAngle)(2 * Math.PI) - angles[0];
        }
        if ((double)angles[0] > Math.PI / 2)
        {
            angles[0] = (GAngle)Math.PI - angles[0];
        }
        if ((double)measured > (double)baseLength)
        {
            angles[0] = (GAngle)Math.PI - angles[0];
        }
        // The second candidate uses the supplement of the first angle, for example 150° beside
        // 30°.
        angles[1] = (GAngle)Math.PI - angles[0];
        directions = new GAngle[2];
        candidates = new GPoint[2];
        for (candidate = 0; candidate < 2; candidate++)
        {
            // The remaining angle of the triangle, at the first target, is π minus the other two.
            // With 30° and 90° it is 60°; with 150° it is negative before normalizing.
            directions[candidate] = (GAngle)Math.PI - angles[candidate] - includedAngle;
            directions[candidate] = directions[candidate].Normalize();
            measData = new GMeasData();
            if (mirrored)
            {
                measData.SetDirection((GAngle)(2 * Math.PI) - directions[candidate]);
            }
            else
            {
                measData.SetDirection(directions[candidate]);
            }
            measData.SetDistance(station.Observations[distanceIndex].GetMeasData().GetDistance());
            // Each candidate comes from a synthetic measurement (direction plus the measured
            // distance) taken from the distance target along the baseline bearing. A candidate
            // that does not come out fixed ends the run as InvalidGeometry.
            AppHost.GetMeasurementConverter().ApplyMeasurementData(measData, station.GetStation());
            candidates[candidate] = PointCalculationCommand.ComputePoint(this, station.Observations[distanceIndex].Point(), new GHeight(0d), bearing, measData, options);
            if (!candidates[candidate].IsFixed())
            {
                SetPhase(DrawingElement.CalcResult.InvalidGeometry);
                return false;
            }
        }
        // The first candidate is the default answer and is the only one used when the distance is
        // not longer than the baseline.
        station.SetStation(candidates[0]);
        if (longer)
        {
            deviations = new double[2];
            if (enabledCount >= 3)
            {
                checkPoint = new GPoint(GDataObject.CreationOptions.None);
                // The ambiguity is settled by a direction-only resection through observations 0, 1
                // and 2 in list order. The closer candidate is kept if it lies within 1 unit of
                // that check point; otherwise the check point itself becomes the station.
                if (!SolveThreePointResection(station.Observations[0].Point(), station.Observations[1].Point(), station.Observations[2].Point(), station.Observations[0].GetMeasData().GetDirection(), station.Observations[1].GetMeasData().GetDirection(), station.Observations[2].GetMeasData().GetDirection(), ref checkPoint, options))
                {
                    SetPhase(DrawingElement.CalcResult.InvalidGeometry);
                    return false;
                }
                if (!checkPoint.IsFixed())
                {
                    SetPhase(DrawingElement.CalcResult.InvalidGeometry);
                    return false;
                }
                bearing = GeometryOps.Bearing(station.Observations[distanceIndex].Point(), station.Observations[otherIndex].Point(), CalcOptions.None);
                baseLength = GeometryOps.Distance(station.Observations[distanceIndex].Point(), station.Observations[otherIndex].Point());
                if (!bearing.IsValid())
                {
                    SetPhase(DrawingElement.CalcResult.InvalidGeometry);
                    return false;
                }
                if (!baseLength.IsSignificant())
                {
                    SetPhase(DrawingElement.CalcResult.InvalidGeometry);
                    return false;
                }
                for (k = 0; k < 2; k++)
                {
                    deviations[k] = Math.Sqrt(MathUtil.Square((double)checkPoint.GetCoordinateA() - (double)candidates[k].GetCoordinateA()) + MathUtil.Square((double)checkPoint.GetCoordinateB() - (double)candidates[k].GetCoordinateB()));
                }
                if (deviations[0] < deviations[1])
                {
                    best = 0;
                }
                else
                {
                    best = 1;
                }
                if (deviations[best] < 1d)
                {
                    station.SetStation(candidates[best]);
                }
                else
                {
                    station.SetStation(checkPoint);
                }
            }
            else
            {
                // With fewer than three enabled observations no check is possible; the flag
                // chooses the candidate and the outcome is reported as Ambiguous.
                if (!allowAmbiguous)
                {
                    SetPhase(DrawingElement.CalcResult.Ambiguous);
                    return false;
                }
                if (preferSecond)
                {
                    station.SetStation(candidates[1]);
                }
                else
                {
                    station.SetStation(candidates[0]);
                }
                outcome = AdjustmentOutcome.Ambiguous;
            }
        }
        // The station height is updated when possible; its result is not checked, so a missing
        // height does not fail the position.
        ApplyHeightCorrections(station, CalcOptions.None);
        stationPoint = station.GetStation();
        return true;
    }

    /// <summary>
    /// Вычисление станции трансформацией по измеренным расстояниям и направлениям
    /// </summary>
    private bool FitTransformation(StationAdjustment station, ref GPoint stationPoint, ref CalibrationTransform calibration, ref AdjustmentOutcome outcome, CalcOptions options)
    {
        // Fits a transform from a local frame centred on the station to the known coordinates and
        // maps the local origin through it to get the station. Each visible observation with a
        // distance gives one point pair.
        outcome = AdjustmentOutcome.Unique;
        CalibrationTransform transform = calibration;
        foreach (MeasureErrorState observation in station.Observations.Where(o => o.TextVisible))
        {
            if (observation.GetMeasData().HasDistance())
            {
                PositionErrorInfo info = new PositionErrorInfo();
                AppHost.GetMeasurementConverter().ApplyMeasurementToPoint(info.ReferencePoint, observation.GetMeasData());
                // The local position is polar to Cartesian from the station: distance 10 at
                // direction π/2 gives about (0, 10).
                info.ReferencePoint.SetXValue((double)observation.GetMeasData().GetDistance() * Math.Cos((double)observation.GetMeasData().GetDirection()));
                info.ReferencePoint.SetYValue((double)observation.GetMeasData().GetDistance() * Math.Sin((double)observation.GetMeasData().GetDirection()));
                info.SetPoint(observation.Point());
                calibration.points.InsertEntry(info, -1);
            }
        }
        // The two transformation modes override the kind. In any other mode the caller's kind
        // stays, so the identity kind set by ComputeApproximateStation survives only outside those
        // modes.
        if (GetContext2().GetMode() == AdjustmentMode.Xform_Identity)
        {
            transform.transformKind = TransformKind.XF_IDENT;
        }
        else if (GetContext2().GetMode() == AdjustmentMode.Xform_Similarity)
        {
            transform.transformKind = TransformKind.XF_ISOTROPIC;
        }
        // Only these four kinds are handled; any other kind is logged with its value and the fit
        // is not attempted.
        if (transform.transformKind != TransformKind.XF_IDENT && transform.transformKind != TransformKind.XF_ISOTROPIC && transform.transformKind != TransformKind.XF_ANISOTROPIC && transform.transformKind != TransformKind.XF_AFFINITY)
        {
            Logger.Log(string.Format(CacheDecoder.LookupString(1405700606), transform.transformKind), this, null, Logger.LogOptions.None);
            return false;
        }
        if (transform.Calculate(this))
        {
            // The station point with X and Y set to zero is the local origin; transforming it
            // yields the station's position in the known frame.
            GPoint origin = stationPoint.GetTypedItem();
            origin.SetXValue(0d);
            origin.SetYValue(0d);
            // The caller's calibration is replaced only when the origin could be transformed, but
            // the station takes stationPoint in either case.
            if (transform.TransformPoint(origin, out stationPoint, options))
            {
                calibration = transform;
            }
            station.SetStation(stationPoint);
            if ((options & CalcOptions.NoReport) == 0)
            {
                transform.fitResult.Flags = ElementFlags.ShowResiduals | ElementFlags.ShowParameters;
                transform.WriteLabels(GetReference());
                transform.WriteResultsAndValidate(GetReference());
            }
            // The height is refined and, if that works, stationPoint is refreshed from the station
            // so it carries the new height.
            if (ApplyHeightCorrections(station, options))
            {
                stationPoint = station.GetStation();
            }
            return true;
        }
        // A fit that cannot be calculated is reported as NoConvergence.
        SetPhase(DrawingElement.CalcResult.NoConvergence);
        return false;
    }

    /// <summary>
    /// Приближённое положение станции
    /// </summary>
    private bool ComputeApproximateStation(StationAdjustment station)
    {
        // Gets a first station position without reports: a resection from the first three
        // direction observations, or an identity-kind fit when there are fewer directions but at
        // least two distances.
        int directionCount;
        GPoint[] points;
        GAngle[] directions;
        int distanceCount;
        GPoint approximate = station.GetStation();
        points = new GPoint[3];
        directions = new GAngle[3];
        directionCount = 0;
        distanceCount = 0;
        foreach (MeasureErrorState observation in station.Observations.Where(o => o.TextVisible))
        {
            if (observation.GetMeasData().HasDistance())
            {
                distanceCount++;
            }
            if (observation.GetMeasData().HasDirection())
            {
                // Only the first three observations with directions are stored; the counter keeps
                // counting so the branch below knows whether three exist.
                if (directionCount < 3)
                {
                    points[directionCount] = observation.Point();
                    directions[directionCount] = observation.GetMeasData().GetDirection();
                }
                directionCount++;
            }
        }
        if (directionCount < 3)
        {
            // With fewer than three directions and at most one distance there is not enough to
            // place the station.
            if (distanceCount <= 1)
            {
                return false;
            }
            CalibrationTransform transform = new CalibrationTransform() { transformKind = TransformKind.XF_IDENT };
            AdjustmentOutcome outcome = AdjustmentOutcome.Unique;
            if (!FitTransformation(station, ref approximate, ref transform, ref outcome, CalcOptions.NoReport))
            {
                return false;
            }
        }
        else
        {
            // After the resection the station is set and refined by all directions, silently; a
            // failed refinement fails the approximation.
            if (!SolveThreePointResection(points[0], points[1], points[2], directions[0], directions[1], directions[2], ref approximate, CalcOptions.NoReport))
            {
                return false;
            }
            station.SetStation(approximate);
            if (!RefineByDirections(station, CalcOptions.NoReport))
            {
                return false;
            }
        }
        station.SetStation(approximate);
        ApplyHeightCorrections(station, CalcOptions.NoReport);
        return true;
    }

    /// <summary>
    /// Итеративное уточнение положения станции по направлениям
    /// </summary>
    private bool RefineByDirections(StationAdjustment station, CalcOptions options)
    {
        // Iteratively moves the station until the observed directions fit best, with orientation
        // eliminated by centring. Requires a fixed station and at least three enabled
        // observations.
        if (!station.GetStation().IsFixed())
        {
            return false;
        }
        int row;
        List<DirectionResidual> residuals;
        GPoint position;
        CalcOptions savedFlags;
        int count;
        double sumXY, meanX, meanY, meanAngle;
        DirectionResidual residual;
        double sumXX, sumYY, sumXA, sumYA;
        int iteration;
        double determinant;
        int enabledCount = station.CountEnabled();
        if (enabledCount < 3)
        {
            return false;
        }
        position = station.GetStation().GetTypedItem();
        // With exactly three observations there is no redundancy, so the position is kept and only
        // the height is updated.
        if (enabledCount <= 3)
        {
            ApplyHeightCorrections(station, options);
            return true;
        }
        residuals = new List<DirectionResidual>();
        savedFlags = station.GetFlags2();
        // At most 10 iterations. Each recomputes the station (orientation) with reports and
        // tolerance checks switched off; the saved flags are restored on every exit.
        for (iteration = 0; iteration < 10; iteration++)
        {
            sumXX = 0d;
            sumXY = 0d;
            sumYY = 0d;
            sumXA = 0d;
            sumYA = 0d;
            meanX = 0d;
            meanY = 0d;
            meanAngle = 0d;
            residuals.Clear();
            station.SetFlags(station.GetFlags2() | CalcOptions.NoReport | CalcOptions.NoToleranceCheck);
            if (!station.Compute())
            {
                if ((options & CalcOptions.Silent) == 0)
                {
                    AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString040(), null, null, MessageOptions.None);
                }
                SetPhase(DrawingElement.CalcResult.ComputationFailed);
                station.SetFlags(savedFlags);
                return false;
            }
            count = 0;
            double deltaX, deltaY;
            foreach (MeasureErrorState observation in station.Observations.Where(o => o.TextVisible))
            {
                GAngle bearing;
                GDistance distance;
                // Bearing and distance are taken from the moving position, not from the station's
                // stored point; the station takes the position only on convergence.
                if (!GeometryOps.TryBearingAndDistance(position, observation.Point(), out bearing, out distance, options | CalcOptions.NoReport))
                {
                    SetPhase(DrawingElement.CalcResult.InsufficientData);
                    station.SetFlags(savedFlags);
                    return false;
                }
                DirectionResidual item = new DirectionResidual();
                // Coefficients of the linearized direction equation. They carry one tenth of the
                // radian-to-arc-second factor (180·3600/π), while the residual below carries the
                // full factor.
                item.DeltaX = Math.Sin((double)bearing) / (double)distance * 20626.480624709635;
                item.DeltaY = -Math.Cos((double)bearing) / (double)distance * 20626.480624709635;
                item.DeltaAngle = (bearing - observation.GetMeasData().GetDirection() - station.GetOrientation()).NormalizeSigned();
                residual = item;
                residual.DeltaAngle = (GAngle)((double)residual.DeltaAngle * 206264.80624709633);
                meanX += residual.DeltaX;
                meanY += residual.DeltaY;
                meanAngle = (double)((GAngle)meanAngle + residual.DeltaAngle);
                residuals.Add(residual);
                count++;
            }
            // Subtracting the means removes any common offset shared by all directions, so
            // orientation drops out and only the 2×2 system for X and Y remains.
            meanX /= count;
            meanY /= count;
            meanAngle /= count;
            for (row = 0; row < count; row++)
            {
                residuals[row].DeltaX -= meanX;
                residuals[row].DeltaY -= meanY;
                residuals[row].DeltaAngle -= (GAngle)meanAngle;
                sumXX += MathUtil.Square(residuals[row].DeltaX);
                sumYY += MathUtil.Square(residuals[row].DeltaY);
                sumXY += residuals[row].DeltaX * residuals[row].DeltaY;
                sumXA += residuals[row].DeltaX * (double)residuals[row].DeltaAngle;
                sumYA += residuals[row].DeltaY * (double)residuals[row].DeltaAngle;
            }
            // A near-zero determinant means the directions cannot separate X from Y, so the step
            // cannot be solved.
            determinant = sumXX * sumYY - MathUtil.Square(sumXY);
            if (Math.Abs(determinant) < 1e-12)
            {
                if ((options & CalcOptions.Silent) == 0)
                {
                    AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString014(), null, null, MessageOptions.None);
                }
                station.SetFlags(savedFlags);
                return false;
            }
            // Solution of the 2×2 normal equations. Because the coefficients hold only a tenth of
            // the scale factor, the raw solution is ten times the coordinate shift, and dividing
            // by 10 restores coordinate units.
            deltaX = -(sumXA * sumYY - sumXY * sumYA) / determinant / 10d;
            deltaY = -(sumXX * sumYA - sumXA * sumXY) / determinant / 10d;
            position.SetXValue(position.GetXValue() + deltaX);
            position.SetYValue(position.GetYValue() + deltaY);
            StationAdjustment.FeatureFlag stationOptions;
            // Converged when neither shift exceeds 0.001; a step of 0.0004 and −0.0009 stops here.
            if (Math.Max(Math.Abs(deltaX), Math.Abs(deltaY)) < 0.001)
            {
                station.SetStation(position.GetTypedItem());
                // The station's feature options are saved before the final Compute and written
                // back after it succeeds.
                stationOptions = station.GetOptions();
                station.SetFlags(station.GetFlags2() | CalcOptions.NoReport | CalcOptions.NoToleranceCheck);
                if (station.Compute())
                {
                    station.SetOptions(stationOptions);
                    ApplyHeightCorrections(station, options);
                    station.SetFlags(savedFlags);
                    return true;
                }
                station.SetFlags(savedFlags);
                return false;
            }
        }
        // This warning after 10 iterations without convergence is shown regardless of Silent.
        AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings.ResourceString250(), null, null, MessageOptions.None);
        SetPhase(DrawingElement.CalcResult.NoConvergence);
        station.SetFlags(savedFlags);
        return false;
    }

    /// <summary>
    /// First obtains an approximate station, then refines it by directions; fails if either step
    /// fails.
    /// </summary>
    private bool ComputeByDirections(StationAdjustment station, CalcOptions options)
    {
        if (!ComputeApproximateStation(station))
        {
            return false;
        }
        return RefineByDirections(station, options);
    }

    /// <summary>
    /// Расстояние для наблюдения без измеренной длины по соседним наблюдениям
    /// </summary>
    private bool DeriveDistance(StationAdjustment station, int index)
    {
        // Estimates a missing distance for observation index from each other usable observation
        // that has a distance, and returns whether any estimate was made. An observation that
        // already has a distance returns true unchanged.
        if (station.Observations[index].GetMeasData().HasDistance())
        {
            return true;
        }
        if (!station.Observations[index].GetMeasData().HasDirection())
        {
            return false;
        }
        int row;
        double root;
        GDistance sum;
        int count;
        count = 0;
        sum = (GDistance)0d;
        row = 0;
        for (; row < station.GetObservationCount(); row++)
        {
            MeasureErrorState current = station.Observations[row];
            // The derived marker is cleared on every row during the scan, so afterwards only rows
            // used in this call carry it.
            current.SetMode(current.GetMode() & ~MeasureErrorState.MeasureMode.DistanceDerived);
            // Sources must be visible, must have a distance and must not be locked. A distance
            // derived earlier is locked, so it never feeds another derivation.
            if (index != row && station.Observations[row].AllVisible && station.Observations[row].GetMeasData().HasDistance() && !station.Observations[row].GetIsLocked())
            {
                double projection;
                GAngle angle = (station.Observations[row].GetMeasData().GetDirection() - station.Observations[index].GetMeasData().GetDirection()).Normalize();
                GDistance measured, approximate;
                GDistance baseLength = GeometryOps.Distance(station.Observations[row].Point(), station.Observations[index].Point());
                if (baseLength.IsSignificant())
                {
                    measured = station.Observations[row].GetMeasData().GetDistance();
                    // Cosine rule on the triangle station, source target, index target. Example:
                    // source distance 30, angle 90° and baseline 50 give projection 0 and root 40,
                    // so the candidates are +40 and −40.
                    projection = (double)measured * Math.Cos((double)angle);
                    root = MathUtil.Square((double)baseLength) - MathUtil.Square((double)measured * Math.Sin((double)angle));
                    if (!(root < 0d))
                    {
                        root = Math.Sqrt(root);
                        approximate = GeometryOps.Distance(station.GetStation(), station.Observations[index].Point());
                        // The candidate closer to the distance from the approximate station is
                        // taken; with an approximate 41 the example picks 40.
                        if (Math.Abs((double)(approximate - (GDistance)(projection + root))) < Math.Abs((double)(approximate - (GDistance)(projection - root))))
                        {
                            station.Observations[row].SetDistanceError((GDistance)(projection + root));
                        }
                        else
                        {
                            station.Observations[row].SetDistanceError((GDistance)(projection - root));
                        }
                        MeasureErrorState derived = station.Observations[row];
                        derived.SetMode(derived.GetMode() | MeasureErrorState.MeasureMode.DistanceDerived);
                        sum += station.Observations[row].GetDistanceError();
                        count++;
                    }
                }
            }
        }
        if (count > 0)
        {
            // The estimates are averaged, stored as the observation's distance and locked. Each
            // source then keeps mean minus its own estimate: estimates 40 and 42 give 41, with
            // errors +1 and −1.
            sum = (GDistance)((double)sum / count);
            station.Observations[index].GetMeasData().SetDistance(sum);
            station.Observations[index].SetIsLocked(true);
            row = 0;
            for (; row < station.GetObservationCount(); row++)
            {
                if ((station.Observations[row].GetMode() & MeasureErrorState.MeasureMode.DistanceDerived) != 0)
                {
                    station.Observations[row].SetDistanceError(sum - station.Observations[row].GetDistanceError());
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fills missing distances only when the user setting allows it and at least three observations
    /// are enabled; it returns true in every case, even when no distance was derived.
    /// </summary>
    private bool DeriveMissingDistances(StationAdjustment station)
    {
        if (!AppHost.GetUserSettings().GetFreeStationSettings().CalcFreeStationDists)
        {
            return true;
        }
        if (station.CountEnabled() < 3)
        {
            return true;
        }
        for (int index = 0; index < station.GetObservationCount(); index++)
        {
            if (station.Observations[index].AllVisible)
            {
                DeriveDistance(station, index);
            }
        }
        return true;
    }

    /// <summary>
    /// Solves the station when at least one distance exists: one distance by the triangle method,
    /// more by a fitted transform followed by the largest-angle check.
    /// </summary>
    private bool SolveWithDistances(StationAdjustment station, ref GPoint stationPoint, ref CalibrationTransform calibration, out AdjustmentOutcome outcome, CalcOptions options)
    {
        int enabledCount = station.CountEnabled();
        outcome = AdjustmentOutcome.Unique;
        if (enabledCount < 2)
        {
            SetPhase(DrawingElement.CalcResult.InvalidGeometry);
            return false;
        }
        // The first approximation is only needed to give a position for deriving distances; its
        // result is ignored, and derivation runs only if the station came out fixed.
        ComputeApproximateStation(station);
        if (station.GetStation().IsFixed())
        {
            DeriveMissingDistances(station);
        }
        // Counted after derivation, so derived distances count too and can move a case from one
        // distance to several.
        int distanceCount = 0;
        for (int index = 0; index < station.GetObservationCount(); index++)
        {
            if (station.Observations[index].TextVisible && station.Observations[index].GetMeasData().HasDistance())
            {
                distanceCount++;
            }
        }
        if (distanceCount < 1)
        {
            return false;
        }
        if (distanceCount == 1)
        {
            GPoint firstPoint = new GPoint(GDataObject.CreationOptions.None);
            GPoint secondPoint = new GPoint(GDataObject.CreationOptions.None);
            if (!SolveWithOneDistance(station, ref stationPoint, ref firstPoint, ref secondPoint, ref outcome, options))
            {
                SetPhase(DrawingElement.CalcResult.Failed);
                return false;
            }
            // With one distance the angle between station and the two chosen targets must pass
            // validation, or the phase is ToleranceExceeded.
            if (!ValidationRules.ValidateAngleBetween(this, GetReference(), stationPoint, firstPoint, secondPoint))
            {
                SetPhase(DrawingElement.CalcResult.ToleranceExceeded);
                return false;
            }
            SetPhase(DrawingElement.CalcResult.Ok);
            return true;
        }
        // With several distances a fresh approximation must succeed before the transform fit.
        if (!ComputeApproximateStation(station))
        {
            return false;
        }
        if (!FitTransformation(station, ref stationPoint, ref calibration, ref outcome, options))
        {
            SetPhase(DrawingElement.CalcResult.Failed);
            return false;
        }
        if (!ValidationRules.ValidateLargestAngle(this, station, GetFlags2()))
        {
            SetPhase(DrawingElement.CalcResult.ToleranceExceeded);
            return false;
        }
        SetPhase(DrawingElement.CalcResult.Ok);
        return true;
    }

    private bool RunLeastSquares(KeyBinding2 binding, StationAdjustment station, out GPoint stationPoint, CalcOptions options)
    {
        // The station point is null unless the solver ran and its results contain the station's
        // id.
        stationPoint = null;
        AdjustmentRunner2 runner = BuildSolver(station);
        if (runner == null)
        {
            return false;
        }
        // The solver's project is marked loaded before it runs.
        runner.GetProject().SetLoaded(true);
        bool success = runner.TryProcess(binding);
        if (success)
        {
            // The station is found in the solver's results by point id; a missing entry is logged
            // and counts as failure even though the solver reported success.
            PointRecord5 record = runner.GetResults().GetPoints().GetEntries().FirstOrDefault(p => p.Point().PntId() == station.GetStation().PntId());
            if (record == null)
            {
                Logger.Log(CacheDecoder.LookupString(1405700570));
                return false;
            }
            stationPoint = record.Point();
        }
        return success;
    }

    /// <summary>
    /// Подготовка сети для уравнивания свободной станции
    /// </summary>
    public AdjustmentRunner2 BuildSolver(StationAdjustment station)
    {
        // Builds the network: known targets as fixed points, the station as a free point, the
        // visible observations, and accuracy settings. Returns null when no approximate station
        // exists, when the station id is not valid or when an observation cannot be inserted.
        if (!ComputeApproximateStation(station))
        {
            return null;
        }
        if (!GPntId.IsValid(station.GetStation().PntId()))
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString028(), null, null, MessageOptions.None);
            return null;
        }
        AdjustmentRunner2 runner = new AdjustmentRunner2(new ConfigLoader(null));
        runner.SetParent(this);
        PointRecord4 record;
        GMeasData reduced;
        AuxiliaryObservation heightObservation;
        StationAngles angles;
        DistancePair distances;
        foreach (MeasureErrorState observation in station.Observations)
        {
            // Every target seen in text or graph is added as fixed in position and height.
            if (observation.TextVisible || observation.GraphVisible)
            {
                record = new PointRecord4(observation.Point());
                record.SetKind(PointType.TYPE_FIXED);
                record.SetState(HeightType.HTYPE_FIXED);
                record.AllVisible = true;
                runner.GetNetwork().GetObservations().UpsertEntry(record, -3);
            }
            // Directions and distances are added only for text-visible observations, each from the
            // station's id to the target's id; a negative insert result aborts the build.
            if (observation.TextVisible)
            {
                if (observation.GetMeasData().HasDirection())
                {
                    StationAngles directionSet = new StationAngles();
                    directionSet.SetAngleA(observation.GetMeasData().GetDirection());
                    directionSet.SetAnchorPoint(station.GetStation().PntId());
                    directionSet.SetSourceAnchorPoint(observation.GetMeasData().PntId());
                    angles = directionSet;
                    if (runner.GetNetwork().GetDirections().InsertSorted(runner, angles) < 0)
                    {
                        return null;
                    }
                }
                if (observation.GetMeasData().HasDistance())
                {
                    DistancePair distancePair = new DistancePair();
                    distancePair.SetFirstDistance(observation.GetMeasData().GetDistance());
                    distancePair.SetAnchorPoint(station.GetStation().PntId());
                    distancePair.SetSourceAnchorPoint(observation.GetMeasData().PntId());
                    distances = distancePair;
                    if (runner.GetNetwork().GetTargets().AddDistance(runner, distances) < 0)
                    {
                        return null;
                    }
                }
            }
            if (station.GetStation().IsFree() && observation.Point().IsFree() && observation.GraphVisible)
            {
                // The observation reduced to the station mark: the station's instrument height
                // and the height difference mark to mark computed from it.
                reduced = observation.GetMeasData().GetTypedItem();
                reduced.SetInstrumentHeight(station.GetInstrumentHeight());
                reduced.SetHeightDifference(reduced.GetComputedHeightDifference());
                if (reduced != null && reduced.HasHeightDifference())
                {
                    AuxiliaryObservation auxiliary = new AuxiliaryObservation();
                    auxiliary.SetFirstHeightDifference(reduced.GetHeightDifference());
                    heightObservation = auxiliary;
                    heightObservation.SetAnchorPoint(station.GetStation().PntId());
                    heightObservation.SetSourceAnchorPoint(observation.GetMeasData().PntId());
                    runner.GetNetwork().GetCodes().AddHeightDifference(runner, heightObservation);
                }
            }
        }
        // The station goes in last, as free in both position and height, at its approximate
        // position.
        PointRecord4 stationRecord = new PointRecord4(station.GetStation());
        stationRecord.SetKind(PointType.TYPE_FREE);
        stationRecord.SetState(HeightType.HTYPE_FREE);
        stationRecord.AllVisible = true;
        runner.GetNetwork().GetObservations().UpsertEntry(stationRecord, -1);
        // Default accuracies, kept when no instrument settings exist: direction and zenith 1,
        // distance 0.003 plus 0.002, centring 0.01.
        runner.GetProject().GetOptions().StdDirErr = 1d;
        runner.GetProject().GetOptions().ZenithStdDev = 1d;
        runner.GetProject().GetOptions().SetDistErrAdd(0.003);
        runner.GetProject().GetOptions().SetDistErrMult(0.002);
        runner.GetProject().GetOptions().CenteringStdDev = 0.01;
        if (AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings() != null)
        {
            if (AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().AngleAccuracy().GetFirst().IsValid())
            {
                // The instrument's angle accuracy is scaled by 200/π·1000, so 1e-5 rad becomes
                // about 0.64, and the same value is used for zenith angles.
                runner.GetProject().GetOptions().StdDirErr = (double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().AngleAccuracy().GetFirst() * 200d / Math.PI * 1000d;
                runner.GetProject().GetOptions().ZenithStdDev = runner.GetProject().GetOptions().StdDirErr;
            }
            if ((double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetFirst() > 0d || (double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetSecond() > 0d)
            {
                // Both distance accuracy parts are divided by 1000, so 2 and 2 become 0.002 and
                // 0.002; they are taken only when at least one is positive.
                runner.GetProject().GetOptions().SetDistErrAdd((double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetFirst() / 1000d);
                runner.GetProject().GetOptions().SetDistErrMult((double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetSecond() / 1000d);
            }
        }
        runner.GetProject().GetOptions().dirErrFrameRad = GAngle.FromUnit(10d, AppHost.GetUserSettings().GetLineOptions().AngleUnit);
        runner.GetProject().GetOptions().DstErrFrame = (GDistance)0.5;
        runner.GetProject().GetOptions().HeightErrFrame = (GHeight)0.5;
        runner.GetProject().GetOptions().AdjustPlanar = true;
        runner.GetProject().GetOptions().AdjustHeights = true;
        // Weights are applied only after all accuracy values above are in place; orientation
        // adjustment is switched on afterwards.
        runner.ApplyAngleWeights();
        runner.ApplyDistanceWeights();
        runner.GetProject().GetOptions().AdjustOrientation = true;
        return runner;
    }

    /// <summary>
    /// Chooses the distance path or the direction-only path, removes temporary derived distances,
    /// and on success recomputes the station silently and writes the result report.
    /// </summary>
    private bool RunTransformation(StationAdjustment station, out GPoint stationPoint, out CalibrationTransform calibration, out AdjustmentOutcome outcome, CalcOptions options)
    {
        bool success;
        bool hasDistances = false;
        CalibrationTransform transform = new CalibrationTransform();
        stationPoint = station.GetStation();
        int enabledCount = station.CountEnabled();
        stationPoint.ResetCoordinateFlag();
        // Fewer than two enabled observations cannot fix a position; this is reported as Ambiguous
        // with a null calibration.
        if (enabledCount < 2)
        {
            outcome = AdjustmentOutcome.Unique;
            SetPhase(DrawingElement.CalcResult.Ambiguous);
            calibration = null;
            return false;
        }
        hasDistances = station.Observations.Any(o => o.TextVisible && o.GetMeasData().HasDistance());
        if ((options & CalcOptions.NoReport) == 0)
        {
            GetReference().WriteFormatted(LocalizedStrings4.LocalizedText098(), new string[] { GetReference().GetTranslator().Format(station.GetStation().PntId(), ValueFormatter.FormatOptions.Short) });
        }
        if (hasDistances)
        {
            success = SolveWithDistances(station, ref stationPoint, ref transform, out outcome, options);
        }
        else
        {
            success = ComputeByDirections(station, options);
            if (success)
            {
                stationPoint = station.GetStation();
            }
            outcome = AdjustmentOutcome.Unique;
        }
        // Locked distances were derived by DeriveDistance; they are cleared and unlocked here
        // whether or not the solution succeeded, so they never stay in the data.
        foreach (MeasureErrorState observation in station.Observations)
        {
            if (observation.GetIsLocked())
            {
                observation.GetMeasData().SetDistance(default(GDistance));
                observation.SetIsLocked(false);
            }
        }
        CalcOptions savedFlags;
        if (success)
        {
            // The station point takes the adjustment's combined precision before the station is
            // recomputed with reports and tolerance checks switched off and its flags restored.
            stationPoint.SetPrecision(GetContext2().GetAdjustment().GetCombinedPrecision());
            savedFlags = station.GetFlags2();
            station.SetFlags(station.GetFlags2() | CalcOptions.NoReport | CalcOptions.NoToleranceCheck);
            success = station.Compute();
            station.SetFlags(savedFlags);
            if ((options & CalcOptions.NoReport) == 0)
            {
                GetReference().WriteRaw(LocalizedStrings4.LocalizedText094(), ActionMode.None);
                GetReference().WritePointHeader();
                GetReference().WriteRecords(ActionMode.Table);
                GetReference().WritePointData(stationPoint);
                GetReference().WriteTrailer(ActionMode.Table);
                GetReference().WriteBlankLines(1);
            }
        }
        // The caller always gets a calibration, the untouched empty one on the direction-only
        // path.
        calibration = transform;
        return success;
    }

    /// <summary>
    /// Forwards the recorder to the adjustment, which transforms its points.
    /// </summary>
    public void ApplyMessage(PointRecorder2 recorder)
    {
        GetContext2().GetAdjustment().TransformPoints(recorder, null);
    }

    /// <summary>
    /// Result holder for ProcessCore; it starts with an empty transform and point so getters return
    /// objects before any run.
    /// </summary>
    public sealed class AdjustmentResult
    {
        /// <summary>
        /// Defaults to 0, which matches none of the named AdjustmentOutcome values until SetOutcome
        /// is called.
        /// </summary>
        private AdjustmentOutcome outcome;
        private CalibrationTransform transform = new CalibrationTransform();
        private GPoint point = new GPoint(GDataObject.CreationOptions.None);

        public AdjustmentResult()
        {
        }

        public CalibrationTransform GetTransform()
        {
            return transform;
        }

        public void SetTransform(CalibrationTransform value)
        {
            transform = value;
        }

        public GPoint GetPoint()
        {
            return point;
        }

        public void SetPoint(GPoint value)
        {
            point = value;
        }

        public AdjustmentOutcome GetOutcome()
        {
            return outcome;
        }

        public void SetOutcome(AdjustmentOutcome value)
        {
            outcome = value;
        }
    }

    /// <summary>
    /// One linearized row of the direction refinement: the X and Y coefficients and the residual
    /// angle in arc seconds, centred on their means before solving.
    /// </summary>
    private sealed class DirectionResidual
    {
        public double DeltaX;
        public double DeltaY;
        public GAngle DeltaAngle;

        public DirectionResidual()
        {
        }
    }

    /// <summary>
    /// Pairs the chosen adjustment mode with the station adjustment it operates on; the mode starts
    /// as None, which ProcessCore replaces with the user default.
    /// </summary>
    public sealed class AdjustmentContext
    {
        private AdjustmentMode mode;
        private StationAdjustment network = new StationAdjustment();

        public AdjustmentContext()
        {
        }

        public StationAdjustment GetAdjustment()
        {
            return network;
        }

        public void SetAdjustment(StationAdjustment value)
        {
            network = value;
        }

        public AdjustmentMode GetMode()
        {
            return mode;
        }

        public void SetMode(AdjustmentMode value)
        {
            mode = value;
        }
    }

    /// <summary>
    /// Column positions of the height-correction report table written by ApplyHeightCorrections.
    /// </summary>
    private enum ReportColumn : int
    {
        PntId = 0,
        ZenithAngle = 1,
        DhMeas = 2,
        Weight = 3,
        Z = 4,
        DhCorr = 5,
    }

    /// <summary>
    /// None asks ProcessCore to use the user setting; the two transformation modes go through
    /// RunTransformation, and LSAdjustment through the least-squares network.
    /// </summary>
    public enum AdjustmentMode : int
    {
        None = 0,
        Xform_Identity = 1,
        Xform_Similarity = 2,
        LSAdjustment = 3,
    }

    /// <summary>
    /// How many station positions the measurements allow: one, or two, where the window shows the
    /// choice between them (ShowOption).
    /// </summary>
    [Flags]
    public enum AdjustmentOutcome
    {
        Unique = 1,
        ShowOption = 2,
        /// <summary>
        /// Value 6 includes the ShowOption bit, so a test for ShowOption is also true for
        /// Ambiguous.
        /// </summary>
        Ambiguous = 4 | ShowOption,
    }
}
