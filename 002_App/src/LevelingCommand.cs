/*
 * Computes coordinates and heights for the measurement records of a source data set and stores
 * them into a target data set, optionally writing result tables as it goes. ProcessCore checks
 * both sources and then calls RunPass up to five times over the source. Each pass walks the
 * records in order and treats a station record as the start of a group: stations go to
 * ProcessStation and the records after them to ProcessObservation, for polar points or direction
 * intersections; when the SimpleHeights flag is set, every record goes to ProcessSimpleHeight
 * instead. A shared MeasurementState carries the cursor, the per-station StationAdjustment list,
 * the abort flag and a PointSnapshot counter whose third value counts records not yet marked with
 * the temporary Used attribute. Passes repeat while a later pass still adds points and unused
 * records remain, and progress is reported through ResultCallback whenever the counter changes.
 */
using System.Collections.Generic;
using System.Linq;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using SourceKind = Zalsatra.Core.Data.DataSource.GDataSource.SourceKind;

public sealed partial class LevelingCommand : DrawingElement
{
    /// <summary>
    /// Set by ScanMeasurementTypes when any scanned record has a zenith angle; WriteColumnHeaders
    /// reads it to flag the observation table's zenith-angle column.
    /// </summary>
    private bool hasZenithAngles;
    /// <summary>
    /// Set by ScanMeasurementTypes when any scanned record has a height difference;
    /// WriteColumnHeaders reads it to flag the height-difference column.
    /// </summary>
    private bool hasHeightDifferences;
    /// <summary>
    /// Station point of the group being processed. ResolvePoint sets it in ProcessStation,
    /// PrepareStation falls back to the group's own station, AdjustStation sets the adjusted
    /// result, and in the height mode ProcessHeightMeasurement sets it. Each later station record
    /// overwrites it.
    /// </summary>
    private GPoint currentPoint;
    /// <summary>
    /// Height of the instrument in the height mode: the station Z plus the station record's height
    /// above mark. For example, Z 100.00 and 1.55 give 101.55. The non-station records that follow
    /// use it while the group stays open.
    /// </summary>
    private double instrumentLevel;
    /// <summary>
    /// Optional progress handler; RaiseResultCallback passes it the shared PointSnapshot counter
    /// each time stations, points or remaining counts change.
    /// </summary>
    internal ResultHandler ResultCallback;
    private readonly int index = 1;
    private readonly string text = Messages.Message158();
    /// <summary>
    /// Input source, plus the selected-only and selection-reset options read during the run.
    /// </summary>
    private readonly SourceState sourceState = new SourceState();
    /// <summary>
    /// Holds the target source into which every computed coordinate is stored.
    /// </summary>
    private readonly SourceHolder sourceHolder = new SourceHolder();

    public LevelingCommand()
    {
    }

    public override int GetIndex() => index;

    public override string GetText() => text;

    internal SourceState GetSourceState() => sourceState;

    internal SourceHolder GetSourceHolder() => sourceHolder;

    /// <summary>
    /// Decides whether rows are written to the result tables. The setting is read afresh from the
    /// display settings on each call rather than cached.
    /// </summary>
    public bool IsSnapshotEnabled() => AppHost.GetUserSettings().GetDisplaySettings().ShowResultTables;

    private bool HasZenithAngles() => hasZenithAngles;

    private void SetHasZenithAngles(bool value) => hasZenithAngles = value;

    private bool HasHeightDifferences() => hasHeightDifferences;

    private void SetHasHeightDifferences(bool value) => hasHeightDifferences = value;

    /// <summary>
    /// True when the scan found either kind of vertical measurement.
    /// </summary>
    private bool HasVerticalData() => HasHeightDifferences() || HasZenithAngles();

    /// <summary>
    /// Finds which vertical measurement kinds occur in the records the passes will visit, only
    /// selected ones in selected-only mode. Both flags are cleared first so a rerun reflects the
    /// current data, and the loop stops once both are found because nothing further can change
    /// them.
    /// </summary>
    private void ScanMeasurementTypes()
    {
        SetHasHeightDifferences(false);
        SetHasZenithAngles(false);
        GDataSourceCursor cursor = new GDataSourceCursor(GetSourceState().GetSource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        if (GetSourceState().IsSelectedOnly())
        {
            cursor.AddSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
        }

        while (cursor.MoveNext())
        {
            GMeasData m = cursor.GetMeasData();
            if (m.HasHeightDifference())
            {
                SetHasHeightDifferences(true);
            }
            if (m.HasZenithAngle())
            {
                SetHasZenithAngles(true);
            }
            if (HasHeightDifferences() && HasZenithAngles())
            {
                break;
            }
        }
    }

    /// <summary>
    /// Handles one record in the height mode and returns -1 to abort, 0 when nothing was stored and
    /// 1 when a height was stored. A station record opens the group only if its point has a height
    /// coordinate and the record has an instrument height. Later non-station records are used only
    /// while the group is open, and their height is the converted value plus instrumentLevel:
    /// 101.55 and -2.30 give 99.25.
    /// </summary>
    private int ProcessHeightMeasurement(MeasurementState l, GMeasData m)
    {
        if (m == null)
        {
            return -1;
        }

        // Whenever the options report IsEnabled the result is -1. ProcessSimpleHeight also checks
        // this after each record.
        if (l.GetOptions().IsEnabled())
        {
            return -1;
        }

        // Any station record first closes the previous group. Records after a station lacking a
        // height or an instrument height are then ignored instead of being offset by the old
        // instrumentLevel.
        if (m.MatchesFilter(AttributeFilter.Station))
        {
            l.SetGroupOpen(false);
        }

        GPoint r = AppHost.GetMessageHub().ResolvePoint(m.PntId(), l.GetOptions(), DrawFlags.None);

        // An unresolved point is built from the measurement record itself so that a height can
        // still be stored for it.
        if (r == null)
        {
            r = new GPoint(m);
        }

        if (m.MatchesFilter(AttributeFilter.Station))
        {
            if (r.HasCoordinateC() && m.IsInstrumentHeightSet())
            {
                currentPoint = r;
                instrumentLevel = (double)((GHeight)currentPoint.GetZValue() + m.GetHeightAboveMark());

                // The group stays open, and instrumentLevel stays in force, for the following
                // records until the next station record.
                l.SetGroupOpen(true);
                // Writes the one-row instrument table, then the header of the height table that
                // this group's records append to.
                GetReference().WriteBlankLines(1);
                GetReference().WriteRaw(Messages.Message087(), ActionMode.None);
                GetReference().TryWriteRow((ColumnDescriptor)Messages.Message086(), null);
                GetReference().SetFieldKind(InstrumentField.PntId, ColumnKind.PntId, null);
                GetReference().SetFieldKind(InstrumentField.X, ColumnKind.Coord_X, null);
                GetReference().SetFieldKind(InstrumentField.Y, ColumnKind.Coord_Y, null);
                GetReference().SetFieldKind(InstrumentField.Z, ColumnKind.Coord_Z, null);
                GetReference().SetFieldKind(InstrumentField.InstrumentHeight, ColumnKind.HeightDifference, null);
                GetReference().SetFieldKind(InstrumentField.InstrumentLevel, ColumnKind.Coord_Z, null);
                GetReference().WriteRecords(ActionMode.Append);

                GetReference().AddMeasurement(currentPoint, SurveyTable.UpdateMode.None);
                GetReference().SetValue(InstrumentField.InstrumentHeight, m.GetHeightAboveMark());
                GetReference().SetValue(InstrumentField.InstrumentLevel, instrumentLevel);
                GetReference().FlushRecords(null);

                GetReference().WriteBlankLines(1);
                GetReference().WriteRaw(Messages.Message068(), ActionMode.None);
                GetReference().TryWriteRow((ColumnDescriptor)Messages.Message085(), null);
                GetReference().SetFieldKind(HeightResultField.PntId, ColumnKind.PntId, null);
                GetReference().SetFieldKind(HeightResultField.X, ColumnKind.Coord_X, null);
                GetReference().SetFieldKind(HeightResultField.Y, ColumnKind.Coord_Y, null);
                GetReference().SetFieldKind(HeightResultField.Z, ColumnKind.Coord_Z, null);
                GetReference().SetFieldKind(HeightResultField.DhMeas, ColumnKind.HeightDifference, null);
                GetReference().SetFieldKind(HeightResultField.SignalHeight, ColumnKind.HeightDifference, null);
                GetReference().SetFieldKind(HeightResultField.DhPointToPoint, ColumnKind.HeightDifference, null);
                GetReference().WriteRecords(ActionMode.Append);
            }

            // Station records never count as stored heights, whether or not the group opened.
            return 0;
        }

        if (!l.IsGroupOpen())
        {
            return 0;
        }

        // Height relative to the instrument level, since instrumentLevel is added below. When it
        // is not ready the record is skipped with result 0.
        GHeight t = AppHost.GetMeasurementConverter().GetHeightOrReport(this, m, CalcOptions.None);

        if (!t.IsReady())
        {
            return 0;
        }

        t += (GHeight)instrumentLevel;

        // Difference between the point's old height and the new one; it is known only when the
        // point already had a height. For example, old 99.20 and new 99.25 give -0.05.
        double? x = null;

        if (r.HasCoordinateC())
        {
            x = (double)((GHeight)r.GetZValue() - t);
            r.SetZValue((double)t);

            // An existing height is overwritten in place, keeping the point's attributes. A
            // failing store returns -1, which makes the caller abort.
            if (!AppHost.GetMessageHub().StoreCoordinateInSource(r, GetSourceHolder().GetSource(), SourceKind.UpdateExisting | SourceKind.KeepAttributes, null, this, null, null))
            {
                return -1;
            }
        }
        else
        {
            r.SetZValue((double)t);

            // A point without a previous height is stored with no update options.
            if (!AppHost.GetMessageHub().StoreCoordinateInSource(r, GetSourceHolder().GetSource(), SourceKind.None, null, this, null, null))
            {
                return -1;
            }
        }

        GetReference().AddMeasurement(r, SurveyTable.UpdateMode.None);
        // Subtracting instrumentLevel again recovers the converted difference for the table, -2.30
        // in the example above.
        GetReference().SetValue(HeightResultField.DhMeas, t - (GHeight)instrumentLevel);
        GetReference().SetValue(HeightResultField.SignalHeight, m.GetHeightAboveMark());
        // The point-to-point column stays empty for points that had no previous height.
        if (x.HasValue)
        {
            GetReference().SetValue(HeightResultField.DhPointToPoint, x.Value);
        }
        GetReference().FlushRecords(null);

        return 1;
    }

    /// <summary>
    /// Hands the counter to the handler when one is attached. Without a handler the progress report
    /// is dropped and the run continues unchanged.
    /// </summary>
    internal void RaiseResultCallback(PointSnapshot l)
    {
        if (ResultCallback != null)
        {
            ResultCallback(l);
        }
    }

    /// <summary>
    /// Writes the header row and column kinds of the observation or intersection table, in the
    /// order of the field enums below, and then starts appending records. Any other style writes no
    /// header but still calls WriteRecords.
    /// </summary>
    private void WriteColumnHeaders(LineStyle l)
    {
        if (l == LineStyle.Observations)
        {
            GetReference().TryWriteRow((ColumnDescriptor)Messages.Message165(), null);
            GetReference().SetFieldKind(ObservationField.PntId, ColumnKind.PntId, null);
            GetReference().SetFieldKind(ObservationField.HzAngle, ColumnKind.HzAngle, null);
            GetReference().SetFieldKind(ObservationField.ZAngle, ColumnKind.ZAngle, null);
            GetReference().SetFieldKind(ObservationField.HeightDiff, ColumnKind.HeightDifference, null);
            GetReference().SetFieldKind(ObservationField.Signal, ColumnKind.SignalHeight, null);
            GetReference().SetFieldKind(ObservationField.Distance, ColumnKind.Distance, null);
            GetReference().SetFieldKind(ObservationField.X, ColumnKind.Coord_X, null);
            GetReference().SetFieldKind(ObservationField.Y, ColumnKind.Coord_Y, null);
            GetReference().SetFieldKind(ObservationField.Z, ColumnKind.Coord_Z, null);
            GetReference().SetFieldKind(ObservationField.Code, ColumnKind.Code, null);

            // All four vertical columns are flagged unless debug output is on and the scan found
            // vertical data. The two checks below also flag each measured column whose kind did
            // not occur at all.
            if (!IsDebugEnabled(CalcOptions.None) || !HasVerticalData())
            {
                GetReference().SetFieldFlag(ObservationField.ZAngle, true, null);
                GetReference().SetFieldFlag(ObservationField.HeightDiff, true, null);
                GetReference().SetFieldFlag(ObservationField.Signal, true, null);
                GetReference().SetFieldFlag(ObservationField.Z, true, null);
            }

            if (!HasHeightDifferences())
            {
                GetReference().SetFieldFlag(ObservationField.HeightDiff, true, null);
            }

            if (!HasZenithAngles())
            {
                GetReference().SetFieldFlag(ObservationField.ZAngle, true, null);
            }
        }
        else if (l == LineStyle.Intersection)
        {
            GetReference().TryWriteRow((ColumnDescriptor)Messages.Message164(), null);
            GetReference().SetFieldKind(StationLinkField.PntId, ColumnKind.PntId, null);
            GetReference().SetFieldKind(StationLinkField.StnId1, ColumnKind.PntId, null);
            GetReference().SetFieldKind(StationLinkField.StnId2, ColumnKind.PntId, null);
            GetReference().SetFieldKind(StationLinkField.Hz1, ColumnKind.HzAngle, null);
            GetReference().SetFieldKind(StationLinkField.Hz2, ColumnKind.HzAngle, null);
            GetReference().SetFieldKind(StationLinkField.Dz, ColumnKind.HeightDifference, null);
            GetReference().SetFieldKind(StationLinkField.Code, ColumnKind.Code, null);
        }

        GetReference().WriteRecords(ActionMode.Append);
    }

    /// <summary>
    /// After a station adjustment is computed, marks the source records behind its visible
    /// observations as Used so that later passes skip them. For each observation with a valid
    /// engine id it walks a cursor built from the current one and stops at the next station record,
    /// so only records of this station are matched. Each newly marked record lowers the counter's
    /// remaining value by one and reports progress.
    /// </summary>
    private void MarkStationObservationsUsed(GDataSourceCursor l, StationAdjustment m, PointSnapshot r)
    {
        foreach (MeasureErrorState observation in m.Observations.Where(o => o.AllVisible))
        {
            if (observation.GetMeasData().GetEngineId().IsValid())
            {
                GDataSourceCursor t = new GDataSourceCursor(l);
                while (t.MoveNext())
                {
                    if (t.GetCurrent().MatchesFilter(AttributeFilter.Station))
                    {
                        break;
                    }

                    // The Used check keeps a record that is already marked from being counted
                    // twice.
                    if (observation.GetMeasData().HasSameStorageEngineId(t.GetCurrent()) &&
                        !t.GetCurrent().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
                    {
                        t.SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
                        r.SetThirdValue(r.GetThirdValue() - 1L);
                        RaiseResultCallback(r);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaves selected only the records that no pass consumed: Used records are unselected and all
    /// others selected. This covers the whole source, whatever the selected-only option.
    /// </summary>
    private void UpdateIncludeFlags(GDataSource l)
    {
        GDataSourceCursor m = new GDataSourceCursor(l, GDataSourceCursor.CursorTypes.SearchCursor, null);
        while (m.MoveNext())
        {
            if (m.GetCurrent().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
            {
                m.Select(GDataObject.ElementSelectionStates.Unselected, ObjectFlags.None);
            }
            else
            {
                m.Select(GDataObject.ElementSelectionStates.Selected, ObjectFlags.None);
            }
        }
    }

    /// <summary>
    /// Wraps ProcessHeightMeasurement for the pass loop and returns false to stop the pass when it
    /// aborts. The counter's first and second values count stations and other records the first
    /// time each is seen. The added count rises only for stored heights, and every record is then
    /// marked Used and removed from the remaining count.
    /// </summary>
    private bool ProcessSimpleHeight(MeasurementState l, GMeasData m)
    {
        int r = ProcessHeightMeasurement(l, m);
        if (r < 0)
        {
            l.SetAborted(true);
            return false;
        }

        // Counting only unmarked records keeps stations that are revisited in later passes from
        // being counted again.
        if (!l.GetCursor().GetCurrent().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
        {
            if (m.MatchesFilter(AttributeFilter.Station))
            {
                PointSnapshot counter = l.GetCounter();
                counter.SetFirstValue(counter.GetFirstValue() + 1L);
            }
            else
            {
                PointSnapshot counter = l.GetCounter();
                counter.SetSecondValue(counter.GetSecondValue() + 1L);
            }
        }

        if (r > 0)
        {
            l.SetAddedCount(l.GetAddedCount() + 1);
        }

        // Checked again after processing so that the record is not marked Used once the run is to
        // stop.
        if (l.GetOptions().IsEnabled())
        {
            l.SetAborted(true);
            return false;
        }

        if (!l.GetCursor().GetCurrent().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
        {
            l.GetCursor().SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
            PointSnapshot counter = l.GetCounter();
            counter.SetThirdValue(counter.GetThirdValue() - 1L);
            RaiseResultCallback(l.GetCounter());
        }

        return true;
    }

    /// <summary>
    /// Chooses the StationAdjustment for the station record at the cursor and leaves the group open
    /// only if that adjustment is computed. From the second pass on, the group stored for this
    /// station number in an earlier pass is reused when it is computed. Otherwise one is built from
    /// the cursor and finished through FinishStation, or, when nothing can be built, an empty group
    /// carrying only the station id is created.
    /// </summary>
    private void PrepareStation(MeasurementState l, GMeasData m)
    {
        ViewerCommands.ResetDocument(null);
        l.SetCurrentGroup(null);
        // GetGroupCount counts completed passes here, so this branch runs only in later passes,
        // when the groups list already holds one entry per station.
        if (l.GetGroupCount() > 0)
        {
            l.SetCurrentGroup(l.GetGroups()[l.GetGroupIndex() - 1]);

            if (!l.GetCurrentGroup().GetIsComputed())
            {
                l.SetCurrentGroup(null);
            }
        }

        if (l.GetCurrentGroup() == null)
        {
            // A clone is passed so that FromCursor gets its own cursor object instead of the pass
            // cursor.
            GDataSourceCursor r = l.GetCursor().Clone();
            l.SetCurrentGroup(StationAdjustment.FromCursor(r, l.GetOptions(), null, GetFlags2()));
            if (l.GetCurrentGroup() == null)
            {
                l.SetCurrentGroup(new StationAdjustment());
                l.GetCurrentGroup().GetStation().SetPntId(m.PntId().GetPointId());
                l.GetCurrentGroup().SetParent(this);
            }
            else
            {
                l.GetCurrentGroup().SetParent(this);
                FinishStation(l);
            }

            // On the first pass groups are appended in station order, so groups[groupIndex - 1]
            // matches the station numbered by RunPass; later passes replace that slot. Both cases
            // depend on every pass visiting the same stations in the same order.
            if (l.GetGroupCount() == 0)
            {
                l.GetGroups().Add(l.GetCurrentGroup());
            }
            else
            {
                l.GetGroups()[l.GetGroupIndex() - 1] = l.GetCurrentGroup();
            }
        }

        // A station point that ProcessStation looked up is kept; otherwise the group's own station
        // is used.
        if (currentPoint == null)
        {
            currentPoint = l.GetCurrentGroup().GetStation();
        }
        // A group that was built but not computed stays closed, so ProcessObservation ignores the
        // records after it.
        l.SetGroupOpen(l.GetCurrentGroup().GetIsComputed());
    }

    /// <summary>
    /// Tries a free-station adjustment for a station whose point was not found. It runs only when
    /// batch free-station calculation is on and the group has more than one enabled observation.
    /// With batch editing on, the station editor dialog comes first and may change the adjustment
    /// mode. On success the adjusted point becomes currentPoint, is stored in the target, counted
    /// as added, and the group is finished and written back to its slot. The result tells whether
    /// the adjustment succeeded.
    /// </summary>
    private bool AdjustStation(MeasurementState l, GMeasData m)
    {
        bool adjusted = false;

        if (AppHost.GetUserSettings().GetCalculationSettings().BatchCalcFreeStations)
        {
            l.GetCounter().SetFirstPoint(l.GetCurrentGroup().GetStation().PntId());
            l.GetCounter().SetConfig(LineStyle.HeightTransfer);
            RaiseResultCallback(l.GetCounter());

            if (l.GetCurrentGroup().CountEnabled() > 1)
            {
                AdjustmentTool.AdjustmentMode mode = AppHost.GetUserSettings().GetCalculationSettings().CalcFreeStationAdjustmentType;

                if (AppHost.GetUserSettings().GetCalculationSettings().BatchEditOrs)
                {
                    StationEditorPage page = new StationEditorPage();
                    page.SetMode(StationEditorPage.ImportMode.Adjustment);
                    StationAdjustment group = l.GetCurrentGroup();
                    group.SetFlags(group.GetFlags2() | CalcOptions.Interactive);
                    page.controller.GetContext2().SetAdjustment(l.GetCurrentGroup());
                    page.controller.GetContext2().SetMode(mode);
                    page.controller.SetFlags(CalcOptions.Interactive);
                    page.AttachHandlers();
                    page.SetStationHeight(m.PntId(), m.GetHeightAboveMark());
                    page.OnInitialize(null);
                    page.OnViewChanged(new BuildNode(EventKind.Calculation));

                    page.ShowDialog();

                    // Any result other than an explicit true, including a dialog closed without a
                    // choice, aborts the whole run.
                    if (page.DialogResult != true)
                    {
                        l.SetAborted(true);
                        return false;
                    }

                    // The mode chosen in the dialog replaces the configured one for the adjustment
                    // below.
                    mode = page.controller.GetContext2().GetMode();
                }

                AdjustmentTool tool = new AdjustmentTool();
                tool.SetEnabled(true);
                tool.SetReference(GetReference());
                tool.SetContent(GetStatus());
                tool.SetParent(this);
                tool.GetContext2().SetMode(mode);
                tool.GetContext2().SetAdjustment(l.GetCurrentGroup());
                StationAdjustment station = tool.GetContext2().GetAdjustment();
                station.SetFlags(station.GetFlags2() | CalcOptions.Interactive);

                adjusted = tool.TryProcess(l.GetOptions());
                if (adjusted)
                {
                    currentPoint = tool.GetResult().GetPoint().GetTypedItem();
                    if (AppHost.GetUserSettings().GetCalculationSettings().RoundInputData)
                    {
                        AppHost.GetMeasurementConverter().ConvertPointAngles(currentPoint, -1, -1);
                    }

                    tool.GetContext2().GetAdjustment().SetStation(currentPoint);
                    l.SetAddedCount(l.GetAddedCount() + 1);

                    // Stored with the state's tolerance flags, which update an existing point and
                    // keep its attributes. A failing store aborts the run.
                    if (!AppHost.GetMessageHub().StoreCoordinateInSource(currentPoint, l.GetEndSource(), l.GetTolerance(), null, this, null, null))
                    {
                        l.SetAborted(true);
                        return false;
                    }

                    FinishStation(l);
                    l.GetGroups()[l.GetGroupIndex() - 1] = l.GetCurrentGroup();
                }
            }
        }

        return adjusted;
    }

    /// <summary>
    /// Computes the current group and, when that succeeds, marks its station and observation
    /// records Used and opens the group. The first compute runs with Interactive set. When batch
    /// editing is on or the group still has unspecified items, a signal dialog follows, and
    /// cancelling it aborts. The group is then computed again with Interactive and UserEdited
    /// cleared; a failing second compute aborts, while a failing first compute just leaves the
    /// group closed and returns true.
    /// </summary>
    private bool FinishStation(MeasurementState l)
    {
        StationAdjustment group = l.GetCurrentGroup();
        group.SetFlags(group.GetFlags2() | CalcOptions.Interactive);

        if (l.GetCurrentGroup().Compute())
        {
            if (AppHost.GetUserSettings().GetCalculationSettings().BatchEditOrs || l.GetCurrentGroup().HasUnspecifiedItems())
            {
                SignalPanel panel = new SignalPanel(l.GetCurrentGroup());
                panel.ShowDialog();
                if (panel.DialogResult != true)
                {
                    l.SetAborted(true);
                    return false;
                }
            }

            StationAdjustment current = l.GetCurrentGroup();
            current.SetFlags(current.GetFlags2() & ~(CalcOptions.Interactive | CalcOptions.UserEdited));
            l.GetCurrentGroup().SetParent(this);
            if (!l.GetCurrentGroup().Compute())
            {
                l.SetAborted(true);
                return false;
            }

            // The station record itself is counted as consumed, once only.
            if (!l.GetCursor().GetCurrent().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
            {
                l.GetCursor().SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
                PointSnapshot counter = l.GetCounter();
                counter.SetThirdValue(counter.GetThirdValue() - 1L);
            }

            l.SetGroupOpen(true);

            // A missing instrument height is reported as an error for the station only when debug
            // output is on.
            if (IsDebugEnabled(CalcOptions.None))
            {
                if (!l.GetCurrentGroup().GetInstrumentHeight().IsReady())
                {
                    ItemUpdater.ReportError(this, ErrorIds.InstrumentHeightMissing(), l.GetCurrentGroup().GetStation().PntId());
                }
            }

            if (IsSnapshotEnabled())
            {
                GetReference().WriteRaw(Messages.Message163(), ActionMode.None);
            }

            MarkStationObservationsUsed(l.GetCursor(), l.GetCurrentGroup(), l.GetCounter());

            PointSnapshot snapshot = l.GetCounter();
            // The first counter value counts finished stations.
            snapshot.SetFirstValue(snapshot.GetFirstValue() + 1L);
        }

        return true;
    }

    /// <summary>
    /// Handles a station record: it closes the previous group, resolves the station point, prepares
    /// the adjustment, and tries AdjustStation when the point is neither resolved nor supplied by a
    /// computed group. It returns false, stopping the pass, only when the options report IsEnabled
    /// or the state is aborted. Otherwise it writes a message when the station stays unknown or its
    /// group is not computed, and returns true.
    /// </summary>
    private bool ProcessStation(MeasurementState l, GMeasData m)
    {
        ViewerCommands.ResetDocument(null);
        l.SetGroupOpen(false);
        GetReference().FlushLastLine();
        FlagLastLine();

        // May be null; PrepareStation then falls back to the group's own station.
        currentPoint = AppHost.GetMessageHub().ResolvePoint(m.PntId(), l.GetOptions(), DrawFlags.None);

        bool found = currentPoint != null;

        if (found && AppHost.GetUserSettings().GetCalculationSettings().RoundInputData)
        {
            AppHost.GetMeasurementConverter().ConvertPointAngles(currentPoint, -1, -1);
        }

        if (l.GetOptions().IsEnabled())
        {
            return false;
        }

        PrepareStation(l, m);

        // A computed group brings its own station, so the station counts as found even when
        // ResolvePoint returned null.
        if (l.IsGroupOpen())
        {
            found = true;
        }

        if (l.IsAborted())
        {
            return false;
        }

        if (l.GetCurrentGroup() != null)
        {
            if (!found)
            {
                found = AdjustStation(l, m);
            }

            if (l.IsAborted())
            {
                return false;
            }

            if (found)
            {
                l.GetCounter().SetFirstPoint(l.GetCurrentGroup().GetStation().PntId());
                RaiseResultCallback(l.GetCounter());
                // The group's station becomes the resolved or adjusted point, and the observation
                // handlers read it from there.
                l.GetCurrentGroup().SetStation(currentPoint);
            }
        }

        if (!found)
        {
            GetReference().WriteFormatted(Messages.Message169(),
                new string[] { GetReference().GetTranslator().Format(l.GetCurrentGroup().GetStation().PntId(), ValueFormatter.FormatOptions.Full) });
        }
        else if (!l.GetCurrentGroup().GetIsComputed())
        {
            GetReference().WriteFormatted(Messages.Message170(),
                new string[] { GetReference().GetTranslator().Format(l.GetCurrentGroup().GetStation().PntId(), ValueFormatter.FormatOptions.Full) });
        }

        return true;
    }

    /// <summary>
    /// Computes a polar point from the current group and one observation, and stores it in the
    /// target when ValidationRules accepts it. The observation header is written only when the
    /// table mode changes, so consecutive observation rows share one header. The record is marked
    /// Used whenever a point was computed, even if validation rejected it, so later passes do not
    /// retry it. A null point returns false and leaves the record unused.
    /// </summary>
    private bool ProcessSlopedDistance(MeasurementState l, GMeasData m)
    {
        l.GetCounter().SetConfig(LineStyle.Observations);
        l.GetCounter().SetThirdPoint(m.PntId());
        RaiseResultCallback(l.GetCounter());

        GPoint r;
        if ((r = PointCalculationCommand.ComputePoint(this, l.GetCurrentGroup(), m, GetFlags2())) == null)
        {
            return false;
        }

        if (IsSnapshotEnabled() && l.GetMode() != LineStyle.Observations)
        {
            l.SetMode(LineStyle.Observations);
            GetReference().WriteBlankLines(1);
            GetReference().WriteRaw(Messages.Message158(), ActionMode.None);
            WriteColumnHeaders(l.GetMode());
        }

        if (ValidationRules.ValidateMeasurement(l.GetCurrentGroup(), r, m, CalcOptions.None))
        {
            if (IsSnapshotEnabled())
            {
                GetReference().AddMeasurement(m);
                GetReference().AddMeasurement(r, SurveyTable.UpdateMode.None);
                GetReference().FlushRecords(null);
            }

            // A failing store aborts the run; callers see this through IsAborted, not through the
            // return value.
            if (!AppHost.GetMessageHub().StoreCoordinateInSource(r, l.GetEndSource(), l.GetTolerance(), null, this, null, null))
            {
                l.SetAborted(true);
                return false;
            }

            // The second counter value counts stored points.
            PointSnapshot counter = l.GetCounter();
            counter.SetSecondValue(counter.GetSecondValue() + 1L);
            l.SetAddedCount(l.GetAddedCount() + 1);
        }

        if (!l.GetCursor().GetCurrent().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
        {
            l.GetCursor().SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
            PointSnapshot counter = l.GetCounter();
            counter.SetThirdValue(counter.GetThirdValue() - 1L);
            RaiseResultCallback(l.GetCounter());
        }

        return true;
    }

    /// <summary>
    /// Computes a point by intersecting two horizontal directions to the same point id taken from
    /// two different computed stations. It runs only from the second pass on, and only when the
    /// current station's group is computed. It walks a cursor built from the pass cursor, numbering
    /// stations as it goes, so that stationIndex names the group of each record it meets. For each
    /// matching direction from another station it intersects, derives a height where possible,
    /// stores the point and marks both records Used.
    /// </summary>
    private bool ProcessIntersection(MeasurementState l, GMeasData m)
    {
        int stationIndex = l.GetGroupIndex();

        // On the first pass the groups list is still being filled, so later stations have no group
        // yet.
        if (l.GetGroupCount() < 1)
        {
            return true;
        }

        if (!l.GetGroups()[l.GetGroupIndex() - 1].GetIsComputed())
        {
            return true;
        }

        GDataSourceCursor cursor = new GDataSourceCursor(l.GetCursor());
        while (cursor.MoveNext())
        {
            if (!cursor.GetCurrent().IsSelected && GetSourceState().IsSelectedOnly())
            {
                continue;
            }

            // Each station record advances stationIndex, keeping groups[stationIndex - 1] aligned
            // with the station of the records that follow it.
            if (cursor.GetCurrent().MatchesFilter(AttributeFilter.Station))
            {
                stationIndex++;
            }
            else if (l.GetGroups()[stationIndex - 1].GetIsComputed() &&
                     GPntId.AreEqual(cursor.GetCurrent().GetId(), m.PntId()))
            {
                GHeight dz = default(GHeight);
                GMeasData other = cursor.GetMeasData();
                // A failure sets Aborted and ends the scan, but the method still returns true, as
                // after every break below.
                if (other == null)
                {
                    l.SetAborted(true);
                    break;
                }

                // Two directions from the same station cannot be intersected, so such matches are
                // skipped.
                if (!GPntId.AreEqual(m.GetStationId(), other.GetStationId()))
                {
                    GPoint point = new GPoint(GDataObject.CreationOptions.None);
                    AppHost.GetMeasurementConverter().ApplyMeasurementToPoint(point, m);
                    StationAdjustment first = l.GetGroups()[l.GetGroupIndex() - 1];
                    StationAdjustment second = l.GetGroups()[stationIndex - 1];

                    l.GetCounter().SetFirstPoint(first.GetStation().PntId());
                    l.GetCounter().SetSecondPoint(second.GetStation().PntId());
                    l.GetCounter().SetThirdPoint(m.PntId());
                    l.GetCounter().SetConfig(LineStyle.Intersection);
                    RaiseResultCallback(l.GetCounter());

                    // dz starts at zero. TryResolveHeight from each station with a known height
                    // and instrument height overwrites it, and the second station's value wins
                    // when both apply.
                    dz = (GHeight)0d;
                    // Each direction is the station's orientation plus the measured horizontal
                    // angle.
                    if (!GeometryOps.TryAngleAngleIntersection(this, l.GetOptions(), first.GetStation(), second.GetStation(),
                            first.GetOrientation() + m.GetHzAngle(), second.GetOrientation() + other.GetHzAngle(), point, GetFlags2()))
                    {
                        l.SetAborted(true);
                        break;
                    }

                    if (first.GetStation().HasCoordinateC() && first.GetInstrumentHeight().IsReady())
                    {
                        GeometryOps.TryResolveHeight(this, first.GetStation(), point,
                            (double)first.GetStation().GetCoordinateC() + (double)first.GetInstrumentHeight(), m, out dz, CalcOptions.None);
                    }

                    if (second.GetStation().HasCoordinateC() && second.GetInstrumentHeight().IsReady())
                    {
                        GeometryOps.TryResolveHeight(this, second.GetStation(), point,
                            (double)second.GetStation().GetCoordinateC() + (double)second.GetInstrumentHeight(), other, out dz, CalcOptions.None);
                    }

                    // The point gets the worse of the two stations' combined precisions.
                    point.SetPrecision(ValidationRules.WorstPrecision(first.GetCombinedPrecision(), second.GetCombinedPrecision()));

                    if (!AppHost.GetMessageHub().StoreCoordinateInSource(point, l.GetEndSource(), l.GetTolerance(), null, this, null, null))
                    {
                        l.SetAborted(true);
                        break;
                    }

                    // Both records are marked Used and leave the remaining count, each at most
                    // once.
                    if (!l.GetCursor().GetCurrent().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
                    {
                        l.GetCursor().SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
                        PointSnapshot counter = l.GetCounter();
                        counter.SetThirdValue(counter.GetThirdValue() - 1L);
                    }

                    if (!cursor.GetCurrent().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
                    {
                        cursor.SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
                        PointSnapshot counter = l.GetCounter();
                        counter.SetThirdValue(counter.GetThirdValue() - 1L);
                    }

                    if (IsSnapshotEnabled())
                    {
                        if (l.GetMode() != LineStyle.Intersection)
                        {
                            l.SetMode(LineStyle.Intersection);
                            GetReference().WriteBlankLines(1);
                            GetReference().WriteRaw(Messages.Message073(), ActionMode.None);
                            WriteColumnHeaders(l.GetMode());
                        }

                        GetReference().SetValue(StationLinkField.PntId, m.PntId());
                        GetReference().SetValue(StationLinkField.StnId1, l.GetGroups()[l.GetGroupIndex() - 1].GetStation().PntId());
                        GetReference().SetValue(StationLinkField.StnId2, l.GetGroups()[stationIndex - 1].GetStation().PntId());
                        GetReference().SetValue(StationLinkField.Hz1, m.GetHzAngle());
                        GetReference().SetValue(StationLinkField.Hz2, other.GetHzAngle());
                        GetReference().SetValue(StationLinkField.Dz, dz);
                        GetReference().SetValue(StationLinkField.Code, m.GetCode());
                        GetReference().FlushRecords(null);
                    }

                    // Each intersection counts as one added point, so several later stations
                    // observing the same point produce several stores.
                    PointSnapshot snapshot = l.GetCounter();
                    snapshot.SetSecondValue(snapshot.GetSecondValue() + 1L);
                    l.SetAddedCount(l.GetAddedCount() + 1);
                }
            }
        }

        // Progress is reported once more after the scan, including after an abort.
        RaiseResultCallback(l.GetCounter());
        return true;
    }

    /// <summary>
    /// Only records inside an open group are used. The polar method takes precedence when the
    /// record has both a horizontal angle and a distance; otherwise direction intersection is tried
    /// when it has a horizontal angle. The handlers' results are ignored, and aborts reach RunPass
    /// through IsAborted.
    /// </summary>
    private bool ProcessObservation(MeasurementState l, GMeasData m)
    {
        if (!l.IsGroupOpen())
        {
            return true;
        }

        if (AppHost.GetUserSettings().GetCalculationSettings().BatchCalcPolarMethod && m.HasHzAngle() && m.HasDistance())
        {
            ProcessSlopedDistance(l, m);
        }
        else if (AppHost.GetUserSettings().GetCalculationSettings().BatchCalcDirIntersection && m.HasHzAngle())
        {
            ProcessIntersection(l, m);
        }

        return true;
    }

    /// <summary>
    /// Walks the whole start source once, numbering station records and dispatching each record,
    /// and returns true only when another pass is worthwhile. It stops early on a null measurement
    /// record, an abort or a handler returning false. It returns false when aborted, when a pass
    /// after the first added no point, or when no unused records remain.
    /// </summary>
    private bool RunPass(MeasurementState l)
    {
        l.SetGroupIndex(0);
        l.SetAddedCount(0);
        l.SetGroupOpen(false);
        RaiseResultCallback(l.GetCounter());
        l.SetCursor(new GDataSourceCursor(l.GetStartSource(), GDataSourceCursor.CursorTypes.SearchCursor, null));

        while (l.GetCursor().MoveNext())
        {
            GMeasData m = l.GetCursor().GetMeasData();
            if (m == null)
            {
                break;
            }

            bool isStation = m.MatchesFilter(AttributeFilter.Station);

            if (isStation)
            {
                l.SetGroupOpen(false);
                l.SetMode(LineStyle.None);
            }

            // Records consumed in an earlier pass are skipped, but station records are always
            // revisited so that groupIndex stays in step with the groups list.
            if (m.HasTemporaryAttribute(DataObjectTemporaryAttributes.Used) && !isStation)
            {
                continue;
            }

            if (!m.IsSelected && GetSourceState().IsSelectedOnly())
            {
                continue;
            }

            // With FilteredOnly set, only stations and records matching the sloped-distance filter
            // are processed.
            if ((GetFlags2() & CalcOptions.FilteredOnly) != 0 && !isStation &&
                !m.MatchesFilter(AttributeFilter.SlopedDistance))
            {
                continue;
            }

            // groupIndex is 1-based: the first station sets it to 1, which matches groups[0].
            if (isStation)
            {
                AppState.Reset();
                l.SetGroupIndex(l.GetGroupIndex() + 1);
                l.SetGroupOpen(false);
            }

            // The height mode handles every record itself and bypasses angle rounding and the
            // station and observation handlers.
            if ((GetFlags2() & CalcOptions.SimpleHeights) != 0)
            {
                if (ProcessSimpleHeight(l, m))
                {
                    continue;
                }
                break;
            }

            // Angles are rounded before the handlers see them, on every pass that visits the
            // record.
            if (AppHost.GetUserSettings().GetCalculationSettings().RoundInputData)
            {
                AppHost.GetMeasurementConverter().ConvertMeasAngles(m);
            }

            if (isStation)
            {
                if (!ProcessStation(l, m))
                {
                    break;
                }
            }
            else if (!ProcessObservation(l, m))
            {
                break;
            }

            if (l.IsAborted())
            {
                break;
            }
        }

        if (l.IsAborted())
        {
            return false;
        }

        // The first pass always allows a second one; later passes continue only if they added
        // points.
        if (l.GetGroupCount() > 0 && l.GetAddedCount() <= 0)
        {
            return false;
        }

        if (l.GetCounter().GetThirdValue() <= 0L)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Entry point of the calculation. A null options object is replaced by a calculation binding,
    /// the SelectedOnly flag mirrors the source state, and a PointRecorder is created when no
    /// output reference exists. A missing source or target shows an error and marks the run failed.
    /// Otherwise vertical data is scanned, a record titled for the height or coordinate mode is
    /// begun, and up to five passes run over one fresh MeasurementState.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 l)
    {
        if (l == null)
        {
            l = new KeyBinding2(EventKind.Calculation);
        }

        if (GetSourceState().IsSelectedOnly())
        {
            SetFlags(GetFlags2() | CalcOptions.SelectedOnly);
        }
        else
        {
            SetFlags(GetFlags2() & ~CalcOptions.SelectedOnly);
        }

        if (GetReference() == null)
        {
            SetReference(new PointRecorder(this));
        }

        CoordinateContext context = new CoordinateContext(this, l);
        context.SetInteractive(true);
        SetContext(context);

        AppState.Reset();
        // Temporary attributes are cleared at the start and again at the end, so Used marks start
        // empty for each run.
        GetSourceState().GetSource()?.ResetTemporaryAttributes();

        if (GetSourceState().GetSource() == null)
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString025(), null, null, MessageOptions.None);
            SetPhase(DrawingElement.CalcResult.Failed);
            return false;
        }

        if (GetSourceHolder().GetSource() == null)
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString022(), null, null, MessageOptions.None);
            SetPhase(DrawingElement.CalcResult.Failed);
            return false;
        }

        ScanMeasurementTypes();

        if ((GetFlags2() & CalcOptions.SimpleHeights) != 0)
        {
            GetReference().BeginRecord(Messages.Message084());
        }
        else
        {
            GetReference().BeginRecord(Messages.Message162());
        }

        GDataSource source = GetSourceState().GetSource();
        GDataSource target = GetSourceHolder().GetSource();

        MeasurementState state = new MeasurementState();
        state.SetStartSource(source);
        state.SetEndSource(target);
        state.SetOptions(l);
        state.SetCounter(new PointSnapshot());
        // The third value starts at the number of all items in the source and falls as records are
        // marked Used; RunPass stops once it reaches zero.
        state.GetCounter().SetThirdValue(GetSourceState().GetSource().CountItems(DataScope.All));
        state.SetGroupCount(0);

        // GetGroupCount counts completed passes. It caps the loop at five and tells PrepareStation
        // and ProcessIntersection that the groups list is filled.
        while (state.GetGroupCount() < 5)
        {
            if (!RunPass(state))
            {
                break;
            }

            state.SetGroupCount(state.GetGroupCount() + 1);
        }

        // The final callback carries no current station.
        state.GetCounter().SetFirstPoint(null);
        RaiseResultCallback(state.GetCounter());

        // When requested, the selection is rewritten to the records that no pass consumed, which
        // must happen before the Used marks are cleared below.
        if (GetSourceState().IsUsedResetNeeded())
        {
            UpdateIncludeFlags(source);
        }

        AppState.Reset();
        GetSourceState().GetSource().ResetTemporaryAttributes();
        SetPhase(DrawingElement.CalcResult.Success);
        return true;
    }

    /// <summary>
    /// Holds the target source; ProcessCore fails when it is null.
    /// </summary>
    internal sealed class SourceHolder
    {
        private GDataSource source;

        public GDataSource GetSource() => source;

        public void SetSource(GDataSource l) => source = l;
    }

    /// <summary>
    /// Run-wide state shared by all pass and record handlers. The counter, options, sources and
    /// groups list live for the whole run, while RunPass resets the cursor, groupIndex, addedCount
    /// and the open flag at the start of each pass.
    /// </summary>
    private sealed class MeasurementState
    {
        private KeyBinding2 options;
        private PointSnapshot counter;
        private GDataSource startSource;
        private GDataSource endSource;
        /// <summary>
        /// Incremented by ProcessCore after each successful pass, so it counts completed passes.
        /// </summary>
        private int groupCount;
        /// <summary>
        /// Points stored in the current pass; a later pass that leaves it at zero ends the run.
        /// </summary>
        private int addedCount;
        /// <summary>
        /// Set by any handler that fails or is cancelled; RunPass checks it after every record.
        /// </summary>
        private bool aborted;
        /// <summary>
        /// Whether the records after the current station may be used.
        /// </summary>
        private bool groupOpen;
        /// <summary>
        /// Pass cursor over the start source; handlers mark its current record Used.
        /// </summary>
        private GDataSourceCursor cursor;
        private StationAdjustment currentGroup;
        /// <summary>
        /// 1-based number of the current station within this pass, 0 before the first station.
        /// </summary>
        private int groupIndex;
        /// <summary>
        /// Table currently being written, so headers are written only when it changes; it is reset
        /// at each station.
        /// </summary>
        private LineStyle mode;
        /// <summary>
        /// One entry per station in visiting order, at index groupIndex - 1.
        /// </summary>
        private List<StationAdjustment> groups = new List<StationAdjustment>();
        /// <summary>
        /// Store flags for points written to the target: update an existing point and keep its
        /// attributes.
        /// </summary>
        private readonly SourceKind tolerance = SourceKind.UpdateExisting | SourceKind.KeepAttributes;

        public KeyBinding2 GetOptions() => options;

        public void SetOptions(KeyBinding2 l) => options = l;

        public PointSnapshot GetCounter() => counter;

        public void SetCounter(PointSnapshot l) => counter = l;

        public GDataSource GetStartSource() => startSource;

        public void SetStartSource(GDataSource l) => startSource = l;

        public GDataSource GetEndSource() => endSource;

        public void SetEndSource(GDataSource l) => endSource = l;

        public int GetGroupCount() => groupCount;

        public void SetGroupCount(int l) => groupCount = l;

        public int GetAddedCount() => addedCount;

        public void SetAddedCount(int l) => addedCount = l;

        public List<StationAdjustment> GetGroups() => groups;

        public void SetGroups(List<StationAdjustment> l) => groups = l;

        public SourceKind GetTolerance() => tolerance;

        public bool IsAborted() => aborted;

        public void SetAborted(bool l) => aborted = l;

        public bool IsGroupOpen() => groupOpen;

        public void SetGroupOpen(bool l) => groupOpen = l;

        public GDataSourceCursor GetCursor() => cursor;

        public void SetCursor(GDataSourceCursor l) => cursor = l;

        public StationAdjustment GetCurrentGroup() => currentGroup;

        public void SetCurrentGroup(StationAdjustment l) => currentGroup = l;

        public int GetGroupIndex() => groupIndex;

        public void SetGroupIndex(int l) => groupIndex = l;

        public LineStyle GetMode() => mode;

        public void SetMode(LineStyle l) => mode = l;
    }

    /// <summary>
    /// Input source, with the options that ProcessCore and the passes read: whether only selected
    /// records are processed and whether the selection is rewritten afterwards.
    /// </summary>
    internal sealed class SourceState
    {
        private GDataSource source;
        private bool selectedOnly;
        private bool usedResetNeeded;

        public GDataSource GetSource() => source;

        public void SetSource(GDataSource l) => source = l;

        public bool IsSelectedOnly() => selectedOnly;

        public void SetSelectedOnly(bool l) => selectedOnly = l;

        public bool IsUsedResetNeeded() => usedResetNeeded;

        public void SetUsedResetNeeded(bool l) => usedResetNeeded = l;
    }

    /// <summary>
    /// Handler type for ResultCallback; it receives the shared progress counter.
    /// </summary>
    internal delegate void ResultHandler(PointSnapshot snapshot);

    /// <summary>
    /// Column order of the intersection table, matching the kinds set in WriteColumnHeaders.
    /// </summary>
    private enum StationLinkField
    {
        PntId = 0,
        StnId1 = 1,
        StnId2 = 2,
        Hz1 = 3,
        Hz2 = 4,
        Dz = 5,
        Code = 6
    }

    /// <summary>
    /// Column order of the observation table, matching the kinds and flags set in
    /// WriteColumnHeaders.
    /// </summary>
    private enum ObservationField
    {
        PntId = 0,
        HzAngle = 1,
        ZAngle = 2,
        HeightDiff = 3,
        Signal = 4,
        Distance = 5,
        X = 6,
        Y = 7,
        Z = 8,
        Code = 9
    }

    /// <summary>
    /// Column order of the height table written for each group in the height mode.
    /// </summary>
    private enum HeightResultField
    {
        PntId = 0,
        X = 1,
        Y = 2,
        Z = 3,
        DhMeas = 4,
        SignalHeight = 5,
        DhPointToPoint = 6
    }

    /// <summary>
    /// Column order of the one-row instrument table written at each usable station in the height
    /// mode.
    /// </summary>
    private enum InstrumentField
    {
        PntId = 0,
        X = 1,
        Y = 2,
        Z = 3,
        InstrumentHeight = 4,
        InstrumentLevel = 5
    }

}
