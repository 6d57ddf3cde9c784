/*
 * Groups a measurement data source into stations made of rounds of face-paired observations,
 * checks them and writes them out as reports. CreateMeasurements walks one search cursor. ReadSeed
 * takes a station point and the measurements after it, BuildStation turns that seed into
 * MeasureChain rounds of PointMeasurementState entries, and ValidateGroups logs problems and
 * prunes what fails. One PointRecorder collects the log of a pass. The DrawContext skipped and
 * message counters are shared by every step and decide which closing lines are written.
 * CreateAndStore adds the station setup and hands the groups to WriteOutputs.
 */
using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed class MeasurementGrouper : SourceSearchBase
{
    /// <summary>
    /// When true, ReadSeed takes only selected measurements as anchors and members, but a station
    /// point still ends a block even when it is unselected.
    /// </summary>
    private bool useSelection;
    private bool mergeEnabled;
    /// <summary>
    /// Copied into the new GroupCollection's active flag at the start of CreateMeasurements.
    /// </summary>
    private bool rebuildRequested;

    public MeasurementGrouper()
    {
        // WriteOutputs uses the same resource string as its record title.
        SetText(ResourceStrings8.aayv());
    }

    public bool GetUseSelection()
    {
        return useSelection;
    }
    public void SetUseSelection(bool value)
    {
        useSelection = value;
    }

    public bool GetMergeEnabled()
    {
        return mergeEnabled;
    }
    public void SetMergeEnabled(bool value)
    {
        mergeEnabled = value;
    }

    public bool GetRebuildRequested()
    {
        return rebuildRequested;
    }
    public void SetRebuildRequested(bool value)
    {
        rebuildRequested = value;
    }

    /// <summary>
    /// Starts a new round for a station. The chain's data set is the face of the measurement that
    /// opens it, and that measurement becomes the chain's first point state. The chain is added to
    /// the station even when AddMeasurement refuses the measurement. That leaves an empty chain,
    /// which ValidateGroups treats as an error if it survives ClearUnused and RemoveInvalid.
    /// </summary>
    private MeasureChain AddChain(StationGroup station, GMeasData meas, PointRecorder recorder)
    {
        MeasureChain chain = new MeasureChain();
        chain.SetDataSet(meas.GetFace());
        PointMeasurementState state = new PointMeasurementState();
        if (state.AddMeasurement(meas, recorder))
        {
            chain.Items().Add(state);
        }
        station.GetGroups().Add(chain);
        return chain;
    }

    /// <summary>
    /// Reads the next station block from the cursor's current position. It first skips forward to a
    /// station point, following the selection setting, and then collects the measurements that
    /// follow until the next station point. Returns null when no anchor is left or when the anchor
    /// has no members. In the second case the anchor is consumed, and the next call starts from the
    /// following station point.
    /// </summary>
    private GroupSeed ReadSeed(GDataSourceCursor cursor)
    {
        GroupSeed seed = new GroupSeed();
        while (cursor.MoveNextFiltered())
        {
            GMeasData meas = cursor.GetMeasData();
            if (!GetUseSelection() || meas.IsSelected)
            {
                if (meas.IsStationPoint())
                {
                    seed.SetAnchor(meas);
                    break;
                }
            }
        }
        if (seed.GetAnchor() == null)
        {
            return null;
        }

        while (cursor.MoveNextFiltered())
        {
            GMeasData meas = cursor.GetMeasData();
            if (meas.IsStationPoint())
            {
                // Steps back so that the station point that ended this block is read again as the
                // anchor by the next ReadSeed call; without this step that station would be
                // skipped.
                cursor.MovePreviousFiltered();
                break;
            }
            if (!GetUseSelection() || meas.IsSelected)
            {
                seed.GetMembers().Add(meas);
            }
        }

        if (seed.GetMembers().Count <= 0)
        {
            return null;
        }
        return seed;
    }

    /// <summary>
    /// True when the member after index is the same point and the current member's face equals the
    /// chain's opening face. Always false for the last member. In BuildStation this keeps the
    /// opening point, seen again in the opening face and followed directly by itself, from starting
    /// a new round at that member.
    /// </summary>
    private bool IsFollowedBySame(GroupSeed seed, MeasureChain chain, int index)
    {
        if (index >= seed.GetMembers().Count - 1)
        {
            return false;
        }
        GMeasData current = seed.GetMembers()[index];
        GMeasData next = seed.GetMembers()[index + 1];
        if (current.PntId() == next.PntId() && current.GetFace() == chain.DataSet())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Searches the chain from its end and returns the most recent state for the measurement's
    /// point, whatever faces it holds, or null if the point is absent.
    /// </summary>
    private PointMeasurementState FindLastState(MeasureChain chain, GMeasData meas)
    {
        for (int index = chain.Items().Count - 1; index >= 0; index--)
        {
            PointMeasurementState state = chain.Items()[index];
            if (meas.PntId() == state.GetPointId())
            {
                return state;
            }
        }
        return null;
    }

    /// <summary>
    /// Like FindLastState, but returns only a state that does not yet hold the measurement's face,
    /// so that a new face reading is paired with the latest unfinished state for that point.
    /// </summary>
    private PointMeasurementState FindOpenState(MeasureChain chain, GMeasData meas)
    {
        for (int index = chain.Items().Count - 1; index >= 0; index--)
        {
            PointMeasurementState state = chain.Items()[index];
            if (meas.PntId() == state.GetPointId() && !state.IsFaceKnownFor(meas.GetFace()))
            {
                return state;
            }
        }
        return null;
    }

    /// <summary>
    /// The formatted point id is trimmed here but not in LogPointInfo.
    /// </summary>
    public static void LogPointError(PointRecorder recorder, GPntId pointId, string message)
    {
        recorder.WriteRaw(ResourceStrings8.aazq() + recorder.GetTranslator().Format(pointId, ValueFormatter.FormatOptions.Padded).Trim() + CacheDecoder.LookupString(1405699992) + message, ActionMode.Normal);
    }

    public static void LogPointInfo(PointRecorder recorder, GPntId pointId, string message)
    {
        recorder.WriteRaw(ResourceStrings8.aazp() + recorder.GetTranslator().Format(pointId, ValueFormatter.FormatOptions.Padded) + CacheDecoder.LookupString(1405699992) + message, ActionMode.Normal);
    }

    /// <summary>
    /// Names both the station and the target point, each formatted with padding by the translator.
    /// </summary>
    public static void LogPairMessage(PointRecorder recorder, GPntId stationId, GPntId pointId, string message)
    {
        recorder.WriteRaw(ResourceStrings8.aazq() + recorder.GetTranslator().Format(stationId, ValueFormatter.FormatOptions.Padded) + CacheDecoder.LookupString(1405709714) + ResourceStrings8.aazp() + recorder.GetTranslator().Format(pointId, ValueFormatter.FormatOptions.Padded) + CacheDecoder.LookupString(1405699992) + message, ActionMode.Normal);
    }

    /// <summary>
    /// Builds one station from a seed. Members with face 0 are logged and counted as skipped. The
    /// first member with a face opens a chain, and its point becomes chainPointId, the point that
    /// marks where a round starts. When that point returns, it either completes its open state or
    /// starts a new round. Any other member joins the latest state of its point that lacks its
    /// face, or is added as a new state. Returns null when no chain is built or when none survives
    /// cleanup.
    /// </summary>
    private StationGroup BuildStation(GroupSeed seed, DrawContext context, PointRecorder recorder)
    {
        recorder.WriteRaw(ResourceStrings8.aazq() + recorder.GetTranslator().Format(seed.GetAnchor().PntId(), ValueFormatter.FormatOptions.Padded).Trim(), ActionMode.Normal);
        StationGroup station = new StationGroup();
        station.SetStationId(seed.GetAnchor().PntId());
        station.SetMeasData(seed.GetAnchor().GetTypedItem());

        MeasureChain chain = null;
        GPntId chainPointId = null;
        for (int index = 0; index < seed.GetMembers().Count; index++)
        {
            GMeasData meas = seed.GetMembers()[index];
            if (meas.GetFace() == 0)
            {
                LogPointInfo(recorder, meas.PntId(), ResourceStrings8.aazl());
                context.SetSkippedCount(context.GetSkippedCount() + 1);
            }
            else if (chainPointId is null)
            {
                chain = AddChain(station, meas, recorder);
                chainPointId = meas.PntId();
            }
            else
            {
                // Example with members A1 B1 C1 C2 B2 A2 A1 B1, given as point and face. A1 opens
                // chain 1 with face 1, B1 and C1 add new states, and C2 and B2 complete their
                // states. A2 is back at A with face 2, so it completes A's open state. The second
                // A1 matches the opening face and is followed by B, so chain 2 starts.
                if (meas.PntId() == chainPointId)
                {
                    if (meas.GetFace() == chain.DataSet() && !IsFollowedBySame(seed, chain, index))
                    {
                        chain = AddChain(station, meas, recorder);
                        chainPointId = meas.PntId();
                        continue;
                    }
                    PointMeasurementState openState = FindOpenState(chain, meas);
                    if (openState != null)
                    {
                        openState.AddMeasurement(meas, recorder);
                        continue;
                    }
                    // Reached when the opening point has no state lacking this face. If its latest
                    // state already holds both faces, the point is being measured again, so a new
                    // round begins.
                    PointMeasurementState lastState = FindLastState(chain, meas);
                    if (lastState != null && lastState.IsFace1And2Known())
                    {
                        chain = AddChain(station, meas, recorder);
                        chainPointId = meas.PntId();
                        continue;
                    }
                }
                // Reached for any point other than the opening one, and for the opening point when
                // none of the cases above applied.
                if (chain != null)
                {
                    PointMeasurementState target = FindOpenState(chain, meas);
                    if (target != null && target.IsFaceKnownFor(meas.GetFace()))
                    {
                        target = null;
                    }
                    if (target == null)
                    {
                        target = new PointMeasurementState();
                        chain.Items().Add(target);
                    }
                    target.AddMeasurement(meas, recorder);
                }
            }
        }

        // This only happens when every member had face 0, because any other member opens a chain
        // when none exists yet.
        if (station.GetGroups().Count == 0)
        {
            recorder.WriteRaw(ResourceStrings8.aazi(), ActionMode.Normal);
            recorder.WriteBlankLines(1);
            return null;
        }
        station.ClearUnused();
        station.RemoveInvalid();
        // Cleanup may remove every chain, and the station is then dropped without a further
        // message. A returned station therefore always has at least one chain, which
        // ValidateGroups relies on when it reads GetGroups()[0].
        if (station.GetGroups().Count == 0)
        {
            return null;
        }
        station.CopyMissing();

        // maxPoints is the largest number of points in a round. For chains where HasSameEndpoints
        // holds, the repeated point is counted once, so a closed round of 4 items counts as 3.
        // closedChains counts those closed rounds.
        int maxPoints = 0;
        int closedChains = 0;
        foreach (MeasureChain item in station.GetGroups())
        {
            if (item.HasSameEndpoints())
            {
                closedChains++;
            }
            int pointCount = item.Items().Count;
            if (item.HasSameEndpoints())
            {
                pointCount--;
            }
            if (pointCount > maxPoints)
            {
                maxPoints = pointCount;
            }
        }
        recorder.WriteRaw(string.Format(ResourceStrings8.aazr(), maxPoints, station.GetGroups().Count, closedChains), ActionMode.Normal);
        recorder.WriteBlankLines(1);
        return station;
    }

    /// <summary>
    /// Compares target heights across the matching observations of each point in the station's
    /// current group. Only auto-result matches set or test the reference. The first target height
    /// found, face 1 before face 2, becomes the reference for all remaining matches of that point.
    /// Any match whose height differs exactly, with no tolerance, is logged and loses its
    /// auto-result flag. For example, with 1.50 on both faces of the first match and 1.55 on the
    /// second match, the second is flagged.
    /// </summary>
    private void CheckHeights(StationGroup station, DrawContext context, PointRecorder recorder)
    {
        foreach (PointMeasurementState current in station.GetCurrentGroup().Items())
        {
            List<PointMeasurementState> matches = station.FindMatches(current);
            GHeight height = default(GHeight);
            foreach (PointMeasurementState match in matches)
            {
                bool differs = false;
                if (match.IsResultAuto())
                {
                    if (match.GetFacePoints1().GetMeasurement().HasTargetHeight() && !height.IsReady())
                    {
                        height = match.GetFacePoints1().GetMeasurement().GetTargetHeight();
                    }
                    if (match.GetFacePoints2().GetMeasurement().HasTargetHeight() && !height.IsReady())
                    {
                        height = match.GetFacePoints2().GetMeasurement().GetTargetHeight();
                    }
                    if (match.GetFacePoints1().GetMeasurement().HasTargetHeight() && (double)match.GetFacePoints1().GetMeasurement().GetTargetHeight() != (double)height)
                    {
                        differs = true;
                    }
                    if (match.GetFacePoints2().GetMeasurement().HasTargetHeight() && (double)match.GetFacePoints2().GetMeasurement().GetTargetHeight() != (double)height)
                    {
                        differs = true;
                    }
                    if (differs)
                    {
                        LogPairMessage(recorder, station.GetStationId(), match.GetPointId(), ResourceStrings8.aazk());
                        context.SetMessageCount(context.GetMessageCount() + 1);
                        match.SetIsResultAuto(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks each station after CheckHeights and prunes what fails. An empty chain stops
    /// validation at once and returns false, leaving the collection partly pruned. A chain is
    /// logged and loses its explicit flag if it has fewer than 2 states, or fewer than 3 when
    /// closed, or if it does not start at the first chain's first point. States missing a face are
    /// logged. Afterwards, states without auto result, inactive chains and stations without
    /// override are removed.
    /// </summary>
    public bool ValidateGroups(GroupCollection groups, DrawContext context, PointRecorder recorder)
    {
        bool consistent = true;
        foreach (StationGroup station in groups.GetGroups())
        {
            CheckHeights(station, context, recorder);
            GPntId closingPointId = null;
            if (station.GetGroups()[0].Items().Count == 0)
            {
                recorder.WriteRaw(string.Format(ResourceStrings8.aazn(), recorder.GetTranslator().Format(station.GetStationId(), ValueFormatter.FormatOptions.Padded)), ActionMode.Normal);
                return false;
            }
            GPntId firstPointId = station.GetGroups()[0].Items()[0].GetPointId();
            foreach (MeasureChain chain in station.GetGroups())
            {
                if (chain.Items().Count == 0)
                {
                    recorder.WriteRaw(string.Format(ResourceStrings8.aazn(), recorder.GetTranslator().Format(station.GetStationId(), ValueFormatter.FormatOptions.Padded)), ActionMode.Normal);
                    return false;
                }
                // closingPointId is taken from the first closed chain met. States in earlier
                // chains are checked while it is still null, so they never make the result
                // inconsistent.
                if (chain.HasSameEndpoints() && closingPointId is null)
                {
                    closingPointId = chain.Items()[0].GetPointId();
                }
                if (chain.Items().Count < 2 || chain.HasSameEndpoints() && chain.Items().Count < 3)
                {
                    chain.SetExplicitFlag(false);
                    LogPointError(recorder, station.GetStationId(), ResourceStrings8.aazf());
                    context.SetMessageCount(context.GetMessageCount() + 1);
                }
                if (chain.Items()[0].GetPointId() != firstPointId)
                {
                    chain.SetExplicitFlag(false);
                    LogPointError(recorder, station.GetStationId(), ResourceStrings8.aazj());
                    context.SetMessageCount(context.GetMessageCount() + 1);
                }
                foreach (PointMeasurementState state in chain.Items())
                {
                    if (!state.GetFacePoints1().HasMeasurement())
                    {
                        LogPairMessage(recorder, station.GetStationId(), state.GetPointId(), ResourceStrings8.aazg());
                        context.SetMessageCount(context.GetMessageCount() + 1);
                    }
                    if (!state.GetFacePoints2().HasMeasurement())
                    {
                        LogPairMessage(recorder, station.GetStationId(), state.GetPointId(), ResourceStrings8.aazh());
                        context.SetMessageCount(context.GetMessageCount() + 1);
                    }
                    // A flagged state whose point differs from the closing point makes the whole
                    // result false, but validation goes on so that every message is still logged.
                    if (state.GetIsFlagged() && closingPointId != null && closingPointId != state.GetPointId())
                    {
                        consistent = false;
                    }
                }
                // Removes the states whose auto result is off, including those that CheckHeights
                // switched off.
                chain.Items().RemoveAll(state => !state.IsResultAuto());
            }
            station.GetGroups().RemoveAll(chain => !chain.IsActive());
        }
        groups.GetGroups().RemoveAll(station => !station.GetHasOverride());
        return consistent;
    }

    /// <summary>
    /// Runs a full grouping pass and shows its log. The recorder is registered with ItemRegistry
    /// and receives every message of the pass. The do-while loop reads seeds until the cursor is
    /// after its end, and each seed yields at most one station. When ValidateGroups returns false,
    /// the log is shown and null is returned.
    /// </summary>
    public GroupCollection CreateMeasurements(GDataSource dataSource, DrawContext context)
    {
        PointRecorder recorder = new PointRecorder();
        ItemRegistry.Upsert(recorder);
        recorder.BeginRecord(ResourceStrings8.aazd());
        recorder.WriteMessage(ResourceStrings8.aazm());

        GroupCollection groups = new GroupCollection();
        groups.SetIsActive(GetRebuildRequested());

        GDataSourceCursor cursor = new GDataSourceCursor(dataSource, GDataSourceCursor.CursorTypes.SearchCursor, null);
        do
        {
            GroupSeed seed = ReadSeed(cursor);
            if (seed != null)
            {
                StationGroup station = BuildStation(seed, context, recorder);
                if (station != null)
                {
                    groups.GetGroups().Add(station);
                }
            }
        } while (!cursor.IsAfterEnd());

        // The same closing line is written here when no point was skipped, and again below when no
        // message was counted.
        if (context.GetSkippedCount() <= 0)
        {
            recorder.WriteRaw(ResourceStrings8.aazo(), ActionMode.Normal);
            recorder.WriteBlankLines(1);
        }
        recorder.WriteMessage(ResourceStrings8.aaze());
        if (!ValidateGroups(groups, context, recorder))
        {
            ReportManager.ShowReportManagerForSource(recorder);
            return null;
        }
        if (context.GetMessageCount() <= 0)
        {
            recorder.WriteRaw(ResourceStrings8.aazo(), ActionMode.Normal);
        }
        recorder.WriteBlankLines(1);
        ReportManager.ShowReportManagerForSource(recorder);
        return groups;
    }

    /// <summary>
    /// Loads the theodolite station setup from user settings into the context before
    /// groups.ApplyTo, so that WriteOutputs can read it back through context.GetStationSetup(). The
    /// output report gets its own new recorder, separate from the grouping log.
    /// </summary>
    public GroupCollection CreateAndStore(GDataSource dataSource, DrawContext context)
    {
        GroupCollection groups = CreateMeasurements(dataSource, context);
        if (groups == null)
        {
            return null;
        }
        StationSetup setup = AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings();
        context.SetStationSetup(setup);
        groups.ApplyTo(context);
        WriteOutputs(groups, setup, context, new PointRecorder());
        return groups;
    }

    /// <summary>
    /// Writes the final report. It starts with an angle report from the setup. Then, for each
    /// station, it writes a heading, WriteBothTables and the rows of every point state of every
    /// chain, followed by the station details. A second pass writes linked observations only for
    /// points of the current group with more than one match, with the current state's result as the
    /// selected item. The report ends with the station summary and is then shown.
    /// </summary>
    public void WriteOutputs(GroupCollection groups, StationSetup setup, DrawContext context, PointRecorder recorder)
    {
        recorder.BeginRecord(ResourceStrings8.aayv());
        ReportWriter.WriteAngleReport(setup, recorder);
        recorder.WriteBlankLines(1);

        foreach (StationGroup station in groups.GetGroups())
        {
            recorder.AppendText(ResourceStrings8.aazq() + recorder.GetTranslator().Format(station.GetStationId(), ValueFormatter.FormatOptions.Padded).Trim(), ActionMode.Heading);
            ReportWriter.WriteBothTables(recorder);
            foreach (MeasureChain chain in station.GetGroups())
            {
                foreach (PointMeasurementState state in chain.Items())
                {
                    ReportWriter.WriteMeasurementRows(recorder, state);
                }
            }
        }
        ReportWriter.WriteStationDetails(context.GetStationSetup(), context.GetStoreSet(), recorder);

        // One StyleSet is shared by every linked-observation block written below.
        StyleSet styles = new StyleSet();
        foreach (StationGroup station in groups.GetGroups())
        {
            foreach (PointMeasurementState current in station.GetCurrentGroup().Items())
            {
                List<PointMeasurementState> matches = station.FindMatches(current);
                List<Item2> items = new List<Item2>();
                foreach (PointMeasurementState match in matches)
                {
                    items.Add(new Item2(match.GetResultPoints3().GetMeasurement()));
                }
                if (matches.Count > 1)
                {
                    DocumentSelection selection = new DocumentSelection();
                    selection.SetSelected(new Item2(current.GetResultPoints3().GetMeasurement()));
                    selection.SetItems(items);
                    MeasurementSet2 measurements = new MeasurementSet2(selection.GetSelected().Measurement);
                    ReportWriter.WriteLinkedObservations(selection, measurements, styles, recorder);
                }
            }
        }
        ReportWriter.WriteStationSummary(context.GetStationSetup(), context.GetSummaryStoreSet(), recorder);
        ReportManager.ShowReportManagerForSource(recorder);
    }

    /// <summary>
    /// Holds the station point that starts a block and the measurements read after it, up to the
    /// next station point.
    /// </summary>
    private sealed class GroupSeed
    {
        private GMeasData anchor;
        private List<GMeasData> members = new List<GMeasData>();

        public GroupSeed()
        {
        }

        public GMeasData GetAnchor()
        {
            return anchor;
        }

        public void SetAnchor(GMeasData value)
        {
            anchor = value;
        }

        public List<GMeasData> GetMembers()
        {
            return members;
        }

        public void SetMembers(List<GMeasData> value)
        {
            members = value;
        }
    }
}
