/*
 * Prepares a survey network from measurement data, runs the planar and height adjustments on it,
 * and reports and draws the results. Measurements enter through PushMeasurementsToDataSource,
 * which turns each one into direction, distance or height-difference entries in the shared network
 * and adds point records for their ends. RunAdjustment then opens a new recorder and settles which
 * entries and points are active. It copies the active ones into a fresh data set, runs the enabled
 * adjustments and keeps the adjusted points in the result store. The network, the result store and
 * the project options are shared by all these steps, so a project must be set before any of them
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

public sealed partial class AdjustmentRunner2 : DrawingElement {
    /// <summary>
    /// Created only on the first call to EnsureWorkspace; the parameterless constructor uses it to
    /// build its project.
    /// </summary>
    private SyncService workspace;
    private PointRecorder document;
    private ConfigLoader project;
    private object userState;
    /// <summary>
    /// The working network: point records (observations), directions, distances (targets) and
    /// height-difference entries (codes). The loading methods fill it, and every step of a run
    /// reads it.
    /// </summary>
    private SurveyDataSet network = new SurveyDataSet();
    /// <summary>
    /// Replaced by SetResults and cleared by ResetFlagsAndResults; each run refills its point list.
    /// </summary>
    private ResultStore results = new ResultStore();

    public AdjustmentRunner2() {
        // EnsureWorkspace creates the workspace here, so the project built by this constructor is
        // tied to this runner's workspace.
        SetProject(new ConfigLoader(EnsureWorkspace()));
    }

    public AdjustmentRunner2(ConfigLoader project) {
        SetProject(project);
    }

    internal SyncService EnsureWorkspace() {
        if (workspace == null) {
            workspace = new SyncService();
        }
        return workspace;
    }

    public PointRecorder GetDocument() {
        return document;
    }

    public void SetDocument(PointRecorder recorder) {
        document = recorder;
        // The project must be set before this call. When it is not loaded, the recorder's
        // translator is replaced by a clone whose display precision is then raised, so the
        // translator object it held before keeps its precision.
        if (!GetProject().GetLoaded()) {
            document.SetTranslator(document.GetTranslator().Clone());
            IncrementStationCounters(document.GetTranslator());
        }
        // Points the network's message log at the new recorder, so network messages go to the
        // output of the current run.
        if (GetNetwork() != null) {
            GetNetwork().MessageLog = recorder;
        }
    }

    public ConfigLoader GetProject() {
        return project;
    }

    public void SetProject(ConfigLoader loader) {
        project = loader;
    }

    internal SurveyDataSet GetNetwork() {
        return network;
    }

    internal ResultStore GetResults() {
        return results;
    }

    internal void SetResults(ResultStore store) {
        results = store;
    }

    public object GetUserState() {
        return userState;
    }

    /// <summary>
    /// Raises four display precisions by one each: planar values from the X precision, heights from
    /// the height precision, distances, and angles from the horizontal-angle precision. For
    /// example, an X precision of 3 gives a planar precision of 4. Each call adds one more, and
    /// SetDocument applies it to a freshly cloned translator.
    /// </summary>
    internal static void IncrementStationCounters(ValueFormatter formatter) {
        formatter.GetDisplaySettings().SetPlanarValues(formatter.GetDisplaySettings().GetDisplayPrecision(DataType.X) + 1);
        formatter.GetDisplaySettings().SetHeightValues(formatter.GetDisplaySettings().GetDisplayPrecision(DataType.Height) + 1);
        formatter.GetDisplaySettings().SetDataValue(DataType.Distance, formatter.GetDisplaySettings().GetDisplayPrecision(DataType.Distance) + 1);
        formatter.GetDisplaySettings().SetAngleValues(formatter.GetDisplaySettings().GetDisplayPrecision(DataType.HzAngle) + 1);
    }

    /// <summary>
    /// The distance standard error from the project options is the constant part plus the
    /// proportional part times the distance divided by 1000. With DistErrAdd 2, DistErrMult 2 and a
    /// distance of 500 the result is 2 + 2 × 500 / 1000 = 3. Callers multiply it by 1000 before
    /// storing it as an entry's primary value.
    /// </summary>
    internal double ComputeScaledDistance(GDistance distance) {
        return GetProject().GetOptions().GetDistErrAdd() + GetProject().GetOptions().GetDistErrMult() * (double)distance / 1000d;
    }

    /// <summary>
    /// Asks the user first and changes nothing unless the answer is Yes. Only the first point
    /// record with this id is removed. Every direction, distance and height-difference entry that
    /// has the point at either end is removed. Returns true when anything was removed.
    /// </summary>
    internal bool RemovePointReferences(GPntId pointId) {
        bool removed = false;
        if (AppHost.ShowErrorMessage(LogLevel3.Question, ErrorMessages.RemovePointQuestion(), GeometryFactory.GetDefaultFormatter().Format(pointId, ValueFormatter.FormatOptions.Short), null, MessageOptions.YesNoWarning) != DialogResult.Yes) {
            return false;
        }
        for (int i = 0; i < GetNetwork().GetObservations().GetCount(); i++) {
            if (GPntId.AreEqual(pointId, GetNetwork().GetObservations()[i].Point().PntId())) {
                GetNetwork().GetObservations().GetEntries().RemoveAt(i);
                removed = true;
                break;
            }
        }
        for (int i = 0; i < GetNetwork().GetTargets().GetCount(); i++) {
            DistancePair distance = GetNetwork().GetTargets()[i];
            if (GPntId.AreEqual(distance.GetAnchorPoint(), pointId) || GPntId.AreEqual(distance.Point().PntId(), pointId)) {
                GetNetwork().GetTargets().GetEntries().RemoveAt(i);
                removed = true;
                // Stepping back after RemoveAt keeps the loop on the entry that moved into the
                // freed slot. For entries [P, P, Q], removing index 0 leaves [P, Q], and without
                // this step the second P would be skipped.
                i--;
            }
        }
        for (int i = 0; i < GetNetwork().GetDirections().GetCount(); i++) {
            StationAngles angles = GetNetwork().GetDirections()[i];
            if (GPntId.AreEqual(angles.GetAnchorPoint(), pointId) || GPntId.AreEqual(angles.Point().PntId(), pointId)) {
                GetNetwork().GetDirections().GetEntries().RemoveAt(i);
                removed = true;
                i--;
            }
        }
        for (int i = 0; i < GetNetwork().GetCodes().GetCount(); i++) {
            AuxiliaryObservation observation = GetNetwork().GetCodes()[i];
            if (GPntId.AreEqual(observation.GetAnchorPoint(), pointId) || GPntId.AreEqual(observation.Point().PntId(), pointId)) {
                GetNetwork().GetCodes().GetEntries().RemoveAt(i);
                removed = true;
                i--;
            }
        }
        return removed;
    }

    /// <summary>
    /// Gives every direction, active or not, the same a priori error: StdDirErr passed through
    /// ReportBuilder2.GonToRadians, then divided by the square root of DirMeasCount when that count
    /// is positive (a count of 4 halves it). The observation weight kept in ValueB, which
    /// AddMeasurement divided by, is not used here.
    /// </summary>
    internal void ApplyAngleWeights() {
        foreach (StationAngles angles in GetNetwork().GetDirections().GetEntries()) {
            angles.SetValueA(ReportBuilder2.GonToRadians(GetProject().GetOptions().StdDirErr));
            if (GetProject().GetOptions().DirMeasCount > 0) {
                angles.SetValueA(angles.GetValueA() / Math.Sqrt(GetProject().GetOptions().DirMeasCount));
            }
        }
    }

    /// <summary>
    /// Recomputes every distance's primary value as ComputeScaledDistance of its valid distance
    /// times 1000, divided by the square root of DirMeasCount when that is positive. A scaled error
    /// of 3 with a count of 4 gives 3000 / 2 = 1500. The weight kept as secondary value is not
    /// applied.
    /// </summary>
    internal void ApplyDistanceWeights() {
        foreach (DistancePair distance in GetNetwork().GetTargets().GetEntries()) {
            distance.SetPrimaryValue(ComputeScaledDistance(distance.GetValidDistance()) * 1000d);
            if (GetProject().GetOptions().DirMeasCount > 0) {
                distance.SetPrimaryValue(distance.GetPrimaryValue() / Math.Sqrt(GetProject().GetOptions().DirMeasCount));
            }
        }
    }

    /// <summary>
    /// Adds the computed offsets to the stored point coordinates. It fails with an error message
    /// when neither the editable nor the deletable flag of the project is set; ResetFlagsAndResults
    /// clears both flags. Once that check passes it returns true, even if no point changed.
    /// </summary>
    internal bool ApplyOffsetsToPoints() {
        if (!GetProject().GetEditable() && !GetProject().GetDeletable()) {
            AppHost.ShowErrorMessage(LogLevel3.Error, ErrorMessages.NoResultsToApply(), null, null, MessageOptions.None);
            return false;
        }
        for (int i = 0; i < GetNetwork().GetObservations().GetCount(); i++) {
            PointRecord4 record = GetNetwork().GetObservations()[i];
            // Planar offsets need the editable flag, the changed flag, a kind other than none and
            // a point whose IsFixed holds. Both offsets must have values, so X and Y always move
            // together: coordinate A of 1000.00 plus an offset of 0.02 gives X = 1000.02.
            if (GetProject().GetEditable() && record.IsChangedFlagX && record.Kind > PointType.TYPE_NONE && record.Point().IsFixed()) {
                if (record.Position.HasValue()) {
                    if (record.Position2.HasValue()) {
                        record.Point().SetX(new GCoordinate(GCoordinate.CoordinateType.TypeX, (double)record.Point().GetCoordinateA() + (double)record.Position));
                        record.Point().SetY(new GCoordinate(GCoordinate.CoordinateType.TypeY, (double)record.Point().GetCoordinateB() + (double)record.Position2));
                    }
                }
            }
            // Height offsets need the deletable flag, the record's IsFixed flag, a height state
            // above none and a point whose IsFree holds; Position3 is then added to coordinate C.
            if (GetProject().GetDeletable() && record.IsFixed && record.PointState > HeightType.HTYPE_NONE && record.Point().IsFree()) {
                if (record.Position3.HasValue()) {
                    record.Point().SetZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ, (double)record.Point().GetCoordinateC() + (double)record.Position3));
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Empties all four network lists and the source path. Marking the options unmodified means the
    /// next run skips DeviationCalculator.RecalculateDerivedValues until the options change again.
    /// The flags and stored results are cleared last.
    /// </summary>
    public override void ClearInput() {
        GetNetwork().GetObservations().ClearEntries();
        GetNetwork().GetDirections().ClearEntries();
        GetNetwork().GetTargets().ClearEntries();
        GetNetwork().GetCodes().ClearEntries();
        SetSourcePath(null);
        GetProject().GetOptions().SetModified(false);
        ResetFlagsAndResults();
    }

    /// <summary>
    /// Clears both project flags that gate ApplyOffsetsToPoints and the ellipses in DrawResults,
    /// and empties the stored result points; OnReset uses it too.
    /// </summary>
    internal void ResetFlagsAndResults() {
        GetProject().SetEditable(false);
        GetProject().SetDeletable(false);
        GetResults().GetPoints().ClearEntries();
    }

    /// <summary>
    /// Writes a blank line, the error title and the message to the current recorder, then shows the
    /// same text in an information box. SetDocument must have run first, since GetDocument is used
    /// without a null check.
    /// </summary>
    internal void ShowMessage(string message) {
        GetDocument().WriteBlankLines(1);
        GetDocument().WriteRaw(ErrorMessages.ErrorTitle(), ActionMode.Emphasis);
        GetDocument().WriteRaw(message, ActionMode.Normal);
        AppHost.ShowErrorMessage(LogLevel3.Information, message, null, null, MessageOptions.None);
    }

    /// <summary>
    /// Deactivates each entry whose point or anchor point the network reports as absent under the
    /// given lookup flags. It only sets AllVisible to false, never back to true.
    /// </summary>
    internal void ClearFlagsForType(EntryCollection collection, LookupFlags flags) {
        foreach (AnchorPointConstraint constraint in collection.GetEntries()) {
            if (GetNetwork().IsAbsent(constraint.Point().PntId(), flags)) {
                constraint.AllVisible = false;
            }
            if (GetNetwork().IsAbsent(constraint.GetAnchorPoint(), flags)) {
                constraint.AllVisible = false;
            }
        }
    }

    /// <summary>
    /// Directions and distances are checked with position lookups, height-difference entries with
    /// height lookups.
    /// </summary>
    internal void ClearAllFlags() {
        ClearFlagsForType(GetNetwork().GetDirections(), LookupFlags.Position);
        ClearFlagsForType(GetNetwork().GetTargets(), LookupFlags.Position);
        ClearFlagsForType(GetNetwork().GetCodes(), LookupFlags.RequireHeight);
    }

    /// <summary>
    /// Switches every point record and every entry touching the point to the given state.
    /// ClearAllFlags then switches entries turned on here back off when their other end is absent
    /// from the network; point records are not rechecked.
    /// </summary>
    internal void SetPointFlags(GPntId pointId, bool active) {
        foreach (PointRecord5 record in GetNetwork().GetObservations().GetEntries()) {
            if (GPntId.AreEqual(record.Point().PntId(), pointId)) {
                record.AllVisible = active;
            }
        }
        foreach (StationAngles angles in GetNetwork().GetDirections().GetEntries()) {
            if (GPntId.AreEqual(angles.GetAnchorPoint(), pointId) || GPntId.AreEqual(angles.Point().PntId(), pointId)) {
                angles.AllVisible = active;
            }
        }
        foreach (DistancePair distance in GetNetwork().GetTargets().GetEntries()) {
            if (GPntId.AreEqual(distance.GetAnchorPoint(), pointId) || GPntId.AreEqual(distance.Point().PntId(), pointId)) {
                distance.AllVisible = active;
            }
        }
        foreach (AuxiliaryObservation observation in GetNetwork().GetCodes().GetEntries()) {
            if (GPntId.AreEqual(observation.GetAnchorPoint(), pointId) || GPntId.AreEqual(observation.Point().PntId(), pointId)) {
                observation.AllVisible = active;
            }
        }
        ClearAllFlags();
    }

    /// <summary>
    /// Decides which entries and point records take part in the next run. Entries are checked
    /// first, against the point records they name, and point records are then judged by the entries
    /// that name them, so this order must be kept. AllVisible is only ever set to false here.
    /// </summary>
    private void UpdateActiveFlags() {
        // At least one measurement set is assumed, so a count below one is stored back into the
        // options as 1.
        if (GetProject().GetOptions().DirMeasCount < 1) {
            GetProject().GetOptions().DirMeasCount = 1;
        }
        // Rank counts, per station, the directions that enter the check below as active, so it
        // starts at zero on every run.
        foreach (PointRecord4 record in GetNetwork().GetObservations().GetEntries()) {
            record.Rank = 0;
        }
        foreach (StationAngles angles in GetNetwork().GetDirections().GetEntries()) {
            if (angles.AllVisible) {
                PointRecord4 station = GetNetwork().FindObservation(angles.GetAnchorPoint(), LookupFlags.Position);
                if (station == null) {
                    angles.AllVisible = false;
                } else {
                    // The station is counted before the target is checked, so a direction later
                    // turned off for a missing target still counts. Take a station with directions
                    // to A and to an unknown B: it gets Rank 2, B's direction is turned off, and
                    // A's direction stays active.
                    station.Rank = station.Rank + 1;
                    if (station.Kind == PointType.TYPE_NONE) {
                        angles.AllVisible = false;
                    }
                }
                PointRecord4 target = GetNetwork().FindObservation(angles.Point().PntId(), LookupFlags.Position);
                if (target == null) {
                    angles.AllVisible = false;
                } else if (target.Kind == PointType.TYPE_NONE) {
                    angles.AllVisible = false;
                }
            }
        }
        // A station counted exactly once has that one direction turned off. Stations with Rank 0
        // or with two or more keep their directions as they are.
        foreach (StationAngles angles in GetNetwork().GetDirections().GetEntries()) {
            PointRecord4 station = GetNetwork().FindObservation(angles.GetAnchorPoint(), LookupFlags.Position);
            if (station != null && station.Rank == 1) {
                angles.AllVisible = false;
            }
        }
        foreach (DistancePair distance in GetNetwork().GetTargets().GetEntries()) {
            if (distance.AllVisible) {
                PointRecord4 station = GetNetwork().FindObservation(distance.GetAnchorPoint(), LookupFlags.Position);
                if (station == null) {
                    distance.AllVisible = false;
                } else if (station.Kind == PointType.TYPE_NONE) {
                    distance.AllVisible = false;
                }
                PointRecord4 target = GetNetwork().FindObservation(distance.Point().PntId(), LookupFlags.Position);
                if (target == null) {
                    distance.AllVisible = false;
                } else if (target.Kind == PointType.TYPE_NONE) {
                    distance.AllVisible = false;
                }
            }
        }
        // Height-difference entries are checked with height lookups and against the height state,
        // not the planar kind.
        foreach (AuxiliaryObservation observation in GetNetwork().GetCodes().GetEntries()) {
            if (observation.AllVisible) {
                PointRecord4 station = GetNetwork().FindObservation(observation.GetAnchorPoint(), LookupFlags.RequireHeight);
                if (station == null) {
                    observation.AllVisible = false;
                } else if (station.PointState == HeightType.HTYPE_NONE) {
                    observation.AllVisible = false;
                }
                PointRecord4 target = GetNetwork().FindObservation(observation.Point().PntId(), LookupFlags.RequireHeight);
                if (target == null) {
                    observation.AllVisible = false;
                } else if (target.PointState == HeightType.HTYPE_NONE) {
                    observation.AllVisible = false;
                }
            }
        }
        // Each point record is now judged by the entries that name it after the checks above.
        foreach (PointRecord4 record in GetNetwork().GetObservations().GetEntries()) {
            bool planarReferenced = false;
            bool planarActive = false;
            foreach (StationAngles angles in GetNetwork().GetDirections().GetEntries()) {
                if (GPntId.AreEqual(record.Point().PntId(), angles.GetAnchorPoint())) {
                    planarReferenced = true;
                    planarActive = planarActive || angles.AllVisible;
                }
                if (GPntId.AreEqual(record.Point().PntId(), angles.Point().PntId())) {
                    planarReferenced = true;
                    planarActive = planarActive || angles.AllVisible;
                }
            }
            foreach (DistancePair distance in GetNetwork().GetTargets().GetEntries()) {
                if (GPntId.AreEqual(record.Point().PntId(), distance.GetAnchorPoint())) {
                    planarReferenced = true;
                    planarActive = planarActive || distance.AllVisible;
                }
                if (GPntId.AreEqual(record.Point().PntId(), distance.Point().PntId())) {
                    planarReferenced = true;
                    planarActive = planarActive || distance.AllVisible;
                }
            }
            // A point named by no direction or distance, active or not, loses its planar kind. A
            // point named only by inactive entries keeps its kind.
            if (!planarReferenced) {
                record.SetKind(PointType.TYPE_NONE);
            }
            bool heightReferenced = false;
            bool heightActive = false;
            foreach (AuxiliaryObservation observation in GetNetwork().GetCodes().GetEntries()) {
                // Height entries are matched by anchor or source anchor; directions and distances
                // above are matched by anchor or target point.
                if (GPntId.AreEqual(record.Point().PntId(), observation.GetAnchorPoint()) || GPntId.AreEqual(record.Point().PntId(), observation.GetSourceAnchorPoint())) {
                    heightReferenced = true;
                    heightActive = heightActive || observation.AllVisible;
                }
            }
            if (!heightReferenced) {
                record.SetState(HeightType.HTYPE_NONE);
            }
            // The record stays active if at least one planar or height entry naming it is active.
            if (!planarActive && !heightActive) {
                record.AllVisible = false;
            }
        }
    }

    /// <summary>
    /// Sets the project savable only when exactly one record in the observations view has the free
    /// or Helmert kind. With 0 or 2 such records it is cleared.
    /// </summary>
    private void UpdateSavableState(SurveyDataSet data) {
        int freeCount = 0;
        foreach (PointRecord4 record in data.GetObservationsView().GetEntries()) {
            if (record.Kind == PointType.TYPE_FREE || record.Kind == PointType.TYPE_HELMERT) {
                freeCount++;
            }
        }
        if (freeCount == 1) {
            GetProject().SetSavable(true);
            return;
        }
        GetProject().SetSavable(false);
    }

    /// <summary>
    /// For a loaded project the report is forced to the simple protocol with every detail section
    /// off. This includes memory usage, which also keeps WriteStatistics from writing its table.
    /// </summary>
    private void ConfigureReportOptions() {
        if (GetProject().GetLoaded()) {
            GetProject().GetContext().SimpleProtocol = true;
            GetProject().GetContext().MeasuredDists = false; GetProject().GetContext().MeasuredDirs = false;
            GetProject().GetContext().AdjustedDists = false; GetProject().GetContext().AdjustedDirs = false;
            GetProject().GetContext().MemoryUsage = false;
            GetProject().GetContext().ShowIterations = false;
        }
    }

    /// <summary>
    /// Builds the data set handed to the adjusters from the active part of the network. The planar
    /// and height standard errors from the options become OriginX and OriginY, and the recorder
    /// becomes its message log.
    /// </summary>
    private SurveyDataSet BuildAdjustmentData() {
        SurveyDataSet data = new SurveyDataSet();
        data.MessageLog = GetDocument();
        data.OriginX = GetProject().GetOptions().StdErr;
        data.OriginY = GetProject().GetOptions().StdErrHeight;
        foreach (PointRecord4 record in GetNetwork().GetObservations().GetEntries()) {
            // Results of an earlier run are cleared on every record, active or not, before
            // anything is inserted. LogResultMatrix and CopyResultPoints therefore only see values
            // from this run.
            record.RawPosition = new GCoordinate(GCoordinate.CoordinateType.TypeX);
            record.AdjustedPosition = new GCoordinate(GCoordinate.CoordinateType.TypeY);
            record.NextPosition = new GCoordinate(GCoordinate.CoordinateType.TypeZ);
            record.PreviousPosition = new GCoordinate(GCoordinate.CoordinateType.TypeX);
            record.Geometry = new GPntGeometry(GPntGeometry.CreationFlags.None);
            if (record.AllVisible) {
                data.GetObservations().InsertEntry(record, -1);
            }
        }
        foreach (StationAngles angles in GetNetwork().GetDirections().GetEntries()) {
            if (angles.AllVisible) {
                // Keeps a second copy of the measured direction in AngleB; distances and height
                // differences are copied the same way below.
                angles.SetAngleB(angles.GetAngleA());
                data.GetDirections().InsertEntry(angles, -1);
            }
        }
        // OriginX is divided by the square root of the measurement-set count only when directions
        // exist; StdErr 0.5 with a count of 4 gives 0.25.
        if (data.GetDirections().GetCount() > 0 && GetProject().GetOptions().DirMeasCount > 0) {
            data.OriginX /= Math.Sqrt(GetProject().GetOptions().DirMeasCount);
        }
        foreach (DistancePair distance in GetNetwork().GetTargets().GetEntries()) {
            if (distance.AllVisible) {
                distance.SetSecondDistance(distance.GetFirstDistance());
                data.GetTargets().InsertEntry(distance, -1);
            }
        }
        foreach (AuxiliaryObservation observation in GetNetwork().GetCodes().GetEntries()) {
            if (observation.AllVisible) {
                observation.SetSecondHeightDifference(observation.GetFirstHeightDifference());
                data.GetCodes().InsertEntry(observation, -1);
            }
        }
        UpdateSavableState(data);
        ConfigureReportOptions();
        // Derived values are recalculated only when the options changed since they were last
        // marked unmodified; RunAdjustment and ClearInput set that mark.
        if (GetProject().GetOptions().IsModified()) {
            DeviationCalculator.RecalculateDerivedValues(data);
        }
        return data;
    }

    private void WriteStatistics() {
        // Matrix's memory statistics: the most matrices held at once, the largest matrix (bytes,
        // rows x columns) and the peak memory, then the time of the run.
        if (GetProject().GetContext().MemoryUsage) {
            TextTable table = new TextTable();
            table.SetCaption(ResourceStrings3.GetResourceText079());
            table.AddEntry(ResourceStrings3.GetResourceText075(), string.Format(CacheDecoder.LookupString(1405702408), Matrix.GetStatistics().GetWarnings()), CellFlags.Bold, CacheDecoder.LookupString(1405699377));
            table.AddEntry(ResourceStrings3.GetResourceText077(), string.Format(CacheDecoder.LookupString(1405702428), string.Format(CacheDecoder.LookupString(1405702408), Matrix.GetStatistics().GetElapsedTicks()), Matrix.GetStatistics().GetSkipped(), Matrix.GetStatistics().GetPasses()), CellFlags.Bold, CacheDecoder.LookupString(1405699377));
            table.AddEntry(ResourceStrings3.GetResourceText078(), string.Format(CacheDecoder.LookupString(1405702408), Matrix.GetStatistics().GetReadCount()), DataType.Unset, CellFlags.None);
            if (Matrix.GetStatistics().GetTimer() != null) {
                Matrix.GetStatistics().GetTimer().Stop();
                TimeSpan elapsed = Matrix.GetStatistics().GetTimer().Elapsed;
                // The timer is stopped before Elapsed is read, and milliseconds are folded into
                // the seconds, so 4 s 250 ms is written as 4.25.
                table.AddEntry(ResourceStrings3.GetResourceText076(), string.Format(CacheDecoder.LookupString(1405702504), elapsed.Hours, elapsed.Minutes, elapsed.Seconds + elapsed.Milliseconds / 1000d), DataType.Unset, CellFlags.None);
            }
            GetDocument().ApplyLayout(table, FormatOptions.Default);
        }
    }

    /// <summary>
    /// Each result starts out as failed. Disabled adjustments do not count as successful, so the run
    /// fails only when neither enabled adjustment succeeded.
    /// </summary>
    private bool RunAdjustments(SurveyDataSet data) {
        bool heightSucceeded = false;
        bool planarSucceeded = false;
        GetResults().GetPlanarResult().SetSucceeded(false);
        GetResults().GetHeightResult().SetSucceeded(false);
        if (GetProject().GetOptions().AdjustPlanar) {
            NetworkAdjustment adjustment = new NetworkAdjustment(data, GetProject(), GetDocument());
            planarSucceeded = adjustment.Execute();
            // The adjustment's state is stored even when Execute fails.
            GetResults().SetPlanarState(adjustment.State);
            GetResults().GetPlanarResult().SetSucceeded(planarSucceeded);
        }
        if (GetProject().GetOptions().AdjustHeights) {
            LevelingAdjuster leveling = new LevelingAdjuster(data, GetProject(), GetDocument());
            heightSucceeded = leveling.Execute();
            GetResults().SetHeightState(leveling.state);
            GetResults().GetHeightResult().SetSucceeded(heightSucceeded);
        }
        if (!(planarSucceeded || heightSucceeded)) {
            return false;
        }
        // The adjusted points are kept with the results of the run.
        foreach (PointRecord4 record in data.GetObservations().GetEntries()) {
            GetResults().GetPoints().InsertEntry(new PointRecord4(record.GetCalculatedPoint()), -1);
        }
        // The result matrix and statistics are written only after a successful run, before
        // RunAdjustment resets the statistics.
        LogResultMatrix(data);
        WriteStatistics();
        return true;
    }

    /// <summary>
    /// Runs only while AppHost reports running and builds one row per point record with seven
    /// columns. When the geometry is fixed, columns 0 and 1 get the planar coordinates and 3 to 5
    /// the raw, adjusted and previous position values. When it has a height, column 2 gets it and
    /// column 6 the next position. Values that are missing are not written.
    /// </summary>
    private void LogResultMatrix(SurveyDataSet data) {
        if (AppHost.GetIsRunning()) {
            Matrix matrix = new Matrix(data.CountObservations(), 7, null);
            for (int row = 0; row < data.CountObservations(); row++) {
                PointRecord4 record = data.GetObservations()[row];
                if (record.Geometry.IsFixed()) {
                    matrix[row, 0] = (double)record.Geometry.GetCoordinateA();
                    matrix[row, 1] = (double)record.Geometry.GetCoordinateB();
                    if (record.RawPosition.HasValue()) {
                        matrix[row, 3] = (double)record.RawPosition;
                    }
                    if (record.AdjustedPosition.HasValue()) {
                        matrix[row, 4] = (double)record.AdjustedPosition;
                    }
                    if (record.PreviousPosition.HasValue()) {
                        matrix[row, 5] = (double)record.PreviousPosition;
                    }
                }
                if (record.Geometry.HasCoordinateC()) {
                    matrix[row, 2] = (double)record.Geometry.GetCoordinateC();
                    if (record.NextPosition.HasValue()) {
                        matrix[row, 6] = (double)record.NextPosition;
                    }
                }
            }
            ReportBuilder2.AddMessage(matrix, CacheDecoder.LookupString(1405702514));
        }
    }

    /// <summary>
    /// Rebuilds the stored result points from every record of the run that has a geometry,
    /// replacing any points RunAdjustments inserted. Each copy takes the record's point item, the
    /// run's geometry as primary geometry and the four position values. It runs whether or not the
    /// adjustment succeeded.
    /// </summary>
    internal void CopyResultPoints(SurveyDataSet data) {
        GetResults().GetPoints().ClearEntries();
        foreach (PointRecord4 source in data.GetObservations().GetEntries()) {
            if (source.Geometry != null) {
                PointRecord4 copy = new PointRecord4();
                copy.SetPoint(source.Point().GetTypedItem());
                copy.Point().SetPrimaryGeometry(source.Geometry);
                copy.RawPosition = source.RawPosition;
                copy.AdjustedPosition = source.AdjustedPosition;
                copy.NextPosition = source.NextPosition;
                copy.PreviousPosition = source.PreviousPosition;
                GetResults().GetPoints().InsertEntry(copy, -1);
            }
        }
    }

    /// <summary>
    /// Returns false only when the source has no orientation items and the user answers Yes; the
    /// source is then shown in a viewer. Answering No continues with true.
    /// </summary>
    public bool CheckOrientationRequired(GDataSource dataSource) {
        if (dataSource.CountItems(DataObjectAttributes.Orientation) <= 0 && AppHost.ShowErrorMessage(LogLevel3.Question, ErrorMessages.MissingOrientationQuestion(), null, null, MessageOptions.YesNoWarning) == DialogResult.Yes) {
            DataSourceViewer viewer = new DataSourceViewer();
            viewer.SetDataSource(dataSource);
            viewer.Show();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Turns one measurement into up to three network entries, one each for its distance, direction
    /// and height difference, all running from the station to the measured point. It returns false
    /// as soon as a list rejects an entry, and entries added before that stay in the network.
    /// </summary>
    private bool AddMeasurement(GMeasData measurement) {
        AppHost.GetMeasurementConverter().NormalizeFace2Angles(measurement);
        if (measurement.HasDistance()) {
            DistancePair distance = new DistancePair();
            distance.SetAnchorPoint(measurement.GetStationId());
            distance.SetSourceAnchorPoint(measurement.PntId());
            distance.SetFirstDistance(measurement.GetDistance());
            // The observation's own weight is used only when it is positive and the option allows
            // it; otherwise the weight is 1. The primary value is the scaled error times 1000 over
            // the square root of the weight: 3 with weight 4 gives 3000 / 2 = 1500.
            if (measurement.GetDistanceWeight().IsPositive() && GetProject().GetOptions().UseWeightsFromObservation) {
                distance.SetSecondaryValue(measurement.GetDistanceWeight().GetWeightValue());
            } else {
                distance.SetSecondaryValue(1d);
            }
            distance.SetPrimaryValue(ComputeScaledDistance(measurement.GetDistance()) * 1000d / Math.Sqrt(distance.GetSecondaryValue()));
            if (GetNetwork().GetTargets().AddDistance(this, distance) < 0) {
                return false;
            }
        }
        if (measurement.HasDirection()) {
            StationAngles angles = new StationAngles();
            angles.SetAnchorPoint(measurement.GetStationId());
            angles.SetSourceAnchorPoint(measurement.PntId());
            angles.SetAngleA(measurement.GetDirection());
            if (measurement.GetHzWeight().IsPositive() && GetProject().GetOptions().UseWeightsFromObservation) {
                angles.SetValueB(measurement.GetHzWeight().GetWeightValue());
            } else {
                angles.SetValueB(1d);
            }
            // Same scheme for directions: the a priori error from StdDirErr is divided by the
            // square root of the weight kept in ValueB.
            angles.SetValueA(ReportBuilder2.GonToRadians(GetProject().GetOptions().StdDirErr) / Math.Sqrt(angles.GetValueB()));
            if (GetNetwork().GetDirections().UpsertEntry(angles, -3) < 0) {
                return false;
            }
        }
        if (measurement.HasHeightDifference()) {
            AuxiliaryObservation observation = new AuxiliaryObservation();
            observation.SetAnchorPoint(measurement.GetStationId());
            observation.SetSourceAnchorPoint(measurement.PntId());
            observation.SetFirstHeightDifference(measurement.GetHeightDifference());
            // Height differences get no weight here.
            if (GetNetwork().GetCodes().AddHeightDifference(this, observation) < 0) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Reads every measurement from the source into the network through AddMeasurement. A null
    /// source stops the load with false, and so does a cursor row without measurement data, which
    /// is also logged. Station rows are skipped. Other rows count only when they are orientation
    /// points or UseAllMeasurements is set, and rows with an invalid point id are skipped without
    /// error.
    /// </summary>
    private bool LoadMeasurements(GDataSource_MeasData dataSource) {
        if (dataSource == null) {
            return false;
        }
        GDataSourceCursor cursor = new GDataSourceCursor(dataSource, GDataSourceCursor.CursorTypes.SearchCursor, null);
        while (cursor.MoveNext()) {
            GMeasData measurement = cursor.GetMeasData();
            if (measurement == null) {
                Logger.Log(CacheDecoder.LookupString(1405702492), dataSource, null, Logger.LogOptions.None);
                return false;
            }
            if (!measurement.IsStationPoint()) {
                if (measurement.IsOrientationPoint() || GetProject().GetOptions().UseAllMeasurements) {
                    if (GPntId.IsValid(measurement.PntId()) && !AddMeasurement(measurement)) {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Makes sure the network holds a point record with this id, leaving an existing one as it is.
    /// Otherwise the point is looked up through the message hub and added with the free planar
    /// kind; its height state is free only when it has a height coordinate. Returns false when the
    /// point cannot be found or the insert fails.
    /// </summary>
    private bool EnsurePointRecord(GPntId pointId, KeyBinding2 binding) {
        foreach (PointRecord4 existing in GetNetwork().GetObservations().GetEntries()) {
            if (GPntId.AreEqual(existing.PointId, pointId)) {
                return true;
            }
        }
        IFullPointRecord found = AppHost.GetMessageHub().FindPoint(pointId, binding, DrawFlags.Search);
        if (found == null) {
            return false;
        }
        PointRecord4 created = new PointRecord4();
        created.SetPoint(found.GetTypedItem());
        created.SetKind(PointType.TYPE_FREE);
        if (found.HasCoordinateC()) {
            created.SetState(HeightType.HTYPE_FREE);
        } else {
            created.SetState(HeightType.HTYPE_NONE);
        }
        return GetNetwork().GetObservations().UpsertEntry(created, -3) >= 0;
    }

    /// <summary>
    /// Loads measurements into the network and runs a LevelingCommand that works from the
    /// measurement source into a data source the user picks. It stops with false at a cancelled
    /// orientation check, unmatched points, a failed load or when no target is chosen. Measurements
    /// already loaded stay in the network when the target choice is cancelled.
    /// </summary>
    public bool PushMeasurementsToDataSource(GDataSource_MeasData measurements, KeyBinding2 binding) {
        if (measurements == null) {
            return false;
        }
        // Answering Yes only records the confirmation; No does not stop the push.
        if (!AppHost.GetUserSettings().GetAdjustmentSettings().SettingConfirmed && AppHost.ShowErrorMessage(LogLevel3.Question, ErrorMessages.ConfirmSettingQuestion(), null, null, MessageOptions.YesNo) == DialogResult.Yes) {
            AppHost.GetUserSettings().GetAdjustmentSettings().SettingConfirmed = true;
        }
        if (!CheckOrientationRequired(measurements)) {
            return false;
        }
        List<IKeyedItem> unmatched;
        // A true result means some points found no match. They are listed in the question, and the
        // push stops whether or not the user opens the source.
        if (measurements.CollectMatchingPoints(out unmatched)) {
            StringBuilder text = new StringBuilder();
            foreach (IKeyedItem item in unmatched) {
                if (text.Length > 0) {
                    text.Append(CacheDecoder.LookupString(1405709714));
                }
                if (item.IsNumberAssigned()) {
                    text.Append(CacheDecoder.LookupString(1405702335));
                } else {
                    text.Append(GeometryFactory.GetDefaultFormatter().Format(item, ValueFormatter.FormatOptions.Short));
                }
            }
            string question = string.Format(ErrorMessages.UnmatchedPointsQuestion(), text.ToString());
            if (AppHost.ShowErrorMessage(LogLevel3.Warning, question, null, null, MessageOptions.YesNoWarning) == DialogResult.Yes) {
                AppHost.GetActiveDocument().OpenAccessor(measurements, null);
            }
            return false;
        }
        if (!LoadMeasurements(measurements)) {
            return false;
        }
        GDataSource target = AppHost.GetMessageHub().SelectDataSource();
        if (target == null) {
            return false;
        }
        LevelingCommand command = new LevelingCommand();
        CoordinateContext context = new CoordinateContext(command, binding);
        context.SetSilent(true);
        command.SetContext(context);
        command.GetSourceState().SetSource(measurements);
        command.GetSourceHolder().SetSource(target);
        // Without UseAllMeasurements the command processes only modified items.
        if (!GetProject().GetOptions().UseAllMeasurements) {
            command.SetFlags(CalcOptions.ModifiedOnly);
        }
        command.TryProcess(new KeyBinding2(EventKind.Execute));
        // Both ends of every entry get a point record, so the station and target lookups in
        // UpdateActiveFlags can find them. Points that cannot be found are skipped without a
        // message.
        foreach (StationAngles angles in GetNetwork().GetDirections().GetEntries()) {
            EnsurePointRecord(angles.GetAnchorPoint(), binding);
            EnsurePointRecord(angles.GetSourceAnchorPoint(), binding);
        }
        foreach (DistancePair distance in GetNetwork().GetTargets().GetEntries()) {
            EnsurePointRecord(distance.GetAnchorPoint(), binding);
            EnsurePointRecord(distance.GetSourceAnchorPoint(), binding);
        }
        foreach (AuxiliaryObservation observation in GetNetwork().GetCodes().GetEntries()) {
            EnsurePointRecord(observation.GetAnchorPoint(), binding);
            EnsurePointRecord(observation.GetSourceAnchorPoint(), binding);
        }
        target.NotifyContentsChanged();
        return true;
    }

    protected override void OnReset() {
        ResetFlagsAndResults();
    }

    /// <summary>
    /// Runs one full adjustment on a new content handle and recorder. Active flags are settled
    /// before the data set is built, because only active entries are copied into it. Returns false
    /// without adjusting when the data set has no entries or no point records.
    /// </summary>
    public bool RunAdjustment() {
        SetContent(new DocumentHandle());
        SetDocument(new PointRecorder(this));
        GetDocument().BeginRecord(null);
        UpdateActiveFlags();
        SurveyDataSet data = BuildAdjustmentData();
        if (data.GetDirections().GetCount() + data.GetTargets().GetCount() + data.GetCodes().GetCount() < 1) {
            return false;
        }
        if (data.GetObservations().GetCount() < 1) {
            return false;
        }
        // Without directions OriginX is multiplied by 10, so StdErr 0.5 becomes 5.
        if (data.GetDirections().GetCount() < 1) {
            data.OriginX *= 10d;
        }
        Matrix.GetStatistics().SetName(CacheDecoder.LookupString(1405702322));
        Matrix.GetStatistics().SetDescription(CacheDecoder.LookupString(1405702272));
        // Statistics are initialized right before the adjustments and reset right after, so
        // WriteStatistics, called inside RunAdjustments, reads them before the reset.
        Matrix.InitializeStatistics();
        bool succeeded = RunAdjustments(data);
        Matrix.ResetStatistics();
        // Drawing, copying the result points and clearing the modified mark happen whether or not
        // the adjustment succeeded.
        DrawResults(data);
        CopyResultPoints(data);
        GetProject().GetOptions().SetModified(false);
        return succeeded;
    }

    /// <summary>
    /// Maps the run result to the Success or Failed phase and returns it.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 binding) {
        if (RunAdjustment()) {
            SetPhase(CalcResult.Success);
            return true;
        }
        SetPhase(CalcResult.Failed);
        return false;
    }

    /// <summary>
    /// Draws the run into one viewer selection. It adds optional title and author labels and each
    /// active point with the changed flag, with an error ellipse when the editable flag is set and
    /// the point has a kind. Each active direction (dashed) or distance (solid) whose two ends have
    /// fixed references gets a line.
    /// </summary>
    internal void DrawResults(SurveyDataSet data) {
        ViewerCommands.BeginSelection();
        if (!string.IsNullOrWhiteSpace(GetProject().GetOptions().headerTitle)) {
            ViewerCommands.AddTextLabel(GetProject().GetOptions().headerTitle, ViewerCommands.LabelAlignment.Default);
        }
        if (!string.IsNullOrWhiteSpace(GetProject().GetOptions().headerAuthor)) {
            ViewerCommands.AddTextLabel(GetProject().GetOptions().headerAuthor, ViewerCommands.LabelAlignment.Default);
        }
        foreach (PointRecord4 record in data.GetObservations().GetEntries()) {
            if (record.IsChangedFlagX && record.AllVisible) {
                GPoint point = record.GetCalculatedPoint();
                ViewerCommands.AddPoint(point, ViewerCommands.LabelAlignment.Default, ViewerCommands.LabelPlacement.Solid);
                if (GetProject().GetEditable() && record.Kind != PointType.TYPE_NONE) {
                    ViewerCommands.AddEllipse(point.GetActiveGeometry(), record._Values.Value4, record._Values.Value5, record._Values.Value8, 1d, ViewerCommands.LabelAlignment.Ellipse, ViewerCommands.LabelPlacement.Solid);
                }
            }
        }
        foreach (StationAngles angles in data.GetDirections().GetEntries()) {
            if (angles.AllVisible) {
                PointRecord4 station = data.FindObservation(angles.GetAnchorPoint(), LookupFlags.Position);
                PointRecord4 target = data.FindObservation(angles.GetSourceAnchorPoint(), LookupFlags.Position);
                if (station == null) {
                    break;
                }
                if (target == null) {
                    break;
                }
                if (station.Reference.IsFixed() && target.Reference.IsFixed()) {
                    ViewerCommands.AddLine(station.Reference, target.Reference, ViewerCommands.LabelAlignment.Line, ViewerCommands.LabelPlacement.Dashed);
                }
            }
        }
        foreach (DistancePair distance in data.GetTargets().GetEntries()) {
            if (distance.AllVisible) {
                PointRecord4 station = data.FindObservation(distance.GetAnchorPoint(), LookupFlags.Position);
                PointRecord4 target = data.FindObservation(distance.GetSourceAnchorPoint(), LookupFlags.Position);
                if (station == null) {
                    break;
                }
                if (target == null) {
                    break;
                }
                if (station.Reference.IsFixed() && target.Reference.IsFixed()) {
                    ViewerCommands.AddLine(station.Reference, target.Reference, ViewerCommands.LabelAlignment.Line, ViewerCommands.LabelPlacement.Solid);
                }
            }
        }
        ViewerCommands.EndSelection();
    }

    /// <summary>
    /// Passes each record's point by reference to the recorder's MatchPoint and stores whatever
    /// point comes back. A Cancelled result stops the loop: records already handled keep their new
    /// points and the rest are unchanged.
    /// </summary>
    public void TransformPoints(PointRecorder2 recorder, KeyBinding2 binding) {
        foreach (PointRecord4 record in GetNetwork().GetObservations().GetEntries()) {
            GPoint point = record.Point();
            if (recorder.MatchPoint(ref point, binding) == PointRecorder2.MatchResult.Cancelled) {
                return;
            }
            record.SetPoint(point);
        }
    }

    public bool OpenFile(GPathName path) {
        if (!ProjectFileIo.SaveProject(this, path)) {
            return false;
        }
        return true;
    }
}
