using System;
using System.Collections.Generic;
using System.Reflection;
using App.Views;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Calculations on station measurements
/// </summary>
public sealed partial class StationCalculator : SourceSearchBase
{
    /// <summary>
    /// Bitmask of CalcFlags shared by every method here. Bits 2 to 10 pick the steps
    /// ExecuteCalculation runs, Preview keeps each step to reporting without storing records,
    /// Nested marks the check pass of ReduceHeightsToMarks, and bits 11 to 20 pick Run's export
    /// columns. It starts at zero, which selects nothing.
    /// </summary>
    private CalcFlags _flags;

    /// <summary>
    /// Constructor
    /// </summary>
    public StationCalculator()
    {
        // The title comes from ResourceStrings8 and is handed to the base class's SetText; no
        // source, recorder or flags are set here, so callers set them before running a
        // calculation.
        SetText(ResourceStrings8.CalculationsTitle());
    }

    /// <summary>
    /// Calculation flags
    /// </summary>
    public CalcFlags GetFlags()
    {
        return _flags;
    }

    /// <summary>
    /// Sets calculation flags
    /// </summary>
    public void SetFlags(CalcFlags flags)
    {
        // Replaces the whole mask with no check on the combination; ReduceHeightsToMarks uses this
        // setter to add Nested for its check pass and to take it away afterwards.
        _flags = flags;
    }

    /// <summary>
    /// Checks if data source is ok for calculation
    /// </summary>
    public static bool CheckDataSource(GDataSource dataSource)
    {
        // A null source is logged and refused. A non-null one passes only when
        // IsPolarOrOrthogonalOrLevelling reports true, and a refusal of that kind is silent, so
        // callers just return false without a message.
        if (dataSource == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405768899));
            return false;
        }
        if (!dataSource.IsPolarOrOrthogonalOrLevelling())
            return false;
        return true;
    }

    /// <summary>
    /// Marks measured points as orientation points
    /// </summary>
    public bool MarkOrientationPoints(NumberingContext context)
    {
        // Walks the searched records in one transaction and sets the Orientation attribute on each
        // numbered, non-station point that one of the sources chosen by context.GetSource()
        // recognizes. The tests run in the order of the ObjectHandle bits, and the first hit ends
        // the search for that record. A record is stored only when something changed. A failed
        // read or update returns false before Commit, and NotifyContentsChanged runs only after a
        // full pass.
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        // The cursor takes the base class's search flags, the same flags the other steps test for
        // SkipUnselected.
        GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        cursor.SetSearchFlags(GetSearchFlags());
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.ProcessingPoints(), GetPrimarySource().GetPathString()))
        {
            progress.SetCursor(cursor);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            // All updates go through this transaction and become permanent only at Commit after
            // the loop; the early returns below leave the using block without reaching Commit.
            using (IScope transaction = cursor.GetDataSource().BeginTransaction(null))
            {
                while (cursor.MoveNext())
                {
                    progress.Step(cursor);
                    bool changed = false;
                    GMeasData meas = cursor.ReadMeasData();
                    // A record that cannot be read as a measurement ends the whole run with false.
                    if (meas == null)
                        return false;
                    // Points without a valid id or an assigned number, and station records, are
                    // never marked or cleared.
                    if (!GPntId.IsValid(meas.GetPntId()) || !meas.GetPntId().IsNumberAssigned() || meas.Matches(AttributeFilter.Station))
                        continue;
                    // With the context enabled, an existing orientation flag is first set to false
                    // so the marking is rebuilt from the current rules. Changed is set so the
                    // record is stored even when no source below matches it, which leaves it
                    // unmarked.
                    if (context.GetIsEnabled() && meas.IsOrientation())
                    {
                        meas.SetAttribute(DataObjectAttributes.Orientation, new bool?(false));
                        changed = true;
                    }
                    // A record that still matches the Orientation filter at this point is left as
                    // it is and is not tested against the sources.
                    if (meas.Matches(AttributeFilter.Orientation))
                        continue;

                    // Matched records whether any chosen source recognized the point; each later
                    // test starts with !matched, so the first hit wins and the remaining tests are
                    // skipped.
                    bool matched = false;
                    // Station source: the point counts when FindStationMatches finds, in the same
                    // source, a record with the Station attribute for this point id.
                    if ((context.GetSource() & ObjectHandle.Station) != 0)
                    {
                        DataRequest request = new DataRequest();
                        request.SetRequiredAttributes(DataObjectAttributes.Station);
                        request.SetPointId(meas.GetPntId());
                        if (GetPrimarySource().FindStationMatches(request))
                        {
                            matched = true;
                            changed = true;
                        }
                    }
                    // Drawing source: the point id is sent with DrawFlags.Points to the message
                    // hub's FeedMeasurement, and a true answer counts as a hit.
                    if (!matched && (context.GetSource() & ObjectHandle.Drawing) != 0)
                    {
                        DataRequest request = new DataRequest();
                        request.SetPointId(meas.GetPntId());
                        request.SetDrawFlags(DrawFlags.Points);
                        if (AppHost.GetMessageHub().FeedMeasurement(request))
                        {
                            matched = true;
                            changed = true;
                        }
                    }
                    // Code source: a hit when any part of the point's code appears in the
                    // orientation codes of the user's code settings, as tested by the code table's
                    // ContainsAnyPart.
                    if (!matched && (context.GetSource() & ObjectHandle.Code) != 0
                        && CodeTableRegistry.GetCodeTable().ContainsAnyPart(meas.GetCode(), AppHost.GetUserSettings().GetCodeSettings().OrientationCodes))
                    {
                        matched = true;
                        changed = true;
                    }
                    // Number range: the point's number must be at or above the context number, the
                    // context number must be valid, and both must agree on having a suffix. With a
                    // context number of 500 and no suffix, 512 is a hit, while 499 and a 512 with
                    // a suffix are not.
                    if (!matched && (context.GetSource() & ObjectHandle.NumberRange) != 0
                        && meas.GetPntId().HasSuffix() == context.GetNumber().HasSuffix()
                        && context.GetNumber().IsValid()
                        && meas.GetPntId().GetNumber() >= context.GetNumber())
                    {
                        matched = true;
                        changed = true;
                    }
                    // The two prefix tests apply only to point ids without a suffix.
                    if (!meas.GetPntId().HasSuffix())
                    {
                        // Prefix source: a hit when GNumPrefix.Matches accepts the point's prefix
                        // against the context's secondary prefix.
                        if (!matched && (context.GetSource() & ObjectHandle.Prefix) != 0
                            && GNumPrefix.Matches(meas.GetPntId().GetPrefix(), context.GetSecondaryPrefix()))
                        {
                            matched = true;
                            changed = true;
                        }
                        // Prefix range: a hit when the prefix value is at or above the value of
                        // the context's primary prefix. For example, a primary prefix of 20
                        // accepts prefixes 20 and 35 but not 19.
                        if (!matched && (context.GetSource() & ObjectHandle.PrefixRange) != 0
                            && meas.GetPntId().GetPrefix().GetValue() >= context.GetPrimaryPrefix().GetValue())
                        {
                            matched = true;
                            changed = true;
                        }
                    }
                    // Unchanged records are not written. A hit adds the Orientation attribute; a
                    // record changed only by the clearing above is stored without it.
                    if (changed)
                    {
                        if (matched)
                            meas.AddAttribute(DataObjectAttributes.Orientation);
                        // A failed update returns false at once, so none of this run's updates
                        // reach Commit.
                        if (!cursor.Update(meas, transaction, NotifyMode.Immediate, GDataSource.StoreOptions.None))
                            return false;
                    }
                }
                transaction.Commit();
            }
        }
        // Raised after the dialog and the transaction are closed, so views reread the updated
        // attributes.
        GetPrimarySource().NotifyContentsChanged();
        return true;
    }

    /// <summary>
    /// Reports one row for a record and reduces its slope distance in place. Columns 0 and 1 hold
    /// the station and point ids. A record whose distance is not a slope distance gets the
    /// already-corrected note in column 6 and counts as success without change. Returns the result
    /// of GeometryOps.TryResolveDistance, which ReduceDistances uses to decide whether to store the
    /// record.
    /// </summary>
    private bool ReduceDistance(GMeasData meas)
    {
        if (meas == null)
            return false;
        // Kept before the reduction because the reduced value is read back from meas afterwards,
        // and the report shows both values, in columns 4 and 5.
        GDistance originalDistance = meas.GetDistance();
        GetReference().SetValue(0, meas.GetStationId());
        GetReference().SetValue(1, meas.GetPntId());
        if (!meas.IsSlopeDistance())
        {
            GetReference().SetValue(6, ResourceStrings8.AlreadyCorrected());
            GetReference().FlushRecords(null);
            return true;
        }
        bool resolved = GeometryOps.TryResolveDistance(meas);
        if (!resolved)
        {
            // On failure, column 2 is switched to text so it can hold the not-reduced message
            // instead of a zenith angle.
            GetReference().SetFieldKind(2, ColumnKind.Text, null);
            GetReference().SetValue(2, ResourceStrings8.DistanceNotReduced());
        }
        else
        {
            // On success the row shows the zenith angle, the height difference, the slope distance
            // and the horizontal distance now held by meas.
            GetReference().SetValue(2, meas.GetZAngle());
            GetReference().SetValue(3, meas.GetHeightDifference());
            GetReference().SetValue(4, originalDistance);
            GetReference().SetValue(5, meas.GetDistance());
        }
        GetReference().FlushRecords(null);
        // Column 2 is set back to a zenith column after the row is flushed; without this, every
        // later row would format its zenith as text after a single failure.
        GetReference().SetFieldKind(2, ColumnKind.ZAngle, null);
        return resolved;
    }

    /// <summary>
    /// Reduces every searched record that has a distance to a horizontal distance, writing one
    /// report row each through ReduceDistance; records without a distance get no row. A record is
    /// stored only when its reduction succeeded and Preview is clear. A failed update stops the
    /// loop, and the updates made until then are still committed.
    /// </summary>
    private bool ReduceDistances()
    {
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        // Registers the report recorder with ItemRegistry before any text is written to it; every
        // reporting step here starts the same way.
        ItemRegistry.Upsert(GetReference());
        GetReference().WriteWithFlags(ResourceStrings8.HorizontalDistancesTitle(), ActionMode.Title);
        GetReference().WriteBlankLines(1);
        // The column layout matches the indices ReduceDistance fills: 0 station, 1 point, 2
        // zenith, 3 height difference, 4 slope distance, 5 horizontal distance, 6 note text.
        GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings8.HorizontalDistancesColumns(), null);
        GetReference().SetFieldKind(0, ColumnKind.PntId, null);
        GetReference().SetFieldKind(1, ColumnKind.PntId, null);
        GetReference().SetFieldKind(2, ColumnKind.ZAngle, null);
        GetReference().SetFieldKind(3, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(4, ColumnKind.Distance, null);
        GetReference().SetFieldKind(5, ColumnKind.Distance, null);
        GetReference().SetFieldKind(6, ColumnKind.Text, null);
        GetReference().SetFieldOrder(6, 15, null);
        // Writes the column header once; each row is emitted later by FlushRecords in
        // ReduceDistance.
        GetReference().WriteRecords(ActionMode.Header);
        GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        cursor.SetSearchFlags(GetSearchFlags());
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.ReducingDistances(), GetPrimarySource().GetPathString()))
        {
            progress.SetCursor(cursor);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            using (IScope transaction = cursor.GetDataSource().BeginTransaction(null))
            {
                while (cursor.MoveNext())
                {
                    bool failed = false;
                    progress.Step(cursor);
                    GMeasData meas = cursor.ReadMeasData();
                    // An unreadable record returns false, and the transaction is disposed without
                    // Commit.
                    if (meas == null)
                        return false;
                    if (meas.HasDistance())
                    {
                        if (!ReduceDistance(meas))
                            failed = true;
                        // In Preview the reduced values only reach the report; the record in the
                        // source keeps its slope distance.
                        if (!failed && (GetFlags() & CalcFlags.Preview) == 0
                            && !cursor.Update(meas, transaction, NotifyMode.Immediate, GDataSource.StoreOptions.None))
                            break;
                    }
                }
                transaction.Commit();
            }
        }
        // Closes the table once the progress dialog and the transaction are finished.
        GetReference().WriteTrailer(ActionMode.Header);
        GetReference().WriteBlankLines(2);
        return true;
    }

    /// <summary>
    /// Merges two records of the same point, measured from one set-up in opposite faces, into one
    /// face-1 record and reports the comparison. When a face is unknown or the horizontal weights
    /// differ, only a warning is added; when both faces are the same, nothing happens. Those cases
    /// return true so MergeFaces can go on. Returns false only for an unreadable record or a failed
    /// update; otherwise it returns the result of deleting the second record, or true when nothing
    /// is stored.
    /// </summary>
    private bool MergeFacePair(GDataSourceCursor firstCursor, GDataSourceCursor secondCursor, ExportState exportState)
    {
        // The theodolite settings supply the corrections used for the residuals and the statistics
        // objects handed to RegionClassifier.
        StationSetup setup = AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings();
        GMeasData[] measurements = new GMeasData[2];
        GMeasData.FaceOrientation[] faces = new GMeasData.FaceOrientation[2];
        GDataSourceCursor[] cursors = new GDataSourceCursor[2];
        // Order[0] receives the index of the record that is not in face 2 and order[1] the index
        // of the face-2 record, so the formulas below read the faces in fixed roles whatever order
        // the cursors came in. When both records have the same face, one slot keeps its default 0,
        // but that case returns before order is used.
        int[] order = new int[2];
        cursors[0] = firstCursor;
        cursors[1] = secondCursor;
        for (int i = 0; i < 2; i++)
        {
            measurements[i] = cursors[i].ReadMeasData();
            if (measurements[i] == null)
                return false;
            faces[i] = measurements[i].GetFace();
            if (faces[i] == GMeasData.FaceOrientation.Unknown)
            {
                // An unknown face cannot be paired: a warning is added for the point and true is
                // returned, so the records stay as they are and are not marked.
                ItemUpdater.AddWarning(this, ErrorIds.UnknownFace(), measurements[i].GetPntId());
                return true;
            }
            if (faces[i] == GMeasData.FaceOrientation.Face2)
                order[1] = i;
            else
                order[0] = i;
        }
        // Records with different horizontal weights are not merged; the warning is attached to the
        // first record's point id.
        if (!measurements[0].GetHzWeight().EqualsWeight(measurements[1].GetHzWeight()))
        {
            ItemUpdater.AddWarning(this, ErrorIds.DifferentWeights(), measurements[0].GetPntId());
            return true;
        }
        // Two readings in the same face are not a face pair; they stay available for the other
        // pairs MergeFaces tries.
        if (faces[0] == faces[1])
            return true;

        // ----- Horizontal angle -----

        GAngle hzDifference = default(GAngle);
        // Horizontal: face 2 should read face 1 plus π, so half of (Hz2 − Hz1 − π), wrapped into
        // −π..π, is the correction to face 1. Example: Hz1 = 10.000° and Hz2 = 190.004° give
        // 0.004°, halved to 0.002°, and the merged direction becomes 10.002°. The residual
        // subtracts the correction kept in setup.DistanceStats() when that correction is ready.
        GAngle hzResidual = default(GAngle);
        if (measurements[0].HasHzAngle() && measurements[1].HasHzAngle())
        {
            hzDifference = measurements[order[1]].GetHzAngle() - measurements[order[0]].GetHzAngle() - (GAngle)Math.PI;
            // The two loops bring the difference into −π..π before halving. Without them, a pair
            // across zero such as Hz1 = 359.999° and Hz2 = 180.003° would give −359.996° instead
            // of 0.004°.
            while ((double)hzDifference > Math.PI)
                hzDifference -= (GAngle)(2 * Math.PI);
            while ((double)hzDifference < -Math.PI)
                hzDifference += (GAngle)(2 * Math.PI);
            hzDifference = (GAngle)((double)hzDifference / 2d);
            if (setup.DistanceStats().GetCorrection().IsReady())
                hzResidual = hzDifference - new GAngle(setup.DistanceStats().GetCorrection());
            else
                hzResidual = hzDifference;
        }

        // ----- Zenith angle -----

        GAngle zDifference = default(GAngle);
        // Zenith: the two readings of a face pair add up to 2π when there is no index error, so
        // (2π − Z2 − Z1) / 2, wrapped, is the correction to face 1. Example: Z1 = 89.990° and Z2 =
        // 270.030° sum to 360.020°, the half difference is −0.010°, and the merged zenith is
        // 89.980°. The residual subtracts setup.AngleStats()'s correction when it is ready.
        GAngle zResidual = default(GAngle);
        if (measurements[0].HasZAngle() && measurements[1].HasZAngle())
        {
            zDifference = (GAngle)(2 * Math.PI) - measurements[order[1]].GetZAngle() - measurements[order[0]].GetZAngle();
            while ((double)zDifference > Math.PI)
                zDifference -= (GAngle)(2 * Math.PI);
            while ((double)zDifference < -Math.PI)
                zDifference += (GAngle)(2 * Math.PI);
            zDifference = (GAngle)((double)zDifference / 2d);
            if (setup.AngleStats().GetCorrection().IsReady())
                zResidual = zDifference - new GAngle(setup.AngleStats().GetCorrection());
            else
                zResidual = zDifference;
        }

        // ----- Distance -----

        bool distancesAveraged = false;
        // Distance: the two distances are averaged only when both exist and both are slope
        // distances or both are not. The average is the face-1 distance plus half the difference,
        // so 100.004 and 100.000 give 100.002. When only one record has a distance, that one is
        // taken as it is; when the kinds are mixed, neither is taken.
        bool hasDistance = false;
        bool mixedDistanceTypes = false;
        GDistance distanceDifference = default(GDistance);
        GDistance averageDistance = default(GDistance);
        if (measurements[0].IsSlopeDistance() != measurements[1].IsSlopeDistance())
        {
            mixedDistanceTypes = true;
        }
        else if (measurements[0].HasDistance() && measurements[1].HasDistance())
        {
            distanceDifference = measurements[order[1]].GetDistance() - measurements[order[0]].GetDistance();
            distanceDifference = (GDistance)((double)distanceDifference / 2d);
            averageDistance = measurements[order[0]].GetDistance() + distanceDifference;
            distancesAveraged = true;
            hasDistance = true;
        }
        else
        {
            // At most one record has a distance here, so the loop picks it whichever face it
            // belongs to.
            for (int i = 0; i < 2; i++)
            {
                if (measurements[order[i]].HasDistance())
                {
                    averageDistance = measurements[order[i]].GetDistance();
                    hasDistance = true;
                }
            }
        }

        // Classification results go into the state's first adjustment: group A for the horizontal
        // direction, B for the zenith and C for the distance, each with the matching store of
        // exportState's settings passed along. A group is set only when its difference was
        // computed.
        PointMeasurementState state = new PointMeasurementState();
        if (hzDifference.HasValue())
            state.GetAdjustmentA().SetGroupA(RegionClassifier.Classify((double)hzDifference, (double)hzResidual, exportState.GetSettings().GetFirstStore(), setup.DistanceStats()));
        if (zDifference.HasValue())
            state.GetAdjustmentA().SetGroupB(RegionClassifier.Classify((double)zDifference, (double)zResidual, exportState.GetSettings().GetSecondStore(), setup.AngleStats()));
        if (distancesAveraged)
        {
            if (mixedDistanceTypes)
            {
                ItemUpdater.AddWarning(this, ErrorIds.MixedDistanceTypes(), measurements[0].GetPntId());
                state.GetAdjustmentA().GetGroupC().SetState(StateKind.Error);
                RunningStatistics statistics = exportState.GetSettings().GetThirdStore();
                int count = statistics.GetCountE();
                statistics.SetCountE(count + 1);
            }
            else
            {
                state.GetAdjustmentA().SetGroupC(RegionClassifier.Classify((double)distanceDifference, (double)distanceDifference, exportState.GetSettings().GetThirdStore(), setup.DistanceAccuracy()));
            }
        }

        // ----- Face 1 values -----

        GAngle hzResult = default(GAngle);
        // Face-1 values: with both readings, the corrected face-1 value; with only face 1, that
        // reading; with only face 2, its reading turned into face 1 (Hz + π, or 2π − Z). For
        // example, a lone face-2 zenith of 270.000° becomes 90.000°.
        if (hzDifference.HasValue())
            hzResult = (measurements[order[0]].GetHzAngle() + hzDifference).Normalize();
        else if (measurements[order[0]].HasHzAngle())
            hzResult = measurements[order[0]].GetHzAngle();
        else if (measurements[order[1]].HasHzAngle())
            hzResult = GAngle.Normalize(measurements[order[1]].GetHzAngle() + (GAngle)Math.PI);

        GAngle zResult = default(GAngle);
        if (zDifference.HasValue())
            zResult = (measurements[order[0]].GetZAngle() + zDifference).Normalize();
        else if (measurements[order[0]].HasZAngle())
            zResult = measurements[order[0]].GetZAngle();
        else if (measurements[order[1]].HasZAngle())
            zResult = GAngle.Normalize((GAngle)(2 * Math.PI) - measurements[order[1]].GetZAngle());

        // The station heading and both table headers are written once per station: MergeFaces
        // clears IsEnabled at every station, and the first pair reported here sets it again.
        if (!exportState.GetIsEnabled())
        {
            GetReference().WriteBlankLines(1);
            string stationName = GetReference().GetTranslator().Format(measurements[0].GetStationId(), ValueFormatter.FormatOptions.Compact).Trim();
            GetReference().WriteRaw(ResourceStrings8.StationPrefix() + stationName, ActionMode.Subtitle);
            ReportWriter.WriteBothTables(GetReference());
            exportState.SetIsEnabled(true);
        }

        // The report state holds both raw records and a Clone of the face-1 record that is given
        // the merged values for the result row. Without averaged distances, the result row carries
        // an empty distance.
        state.GetFacePoints1().SetMeasurement(measurements[order[0]]);
        state.GetFacePoints2().SetMeasurement(measurements[order[1]]);
        state.GetResultPoints1().SetMeasurement(measurements[order[0]].Clone());
        state.GetResultPoints1().GetMeasurement().SetHzAngle(hzResult);
        state.GetResultPoints1().GetMeasurement().SetZAngle(zResult);
        if (distancesAveraged)
            state.GetResultPoints1().GetMeasurement().SetDistance(averageDistance);
        else
            state.GetResultPoints1().GetMeasurement().SetDistance(default(GDistance));
        state.SetAngleA(hzDifference);
        state.SetAngleB(hzResidual);
        state.SetAngleC(zDifference);
        state.SetAngleD(zResidual);
        state.SetDistanceA(distanceDifference);
        ReportWriter.WriteMeasurementRows(GetReference(), state);
        // Both records are marked Used before anything is stored, so MergeFaces skips them as
        // later first or second candidates, in Preview too.
        firstCursor.SetAttribute(DataObjectTemporaryAttributes.Used, true);
        secondCursor.SetAttribute(DataObjectTemporaryAttributes.Used, true);

        // ----- Merged measurement -----

        GMeasData merged = measurements[0];
        // The merged record reuses the first record read, whichever face it is, and receives the
        // face-1 values. Weights add up, so 1 and 1 give 2. IndexCorrected is set so that
        // CorrectZenithIndex later skips this record.
        merged.SetHzAngle(hzResult);
        merged.SetZAngle(zResult);
        merged.SetHzWeight((GWeight)(measurements[0].GetHzWeight().GetWeightValue() + measurements[1].GetHzWeight().GetWeightValue()));
        merged.SetZWeight((GWeight)(measurements[0].GetZWeight().GetWeightValue() + measurements[1].GetZWeight().GetWeightValue()));
        merged.AddAttribute(DataObjectAttributes.Auxiliary | DataObjectAttributes.IndexCorrected);
        if (hasDistance)
            merged.SetDistance(averageDistance);
        if (distancesAveraged)
            merged.SetDistanceWeight((GWeight)(measurements[0].GetDistanceWeight().GetWeightValue() + measurements[1].GetDistanceWeight().GetWeightValue()));
        // The instrument height and the code are filled from the face-2 record only where the
        // merged record has none.
        if (!merged.HasInstrumentHeight() && measurements[order[1]].HasInstrumentHeight())
            merged.SetInstrumentHeight(measurements[order[1]].GetInstrumentHeight());
        if (!merged.HasCode() && measurements[order[1]].HasCode())
            merged.SetCode(measurements[order[1]].GetCode().Clone());
        // Stored only when the classification produced no secondary result and Preview is clear.
        // The first cursor's record is replaced by the merged one, the second record is deleted,
        // and the method returns what Delete returns.
        if (!state.GetAdjustmentA().HasSecondary() && (GetFlags() & CalcFlags.Preview) == 0)
        {
            if (!cursors[0].Update(merged, null, NotifyMode.Immediate, GDataSource.StoreOptions.None))
                return false;
            cursors[0].SetAttribute(DataObjectTemporaryAttributes.Used, true);
            return cursors[1].Delete(null, NotifyMode.Immediate, DeleteOptions.None);
        }
        return true;
    }

    /// <summary>
    /// Pairs the records of each station that share a point id and hands each pair to
    /// MergeFacePair. The first record of a pair is taken in order. Its partner is searched among
    /// the later records up to the next station, skipping those already Used and, when
    /// SkipUnselected is set, unselected ones. A pair left unmerged, after a warning or because
    /// both are in the same face, lets the search continue for the same first record.
    /// </summary>
    private bool MergeFaces()
    {
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        // ValidateCalculation must accept the theodolite settings, since their corrections and
        // limits drive the classification.
        if (!AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().ValidateCalculation(StationSetup.ValidationOptions.None))
            return false;
        ItemRegistry.Upsert(GetReference());
        GetReference().WriteWithFlags(ResourceStrings8.FaceMergeTitle(), ActionMode.Title);
        GetReference().WriteBlankLines(1);
        GDataSourceCursor stationCursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.MergingFaces(), GetPrimarySource().GetPathString()))
        {
            progress.SetCursor(stationCursor);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            ExportState exportState = new ExportState();
            ReportWriter.WriteAngleReport(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings(), GetReference());
            // Used marks left by an earlier step would hide records from pairing, so they are
            // cleared before the scan and again at the end.
            GetPrimarySource().ResetTemporaryAttributes();
            while (stationCursor.MoveNext())
            {
                if (!stationCursor.CurrentObject().Matches(AttributeFilter.Station))
                    continue;
                // Makes the next reported pair write this station's heading.
                exportState.SetIsEnabled(false);
                GDataSourceCursor firstCursor = new GDataSourceCursor(stationCursor);
                while (firstCursor.MoveNext())
                {
                    if (firstCursor.CurrentObject().Matches(AttributeFilter.Station))
                        break;
                    if ((GetSearchFlags() & GDataSourceCursor.SearchFlags.SkipUnselected) != 0 && !firstCursor.CurrentObject().IsSelected)
                        continue;
                    if (firstCursor.CurrentObject().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
                        continue;
                    IKeyedItem firstId = firstCursor.CurrentPointId();
                    GDataSourceCursor secondCursor = new GDataSourceCursor(firstCursor);
                    while (secondCursor.MoveNext())
                    {
                        if (secondCursor.CurrentObject().Matches(AttributeFilter.Station))
                            break;
                        if ((GetSearchFlags() & GDataSourceCursor.SearchFlags.SkipUnselected) != 0 && !secondCursor.CurrentObject().IsSelected)
                            continue;
                        if (secondCursor.CurrentObject().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
                            continue;
                        IKeyedItem secondId = secondCursor.CurrentPointId();
                        if (GPntId.AreEqual(firstId, secondId))
                        {
                            if (!MergeFacePair(firstCursor, secondCursor, exportState))
                                return false;
                            // Once the first record is Used it has been merged, so the search for
                            // its partner stops.
                            if (firstCursor.CurrentObject().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
                                break;
                        }
                    }
                    progress.Step(stationCursor);
                }
            }
            // After all stations, the settings' details and the counts collected in exportState
            // are written.
            ReportWriter.WriteStationDetails(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings(), exportState.GetSettings(), GetReference());
        }
        GetPrimarySource().ResetTemporaryAttributes();
        return true;
    }

    /// <summary>
    /// For each station, takes the first searched record with a horizontal direction as the
    /// reference and subtracts it from every direction of that station, so the reference reads
    /// zero. Example: with a reference of 47.25°, a direction of 130.00° becomes 82.75°, and one of
    /// 20.00° becomes 332.75° after normalizing. Each station gets its own table, headed by the
    /// station id and the reference.
    /// </summary>
    private bool ZeroOrientation()
    {
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        GAngle reference = default(GAngle);
        ItemRegistry.Upsert(GetReference());
        GetReference().WriteWithFlags(ResourceStrings8.ZeroOrientationTitle(), ActionMode.Title);
        GetReference().WriteBlankLines(1);
        GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        bool hasReference = false;
        bool tableOpen = false;
        GPntId stationId = new GPntId();
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.ZeroingOrientation(), GetPrimarySource().GetPathString()))
        {
            progress.SetCursor(cursor);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            using (IScope transaction = cursor.GetDataSource().BeginTransaction(null))
            {
                while (cursor.MoveNext())
                {
                    progress.Step(cursor);
                    GMeasData meas = cursor.ReadMeasData();
                    if (meas == null)
                        return false;
                    // A station record starts a new reference, and its id heads the next table;
                    // records before any station use the default-constructed GPntId created above.
                    if (meas.HasAttribute(DataObjectAttributes.Station))
                    {
                        hasReference = false;
                        stationId = meas.GetPntId().GetPointId();
                    }
                    // Unselected records are skipped only after the station check, so a station
                    // resets the reference even when it is not selected.
                    if ((GetSearchFlags() & GDataSourceCursor.SearchFlags.SkipUnselected) != 0 && !meas.IsSelected)
                        continue;
                    if (!meas.HasHzAngle())
                        continue;
                    // The first usable direction becomes the reference; the previous station's
                    // table is closed before the new header and column layout are written.
                    if (!hasReference)
                    {
                        reference = meas.GetHzAngle();
                        hasReference = true;
                        if (tableOpen)
                            GetReference().WriteTrailer(ActionMode.Header);
                        TextTable header = new TextTable();
                        header.AddEntry(ResourceStrings8.StationLabel(), GetReference().GetTranslator().Format(stationId, ValueFormatter.FormatOptions.Compact).Trim(), DataType.Unset, CellFlags.None);
                        header.AddEntry(ResourceStrings8.ReferenceDirectionLabel(), GetReference().GetTranslator().Format(reference).Trim(), DataType.Unset, CellFlags.None);
                        GetReference().ApplyLayout(header, FormatOptions.None);
                        GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings8.ZeroOrientationColumns(), null);
                        GetReference().SetFieldKind(0, ColumnKind.PntId, null);
                        GetReference().SetFieldKind(1, ColumnKind.HzAngle, null);
                        GetReference().SetFieldKind(2, ColumnKind.ZAngle, null);
                        GetReference().WriteRecords(ActionMode.Header);
                    }
                    // Columns: point id, the original direction, the reduced direction.
                    tableOpen = true;
                    GetReference().SetValue(0, meas.GetPntId());
                    GetReference().SetValue(1, meas.GetHzAngle());
                    meas.SetHzAngle((meas.GetHzAngle() - reference).Normalize());
                    GetReference().SetValue(2, meas.GetHzAngle());
                    // In Preview the reduced value only reaches the report; a failed update
                    // returns false without Commit.
                    if ((GetFlags() & CalcFlags.Preview) == 0
                        && !cursor.Update(meas, transaction, NotifyMode.Immediate, GDataSource.StoreOptions.None))
                        return false;
                    GetReference().FlushRecords(null);
                }
                // The last station's table is closed only when at least one row was written.
                if (tableOpen)
                    GetReference().WriteTrailer(ActionMode.Header);
                transaction.Commit();
            }
        }
        return true;
    }

    /// <summary>
    /// Corrects zenith angles by the index error
    /// </summary>
    public bool CorrectZenithIndex()
    {
        // Adds the index error kept in the settings' AngleStats correction to the zenith of each
        // matching record that has a zenith and is not yet index-corrected, through
        // ProcessMatchingRecords. The header table shows the source path, the setup name and the
        // correction value.
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        if (!AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().ValidateCalculation(StationSetup.ValidationOptions.None))
            return false;
        ItemRegistry.Upsert(GetReference());
        GetReference().WriteWithFlags(ResourceStrings8.ZenithIndexTitle(), ActionMode.Title);
        GetReference().WriteBlankLines(1);
        TextTable table = new TextTable();
        table.AddEntry(ResourceStrings8.DataSourceLabel(), GetPrimarySource().GetPathString(), DataType.Unset, CellFlags.None);
        table.AddEntry(ResourceStrings8.SetupNameLabel(), AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().Name(), DataType.Unset, CellFlags.None);
        table.AddEntry(ResourceStrings8.IndexErrorLabel(), GetReference().GetTranslator().Format((double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().AngleStats().GetCorrection()).Trim(), DataType.Unset, CellFlags.None);
        GetReference().ApplyLayout(table, FormatOptions.None);
        // The callback returns Skip, Modified or Unchanged for each record; the search flags and
        // the progress text are passed to ProcessMatchingRecords with it.
        DataSourceUtils.ProcessMatchingRecords(GetPrimarySource(), new Func<GMeasData, DataSourceUtils.RecordAction>(meas =>
        {
            if (!meas.HasZAngle())
                return DataSourceUtils.RecordAction.Skip;
            // IndexCorrected is set here and by MergeFacePair, whose merged zenith already comes
            // from both faces; skipping those records keeps the correction from being applied
            // twice.
            if (meas.HasAttribute(DataObjectAttributes.IndexCorrected))
                return DataSourceUtils.RecordAction.Skip;
            if ((GetFlags() & CalcFlags.Preview) == 0)
            {
                // A zenith up to π is treated as face 1, above π as face 2. The index error
                // shifts both readings the same way (face 1 + face 2 = 2π - 2 × correction, as in
                // the face merge), so the correction is added on both faces.
                if ((double)meas.GetZAngle() <= Math.PI)
                    meas.SetZAngle((GAngle)((double)meas.GetZAngle() + (double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().AngleStats().GetCorrection()));
                else
                    meas.SetZAngle((GAngle)((double)meas.GetZAngle() + (double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().AngleStats().GetCorrection()));
                // Normalizing keeps the result in range when the sum passes 2π. The attribute then
                // marks the record as done. Example: 1.5700 rad with a correction of 0.0003 rad
                // becomes 1.5703 rad.
                meas.SetZAngle(meas.GetZAngle().Normalize());
                meas.AddAttribute(DataObjectAttributes.IndexCorrected);
                return DataSourceUtils.RecordAction.Modified;
            }
            // In Preview the record is not changed and is reported as Unchanged.
            return DataSourceUtils.RecordAction.Unchanged;
        }), GetSearchFlags(), MessageResources2.CorrectingZenithIndex());
        return true;
    }

    /// <summary>
    /// Applies refraction and earth curvature to one record's height difference and zenith, and
    /// reports the row. An already corrected record gets only the note in column 8. Records that
    /// lack both zenith and height difference, lack a distance, or have a computed height
    /// difference that is not ready are passed over. Every case except a null record returns true,
    /// so ProcessRefraction returns Skip only for null.
    /// </summary>
    private bool ApplyRefraction(GMeasData meas)
    {
        if (meas == null)
            return false;
        if (meas.HasAttribute(DataObjectAttributes.RefractionCorrected))
        {
            GetReference().SetValue(0, meas.GetPntId());
            GetReference().SetValue(8, ResourceStrings8.AlreadyCorrected());
            GetReference().FlushRecords(null);
            return true;
        }
        if (!meas.HasZAngle() && !meas.HasHeightDifference())
            return true;
        if (!meas.HasDistance())
            return true;
        GetReference().SetValue(0, meas.GetPntId());
        GetReference().SetValue(1, meas.GetZAngle());
        GetReference().SetValue(2, meas.GetHeightDifference());
        GMeasData.FaceOrientation face = meas.GetFace();
        // The height difference is computed from the record, and the face is kept so the new
        // zenith can be put back into the same face.
        GHeight heightDifference = meas.GetComputedHeightDifference();
        if (!heightDifference.IsReady())
            return true;
        GHeight refraction = (GHeight)0d;
        GHeight curvature = (GHeight)0d;
        // Both terms grow with the square of the distance and share one divisor; refraction takes
        // the user's coefficient with a minus sign. Example: distance 1000 and coefficient 0.13
        // give 1,000,000 / 1.2761407221e7 ≈ 0.0784, so curvature ≈ +0.0784, refraction ≈ −0.0102
        // and their sum ≈ +0.0682. Each term stays 0 when its setting is off.
        if (AppHost.GetUserSettings().GetCalculationSettings().UseRefraction)
            refraction = (GHeight)(-AppHost.GetUserSettings().GetCalculationSettings().RefractionCoefficient * MathUtil.Square((double)meas.GetDistance()) / 1.2761407221e+07);
        if (AppHost.GetUserSettings().GetCalculationSettings().UseEarthCurvature)
            curvature = (GHeight)(MathUtil.Square((double)meas.GetDistance()) / 1.2761407221e+07);
        // The sum is added to the computed height difference, which is stored only when the record
        // already had a height difference.
        heightDifference += refraction + curvature;
        if (meas.HasHeightDifference())
            meas.SetHeightDifference(heightDifference);
        if (meas.HasZAngle())
        {
            // The zenith is recomputed from the distance and the corrected height difference with
            // Atan2(distance, heightDifference): a height difference of 0 gives π/2, and a
            // positive one gives less than π/2. A face-2 reading is mirrored to 2π − z.
            meas.SetZAngle((GAngle)Math.Atan2((double)meas.GetDistance(), (double)heightDifference));
            if (face == GMeasData.FaceOrientation.Face2)
                meas.SetZAngle((GAngle)(2 * Math.PI) - meas.GetZAngle());
        }
        // The attribute keeps a second run from applying the correction again, through the first
        // check above.
        meas.AddAttribute(DataObjectAttributes.RefractionCorrected);
        // Columns 3 to 7: refraction, curvature, their sum, the new zenith and the stored height
        // difference.
        GetReference().SetValue(3, refraction);
        GetReference().SetValue(4, curvature);
        GetReference().SetValue(5, refraction + curvature);
        GetReference().SetValue(6, meas.GetZAngle());
        GetReference().SetValue(7, meas.GetHeightDifference());
        GetReference().FlushRecords(null);
        return true;
    }

    /// <summary>
    /// Prepares the refraction report, with a source path header and nine columns matching
    /// ApplyRefraction's indices. The columns are point, zenith and height difference before;
    /// refraction, curvature and their sum; zenith and height difference after; and a note. Then it
    /// runs ProcessRefraction over the matching records.
    /// </summary>
    private bool CalculateRefraction()
    {
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        ItemRegistry.Upsert(GetReference());
        GetReference().WriteWithFlags(ResourceStrings8.RefractionTitle(), ActionMode.Title);
        GetReference().WriteBlankLines(1);
        TextTable table = new TextTable();
        table.AddEntry(ResourceStrings8.DataSourceLabel(), GetPrimarySource().GetPathString(), DataType.Unset, CellFlags.None);
        GetReference().ApplyLayout(table, FormatOptions.None);
        GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        cursor.SetSearchFlags(GetSearchFlags());
        GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings8.RefractionColumns(), null);
        GetReference().SetFieldKind(0, ColumnKind.PntId, null);
        GetReference().SetFieldKind(1, ColumnKind.ZAngle, null);
        GetReference().SetFieldKind(2, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(3, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(4, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(5, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(6, ColumnKind.ZAngle, null);
        GetReference().SetFieldKind(7, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(8, ColumnKind.Text, null);
        GetReference().SetFieldOrder(8, 15, null);
        GetReference().WriteRecords(ActionMode.Header);
        DataSourceUtils.ProcessMatchingRecords(GetPrimarySource(), new Func<GMeasData, DataSourceUtils.RecordAction>(ProcessRefraction), GetSearchFlags(), MessageResources2.ApplyingRefraction());
        return true;
    }

    /// <summary>
    /// Fills in the height difference of records that have a zenith and a distance but no height
    /// difference yet, using GetComputedHeightDifference, and reports how many were filled and how
    /// many skipped. The counters are captured by the callback and count records in Preview too,
    /// where the value is computed but the record returns Unchanged.
    /// </summary>
    private bool CalculateHeightDifferences()
    {
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        ItemRegistry.Upsert(GetReference());
        GetReference().WriteWithFlags(ResourceStrings8.HeightDifferencesTitle(), ActionMode.Title);
        GetReference().WriteBlankLines(1);
        int processedCount = 0;
        int skippedCount = 0;
        DataSourceUtils.ProcessMatchingRecords(GetPrimarySource(), new Func<GMeasData, DataSourceUtils.RecordAction>(meas =>
        {
            if (meas.HasHeightDifference())
            {
                skippedCount++;
                return DataSourceUtils.RecordAction.Skip;
            }
            if (!meas.HasZAngle())
            {
                skippedCount++;
                return DataSourceUtils.RecordAction.Skip;
            }
            if (!meas.HasDistance())
            {
                skippedCount++;
                return DataSourceUtils.RecordAction.Skip;
            }
            meas.SetHeightDifference(meas.GetComputedHeightDifference());
            processedCount++;
            if ((GetFlags() & CalcFlags.Preview) == 0)
                return DataSourceUtils.RecordAction.Modified;
            return DataSourceUtils.RecordAction.Unchanged;
        }), GetSearchFlags(), MessageResources2.ComputingHeights());
        TextTable table = new TextTable();
        table.AddEntry(ResourceStrings8.ProcessedCountLabel(), processedCount);
        table.AddEntry(ResourceStrings8.SkippedCountLabel(), skippedCount);
        GetReference().ApplyLayout(table, FormatOptions.None);
        return true;
    }

    /// <summary>
    /// Reduces height differences to the marks by instrument and target heights
    /// </summary>
    public bool ReduceHeightsToMarks()
    {
        // Reduces each height difference from instrument and target to the ground marks. The outer
        // call first runs the whole method again with Nested set. That pass stores nothing, but it
        // returns false on an unreadable record, a missing station height or SkipUnselected, so
        // those problems stop the run before any record is stored. Only after it succeeds does the
        // storing pass run.
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        if ((GetFlags() & CalcFlags.Nested) == 0)
        {
            SetFlags(GetFlags() | CalcFlags.Nested);
            bool checkPassed = ReduceHeightsToMarks();
            SetFlags(GetFlags() & ~CalcFlags.Nested);
            if (!checkPassed)
                return false;
        }
        // Working on a selection is refused with a warning message and false.
        if ((GetSearchFlags() & GDataSourceCursor.SearchFlags.SkipUnselected) != 0)
        {
            AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.SelectionNotSupported(), null, null, MessageOptions.None);
            return false;
        }
        ItemRegistry.Upsert(GetReference());
        GetReference().WriteWithFlags(ResourceStrings8.HeightDifferencesTitle(), ActionMode.Title);
        GetReference().WriteBlankLines(1);
        GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        // Holds a copy of the current station record with its original instrument height, since
        // the station record itself is stored with height 0.
        GMeasData station = new GMeasData();
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.ComputingHeights(), GetPrimarySource().GetPathString()))
        {
            progress.SetCursor(cursor);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            bool stationValid = false;
            using (IScope transaction = cursor.GetDataSource().BeginTransaction(null))
            {
                while (cursor.MoveNext())
                {
                    progress.Step(cursor);
                    GMeasData meas = cursor.ReadMeasData();
                    if (meas == null)
                        return false;
                    // Each station first has its records checked up to the next station. A record
                    // with a zenith and an instrument height, but neither a distance nor a height
                    // difference, makes the station invalid with a warning, and none of that
                    // station's records is reduced.
                    if (meas.HasAttribute(DataObjectAttributes.Station))
                    {
                        bool stationOk = true;
                        station = meas.Clone();
                        GDataSourceCursor pointCursor = new GDataSourceCursor(cursor);
                        while (pointCursor.MoveNext())
                        {
                            if (pointCursor.CurrentObject().Matches(AttributeFilter.Station))
                                break;
                            GMeasData point = pointCursor.ReadMeasData();
                            if (point == null)
                                return false;
                            if (!point.HasHeightDifference() && point.HasZAngle() && !point.HasDistance() && point.HasInstrumentHeight())
                            {
                                stationOk = false;
                                string stationName = GeometryFactory.GetFormatter().Format(station.GetPntId(), ValueFormatter.FormatOptions.Compact);
                                string pointName = GeometryFactory.GetFormatter().Format(point.GetPntId(), ValueFormatter.FormatOptions.Compact);
                                string message = string.Format(MessageResources2.StationHeightConflict(), stationName, pointName);
                                AppHost.ShowErrorMessage(LogLevel3.Warning, message, null, null, MessageOptions.None);
                                break;
                            }
                        }
                        // A valid station's own record gets instrument height 0, as the heights
                        // are carried into the height differences of its points.
                        if (stationOk)
                        {
                            meas.SetInstrumentHeight((GHeight)0d);
                            stationValid = true;
                        }
                        else
                        {
                            stationValid = false;
                        }
                    }
                    // Records of a valid station whose height difference can be computed are
                    // reduced: dh plus the station height minus the record's own height, or plus
                    // the station height when the record has none. Example: dh 2.000, station
                    // 1.550 and record 1.300 give 2.250. The record's height then becomes 0, and
                    // its zenith is recomputed by GeometryOps.ResolveBearing.
                    GHeight heightDifference = meas.GetComputedHeightDifference();
                    if (heightDifference.IsReady() && stationValid)
                    {
                        // A station without an instrument height ends the run with a warning and
                        // false, before Commit.
                        if (!station.HasInstrumentHeight())
                        {
                            string stationName = GeometryFactory.GetFormatter().Format(station.GetPntId(), ValueFormatter.FormatOptions.Compact);
                            string message = string.Format(MessageResources2.MissingInstrumentHeight(), stationName);
                            AppHost.ShowErrorMessage(LogLevel3.Warning, message, null, null, MessageOptions.None);
                            return false;
                        }
                        if (meas.HasInstrumentHeight())
                            heightDifference += station.GetInstrumentHeight() - meas.GetInstrumentHeight();
                        else
                            heightDifference += station.GetInstrumentHeight();
                        meas.SetInstrumentHeight((GHeight)0d);
                        meas.SetHeightDifference(heightDifference);
                        if (meas.HasZAngle())
                            meas.SetZAngle(GeometryOps.ResolveBearing(meas));
                    }
                    // Every record, reduced or not, is written back unless Preview or Nested is
                    // set; a failed update stops the loop, and the rest is committed.
                    if ((GetFlags() & (CalcFlags.Preview | CalcFlags.Nested)) == 0
                        && !cursor.Update(meas, transaction, NotifyMode.Immediate, GDataSource.StoreOptions.None))
                        break;
                }
                transaction.Commit();
            }
        }
        return true;
    }

    /// <summary>
    /// Classifies residuals of repeated observations against their averages
    /// </summary>
    public static GroupState EvaluateResiduals(DocumentSelection selection, MeasurementSet2 averages, StyleSet stats)
    {
        // Classifies each observation of a repeated group against the averages built by
        // AverageStationObservations, with residual = average − observation for each quantity and
        // angles signed-normalized. Group A is the horizontal direction, B the zenith, C the
        // distance and D the height difference. Each is set only when its average track is valid
        // and the observation has that value, with the stats stores and the setup's limits passed
        // to RegionClassifier. Returns null for fewer than two observations.
        List<Item2> items = selection.GetItems();
        // Clears an earlier result first, so a group too small to classify leaves no stale state
        // on the selection.
        selection.SetOptions(null);
        if (items.Count < 2)
            return null;
        StationSetup setup = AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings();
        // The total state is attached to the selection, and each item's own state is handed to the
        // total's CopyFrom in turn.
        GroupState total = new GroupState();
        selection.SetOptions(total);
        foreach (Item2 item in items)
        {
            GMeasData meas = item.Measurement;
            GroupState state = new GroupState();
            item.SetOptions(state);
            if (averages.GetAngleTrack().GetIsValid() && meas.HasHzAngle())
            {
                // Example: an average of 100.0010° and an observation of 100.0000° give +0.0010°.
                // Across zero, 0.0005° against 359.9995° gives a signed residual of +0.0010°
                // instead of −359.999°.
                GAngle difference = (GAngle)averages.GetAngleTrack().GetHeading() - meas.GetHzAngle();
                GAngle residual = difference.NormalizeSigned();
                state.SetGroupA(RegionClassifier.Classify((double)residual, (double)residual, stats.GetPrimary(), setup.DistanceStats()));
            }
            if (averages.GetHeightTrack().GetIsValid() && meas.HasZAngle())
            {
                GAngle difference = (GAngle)averages.GetHeightTrack().GetHeading() - meas.GetZAngle();
                GAngle residual = difference.NormalizeSigned();
                state.SetGroupB(RegionClassifier.Classify((double)residual, (double)residual, stats.GetSecondary(), setup.AngleStats()));
            }
            if (averages.GetDistanceTrack().GetIsValid() && meas.HasDistance())
            {
                GDistance residual = (GDistance)averages.GetDistanceTrack().GetHeading() - meas.GetDistance();
                state.SetGroupC(RegionClassifier.Classify((double)residual, (double)residual, stats.GetTertiary(), setup.DistanceAccuracy()));
            }
            if (averages.GetCoordinateTrack().GetIsValid() && meas.HasHeightDifference())
            {
                GHeight residual = (GHeight)averages.GetCoordinateTrack().GetHeading() - meas.GetHeightDifference();
                state.SetGroupD(RegionClassifier.Classify((double)residual, (double)residual, stats.GetQuaternary(), setup.AngleAccuracy()));
            }
            total.CopyFrom(state);
        }
        return total;
    }

    /// <summary>
    /// Averages the unused observations of the point at the cursor within the current station into
    /// one record, reports them and, outside Preview, stores the average on the starting record.
    /// The scan begins at the starting record itself, stops at the next station, and adds each
    /// matching record as an item marked Used. Each track sums weight × value in X and weight in Y,
    /// so the mean is X / Y.
    /// </summary>
    private bool AverageStationObservations(GDataSourceCursor cursor, StyleSet stats)
    {
        MeasurementSet2 averages = new MeasurementSet2();
        GAngle firstHz = default(GAngle);
        DocumentSelection selection = new DocumentSelection();
        selection.SetSelected(new Item2(cursor.Clone()));
        bool onlySelected = (GetSearchFlags() & GDataSourceCursor.SearchFlags.SkipUnselected) != 0;
        bool hasSlopeDistance = false;
        IKeyedItem pointId = cursor.CurrentPointId();
        GDataSourceCursor pointCursor = new GDataSourceCursor(cursor);
        // Stepping one record back makes the first MoveNext land on the starting record, so that
        // record is included.
        pointCursor.TrySetCursor(pointCursor.GetCursorIndex().Previous());
        while (pointCursor.MoveNext())
        {
            if (pointCursor.CurrentObject().Matches(AttributeFilter.Station))
                break;
            if (onlySelected && !pointCursor.CurrentObject().IsSelected)
                continue;
            if (pointCursor.CurrentObject().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used) || !GPntId.AreEqual(pointCursor.CurrentPointId(), pointId))
                continue;
            GMeasData meas = pointCursor.ReadMeasData();
            if (meas == null)
                return false;
            // Direction, zenith and distance weights that are not positive count as 1.
            if (!meas.GetHzWeight().HasPositiveWeight())
                meas.SetHzWeight((GWeight)1d);
            if (!meas.GetZWeight().HasPositiveWeight())
                meas.SetZWeight((GWeight)1d);
            if (!meas.GetDistanceWeight().HasPositiveWeight())
                meas.SetDistanceWeight((GWeight)1d);
            // Directions are reduced to the first direction of the group and wrapped into −π..π,
            // so groups across zero average correctly. Example: with a first direction of 359.9°
            // and a next one of 0.1°, the reductions are 0° and 0.2° and their mean is 0.1°;
            // adding back 359.9° gives 360.0°, which normalizes to 0.0°.
            if (meas.HasHzAngle())
            {
                if (selection.GetItems().Count == 0)
                    firstHz = meas.GetHzAngle();
                GAngle difference = meas.GetHzAngle() - firstHz;
                GAngle reduced = difference.Normalize();
                if ((double)reduced > Math.PI)
                    reduced -= (GAngle)(2 * Math.PI);
                // An observation whose direction lies more than π/2 from the running mean is left
                // out of the group. It is not added, not made an item and not marked Used, so a
                // later call can start a group from it.
                if (averages.GetAngleTrack().GetY() > 0d)
                {
                    double mean = averages.GetAngleTrack().GetX() / averages.GetAngleTrack().GetY();
                    if (Math.Abs((double)(reduced - (GAngle)mean)) > Math.PI / 2)
                        continue;
                }
                CoordinateSnapshot track = averages.GetAngleTrack();
                track.SetX(track.GetX() + meas.GetHzWeight().GetWeightValue() * (double)reduced);
                track.SetY(track.GetY() + meas.GetHzWeight().GetWeightValue());
            }
            if (meas.HasZAngle())
            {
                // The same π/2 test on the zenith, comparing raw zeniths without a reduction.
                if (averages.GetHeightTrack().GetY() > 0d)
                {
                    double mean = averages.GetHeightTrack().GetX() / averages.GetHeightTrack().GetY();
                    if (Math.Abs((double)(meas.GetZAngle() - (GAngle)mean)) > Math.PI / 2)
                        continue;
                }
                CoordinateSnapshot track = averages.GetHeightTrack();
                track.SetX(track.GetX() + meas.GetZWeight().GetWeightValue() * (double)meas.GetZAngle());
                track.SetY(track.GetY() + meas.GetZWeight().GetWeightValue());
            }
            if (meas.HasDistance())
            {
                CoordinateSnapshot track = averages.GetDistanceTrack();
                track.SetX(track.GetX() + meas.GetDistanceWeight().GetWeightValue() * (double)meas.GetDistance());
                track.SetY(track.GetY() + meas.GetDistanceWeight().GetWeightValue());
                // Slope distances are still summed, but each raises a warning and blocks the store
                // at the end.
                if (meas.IsSlopeDistance())
                {
                    ItemUpdater.AddWarning(this, ErrorIds.SlopeDistanceNotAllowed(), meas.GetPntId());
                    hasSlopeDistance = true;
                }
            }
            if (meas.HasHeightDifference())
            {
                CoordinateSnapshot track = averages.GetCoordinateTrack();
                track.SetX(track.GetX() + meas.GetHeightWeight().GetWeightValue() * (double)meas.GetHeightDifference());
                track.SetY(track.GetY() + meas.GetHeightWeight().GetWeightValue());
            }
            Item2 item = new Item2(meas, pointCursor.Clone());
            selection.GetItems().Add(item);
            pointCursor.SetAttribute(DataObjectTemporaryAttributes.Used, true);
        }

        // The result starts from the starting record, the selection's selected item, and receives
        // each valid average with the summed weight; for example, three directions of weight 1
        // give weight 3.
        GMeasData result = selection.GetSelected().Cursor.ReadMeasData();
        if (result == null)
            return false;
        if (averages.GetAngleTrack().GetY() > 0d)
        {
            // The mean of the reductions is shifted back by the first direction and normalized.
            GAngle average = (GAngle)(averages.GetAngleTrack().GetX() / averages.GetAngleTrack().GetY()) + firstHz;
            averages.GetAngleTrack().SetHeading((double)average.Normalize());
            averages.GetAngleTrack().SetIsValid(true);
            result.SetHzAngle((GAngle)averages.GetAngleTrack().GetHeading());
            result.SetHzWeight((GWeight)averages.GetAngleTrack().GetY());
        }
        if (averages.GetHeightTrack().GetY() > 0d)
        {
            GAngle average = (GAngle)(averages.GetHeightTrack().GetX() / averages.GetHeightTrack().GetY());
            averages.GetHeightTrack().SetHeading((double)average.Normalize());
            averages.GetHeightTrack().SetIsValid(true);
            result.SetZAngle((GAngle)averages.GetHeightTrack().GetHeading());
            result.SetZWeight((GWeight)averages.GetHeightTrack().GetY());
        }
        if (averages.GetDistanceTrack().GetY() > 0d)
        {
            averages.GetDistanceTrack().SetHeading(averages.GetDistanceTrack().GetX() / averages.GetDistanceTrack().GetY());
            averages.GetDistanceTrack().SetIsValid(true);
            result.SetDistance((GDistance)averages.GetDistanceTrack().GetHeading());
            result.SetDistanceWeight((GWeight)averages.GetDistanceTrack().GetY());
        }
        if (averages.GetCoordinateTrack().GetY() > 0d)
        {
            averages.GetCoordinateTrack().SetHeading(averages.GetCoordinateTrack().GetX() / averages.GetCoordinateTrack().GetY());
            averages.GetCoordinateTrack().SetIsValid(true);
            result.SetHeightDifference((GHeight)averages.GetCoordinateTrack().GetHeading());
            result.SetHeightWeight((GWeight)averages.GetCoordinateTrack().GetY());
        }
        // The group counts as complete only with at least one valid average and more than one
        // item; a single observation is reported but not rewritten.
        averages.SetIsComplete(averages.GetAngleTrack().GetIsValid() || averages.GetHeightTrack().GetIsValid()
            || averages.GetDistanceTrack().GetIsValid() || averages.GetCoordinateTrack().GetIsValid());
        if (selection.GetItems().Count <= 1)
            averages.SetIsComplete(false);
        // Residuals and the linked-observations report are produced in Preview and for incomplete
        // groups too.
        EvaluateResiduals(selection, averages, stats);
        ReportWriter.WriteLinkedObservations(selection, averages, stats, GetReference());
        // Items after the first are marked with MarkForDeletion, the average is stored on the
        // starting record, and then ClearAttributes is called for that attribute on the primary
        // source.
        if (!hasSlopeDistance && (GetFlags() & CalcFlags.Preview) == 0 && averages.GetIsComplete())
        {
            for (int i = 1; i < selection.GetItems().Count; i++)
                selection.GetItems()[i].Cursor.SetAttribute(DataObjectTemporaryAttributes.MarkForDeletion, true);
            if (!selection.GetSelected().Cursor.Update(result, null, NotifyMode.Immediate, GDataSource.StoreOptions.None))
                return false;
            GetPrimarySource().ClearAttributes(DataObjectTemporaryAttributes.MarkForDeletion);
        }
        return true;
    }

    /// <summary>
    /// Writes the accepted, warning and rejected counts (CountB, CountD and CountE) of the primary,
    /// secondary and tertiary stores, which averaging filled for horizontal directions, zeniths and
    /// distances.
    /// </summary>
    private void WriteAveragingSummary(StyleSet stats)
    {
        GetReference().WriteWithFlags(ResourceStrings8.SummaryTitle(), ActionMode.Title);
        TextTable table = new TextTable();
        table.AddRow(ResourceStrings8.HzSectionTitle(), ActionMode.Header);
        table.AddEntry(ResourceStrings8.HzAcceptedLabel(), stats.GetPrimary().GetCountB());
        table.AddEntry(ResourceStrings8.HzWarningLabel(), stats.GetPrimary().GetCountD());
        table.AddEntry(ResourceStrings8.HzRejectedLabel(), stats.GetPrimary().GetCountE());
        table.AddRow(ResourceStrings8.ZSectionTitle(), ActionMode.Header);
        table.AddEntry(ResourceStrings8.ZAcceptedLabel(), stats.GetSecondary().GetCountB());
        table.AddEntry(ResourceStrings8.ZWarningLabel(), stats.GetSecondary().GetCountD());
        table.AddEntry(ResourceStrings8.ZRejectedLabel(), stats.GetSecondary().GetCountE());
        table.AddRow(ResourceStrings8.DistanceSectionTitle(), ActionMode.Header);
        table.AddEntry(ResourceStrings8.DistanceAcceptedLabel(), stats.GetTertiary().GetCountB());
        table.AddEntry(ResourceStrings8.DistanceWarningLabel(), stats.GetTertiary().GetCountD());
        table.AddEntry(ResourceStrings8.DistanceRejectedLabel(), stats.GetTertiary().GetCountE());
        GetReference().ApplyLayout(table, FormatOptions.None);
        GetReference().WriteBlankLines(2);
    }

    /// <summary>
    /// Averages repeated observations station by station. For each station record, every following
    /// record up to the next station, only selected ones when SkipUnselected is set, is passed to
    /// AverageStationObservations, which groups and marks that point's observations. The report
    /// starts with the warning and error limits for direction, zenith and distance, and ends with
    /// WriteAveragingSummary.
    /// </summary>
    private bool AverageObservations()
    {
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        if (!AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().ValidateCalculation(StationSetup.ValidationOptions.None))
            return false;
        // Used marks must start clear; they are also cleared after each station and on failure, so
        // no marks remain when the step ends.
        GetPrimarySource().ResetTemporaryAttributes();
        ItemRegistry.Upsert(GetReference());
        GetReference().WriteWithFlags(ResourceStrings8.AveragingTitle(), ActionMode.Title);
        GDataSourceCursor stationCursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        StyleSet stats = new StyleSet();
        TextTable table = new TextTable();
        // The strings from CacheDecoder are used only as text pieces around the labels and values
        // of these limit tables.
        string indent = CacheDecoder.LookupString(1405720279);
        table.AddRow(CacheDecoder.LookupString(1405768753) + ResourceStrings8.WarningLimitsTitle(), ActionMode.Header);
        // Direction limits come from DistanceStats, zenith limits from AngleStats and distance
        // limits from DistanceAccuracy, the same objects the classification uses.
        table.AddEntry(indent + ResourceStrings8.HzLimitLabel(), CacheDecoder.LookupString(1405768715) + GetReference().GetTranslator().Format(new GAngle(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceStats().GetWarningLimit())) + CacheDecoder.LookupString(1405704605), CellFlags.Raw);
        table.AddEntry(indent + ResourceStrings8.ZLimitLabel(), CacheDecoder.LookupString(1405768715) + GetReference().GetTranslator().Format(new GAngle(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().AngleStats().GetWarningLimit())) + CacheDecoder.LookupString(1405704605), CellFlags.Raw);
        table.AddEntry(indent + ResourceStrings8.DistanceLimitLabel(), CacheDecoder.LookupString(1405768715) + GetReference().GetTranslator().Format(new GDistance(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetWarningLimit())) + CacheDecoder.LookupString(1405704700), CellFlags.Raw);
        GetReference().ApplyLayout(table, FormatOptions.None);
        table = new TextTable();
        table.AddRow(CacheDecoder.LookupString(1405768732) + ResourceStrings8.ErrorLimitsTitle(), ActionMode.Header);
        table.AddEntry(indent + ResourceStrings8.HzLimitLabel(), CacheDecoder.LookupString(1405768715) + GetReference().GetTranslator().Format(new GAngle(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceStats().GetErrorLimit())) + CacheDecoder.LookupString(1405704605), CellFlags.Raw);
        table.AddEntry(indent + ResourceStrings8.ZLimitLabel(), CacheDecoder.LookupString(1405768715) + GetReference().GetTranslator().Format(new GAngle(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().AngleStats().GetErrorLimit())) + CacheDecoder.LookupString(1405704605), CellFlags.Raw);
        table.AddEntry(indent + ResourceStrings8.DistanceLimitLabel(), CacheDecoder.LookupString(1405768715) + GetReference().GetTranslator().Format(new GDistance(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetErrorLimit())) + CacheDecoder.LookupString(1405704700), CellFlags.Raw);
        GetReference().ApplyLayout(table, FormatOptions.None);
        GetReference().WriteBlankLines(1);
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.AveragingObservations(), GetPrimarySource().GetPathString()))
        {
            progress.SetCursor(stationCursor);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            while (stationCursor.MoveNext())
            {
                if (!stationCursor.CurrentObject().Matches(AttributeFilter.Station))
                    continue;
                GDataSourceCursor pointCursor = new GDataSourceCursor(stationCursor);
                while (pointCursor.MoveNext())
                {
                    if (pointCursor.CurrentObject().Matches(AttributeFilter.Station))
                        break;
                    if ((GetSearchFlags() & GDataSourceCursor.SearchFlags.SkipUnselected) != 0 && !pointCursor.CurrentObject().IsSelected)
                        continue;
                    // A failure clears the Used marks before returning false.
                    if (!AverageStationObservations(pointCursor, stats))
                    {
                        GetPrimarySource().ResetTemporaryAttributes();
                        return false;
                    }
                    progress.Step(pointCursor);
                }
                GetPrimarySource().ResetTemporaryAttributes();
            }
        }
        WriteAveragingSummary(stats);
        GetPrimarySource().ResetTemporaryAttributes();
        return true;
    }

    /// <summary>
    /// Averages reciprocal observations. For a record measured from station A to point B, it looks
    /// for every later station with B's id, takes that station's records aimed back at A, and
    /// compares the distances and the reduced height differences. Only stations after the current
    /// record are searched, so each pair is handled once, from the station that comes first in the
    /// source. A pair whose half difference is within the error limit is averaged, and flagged when
    /// it is over the warning limit; a larger one is only reported.
    /// </summary>
    private bool AverageReciprocalObservations()
    {
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        if (!AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().ValidateCalculation(StationSetup.ValidationOptions.None))
            return false;
        ItemRegistry.Upsert(GetReference());
        GetReference().WriteWithFlags(ResourceStrings8.ReciprocalTitle(), ActionMode.Title);
        GetReference().WriteBlankLines(1);
        // Column layout: 0 status text; 1 and 2 the two stations; 3 to 6 the forward and backward
        // distances, their difference and the average; 7 to 10 the forward and backward reduced
        // height differences, the misclosure and the average.
        GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings8.ReciprocalColumns(), null);
        GetReference().SetFieldKind(0, ColumnKind.Text, null);
        GetReference().SetFieldKind(1, ColumnKind.PntId, null);
        GetReference().SetFieldKind(2, ColumnKind.PntId, null);
        GetReference().SetFieldKind(3, ColumnKind.Distance, null);
        GetReference().SetFieldKind(4, ColumnKind.Distance, null);
        GetReference().SetFieldKind(5, ColumnKind.Distance, null);
        GetReference().SetFieldKind(6, ColumnKind.Distance, null);
        GetReference().SetFieldKind(7, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(8, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(9, ColumnKind.HeightDifference, null);
        GetReference().SetFieldKind(10, ColumnKind.HeightDifference, null);
        GetReference().WriteRecords(ActionMode.Header);
        GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.ProcessingReciprocal(), GetPrimarySource().GetPathString()))
        {
            progress.SetCursor(cursor);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            GMeasData station = null;
            using (IScope transaction = cursor.GetDataSource().BeginTransaction(null))
            {
                while (cursor.MoveNext())
                {
                    progress.Step(cursor);
                    // A station record only sets the current station, before the selection check,
                    // so an unselected station still counts.
                    if (cursor.CurrentObject().Matches(AttributeFilter.Station))
                    {
                        station = cursor.ReadMeasData();
                        continue;
                    }
                    if ((GetSearchFlags() & GDataSourceCursor.SearchFlags.SkipUnselected) != 0 && !cursor.CurrentObject().IsSelected)
                        continue;
                    GMeasData forward = cursor.ReadMeasData();
                    if (forward == null)
                        return false;
                    // Records before any station have nothing to be reciprocal to.
                    if (station == null)
                        continue;

                    // ----- Search the station at the measured point -----

                    GDataSourceCursor stationCursor = new GDataSourceCursor(cursor);
                    // Searches the rest of the source for stations whose id equals the forward
                    // record's point.
                    while (stationCursor.MoveNext())
                    {
                        if (!stationCursor.CurrentObject().Matches(AttributeFilter.Station))
                            continue;
                        GMeasData otherStation = stationCursor.ReadMeasData();
                        if (otherStation == null)
                            return false;
                        if (!GPntId.AreEqual(forward.GetPntId(), otherStation.GetPntId()))
                            continue;
                        GDataSourceCursor backCursor = new GDataSourceCursor(stationCursor);
                        while (backCursor.MoveNext())
                        {
                            if (backCursor.CurrentObject().Matches(AttributeFilter.Station))
                                break;
                            if ((GetSearchFlags() & GDataSourceCursor.SearchFlags.SkipUnselected) != 0 && !backCursor.CurrentObject().IsSelected)
                                continue;
                            GMeasData backward = backCursor.ReadMeasData();
                            if (backward == null)
                                return false;
                            bool distanceAveraged = false;
                            bool heightAveraged = false;
                            bool hasHeights = false;
                            // Only records pointing back at the current station form a pair.
                            if (!GPntId.AreEqual(station.GetPntId(), backward.GetPntId()))
                                continue;

                            bool isError = false;
                            bool isWarning = false;
                            bool isSlope = false;
                            GDistance forwardDistance = forward.GetDistance();
                            GDistance backwardDistance = backward.GetDistance();
                            GDistance distanceDifference = default(GDistance);
                            GHeight forwardHeight = default(GHeight);
                            GHeight backwardHeight = default(GHeight);
                            GHeight averageHeight = default(GHeight);
                            GHeight heightMisclosure = default(GHeight);

                            // ----- Distances -----

                            if (forward.HasDistance() && backward.HasDistance())
                            {
                                // Slope distances cannot be compared: the pair is reported as an
                                // error, and nothing is stored for it.
                                if (forward.IsSlopeDistance() || backward.IsSlopeDistance())
                                {
                                    ItemUpdater.AddWarning(this, ErrorIds.SlopeDistanceInReciprocal(), forward.GetPntId());
                                    isSlope = true;
                                    isError = true;
                                }
                                else
                                {
                                    // Weights that are not positive take GWeight.DefaultWeight;
                                    // the averaged records get the summed weight.
                                    if (!forward.GetDistanceWeight().HasPositiveWeight())
                                        forward.SetDistanceWeight((GWeight)GWeight.DefaultWeight);
                                    if (!backward.GetDistanceWeight().HasPositiveWeight())
                                        backward.SetDistanceWeight((GWeight)GWeight.DefaultWeight);
                                    double distanceWeight = forward.GetDistanceWeight().GetWeightValue() + backward.GetDistanceWeight().GetWeightValue();
                                    // The half difference is tested against the DistanceAccuracy
                                    // limits. Example: 100.004 and 99.998 differ by 0.006, which
                                    // halves to 0.003; with a warning limit of 0.005 and an error
                                    // limit of 0.010, both records get the weighted mean, 100.001
                                    // for equal weights, and weights 1 and 1 become 2.
                                    distanceDifference = forward.GetDistance() - backward.GetDistance();
                                    GDistance halfDifference = (GDistance)((double)distanceDifference / 2d);
                                    if (Math.Abs((double)halfDifference) > Math.Abs((double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetErrorLimit()))
                                    {
                                        isError = true;
                                    }
                                    else if (Math.Abs((double)halfDifference) > Math.Abs((double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetWarningLimit()))
                                    {
                                        isWarning = true;
                                        distanceAveraged = true;
                                    }
                                    else
                                    {
                                        distanceAveraged = true;
                                    }
                                    if (distanceAveraged)
                                    {
                                        GDistance averageDistance = (GDistance)(((double)forward.GetDistance() * forward.GetDistanceWeight().GetWeightValue()
                                            + (double)backward.GetDistance() * backward.GetDistanceWeight().GetWeightValue()) / distanceWeight);
                                        backward.SetDistance(averageDistance);
                                        forward.SetDistance(averageDistance);
                                        forward.SetDistanceWeight((GWeight)distanceWeight);
                                        backward.SetDistanceWeight((GWeight)distanceWeight);
                                    }
                                }
                            }

                            // ----- Height differences -----

                            if (forward.HasHeightDifference() && backward.HasHeightDifference() && forward.HasInstrumentHeight() && backward.HasInstrumentHeight()
                                && station.HasInstrumentHeight() && otherStation.HasInstrumentHeight())
                            {
                                // Heights need both height differences and all four instrument
                                // heights, of both stations and both records. Each side is reduced
                                // mark to mark as dh plus the station height minus the record
                                // height. The two sides should cancel, so the misclosure is
                                // −(forward + backward), and its half is tested against the
                                // DistanceAccuracy limits.
                                if (!forward.GetHeightWeight().HasPositiveWeight())
                                    forward.SetHeightWeight((GWeight)GWeight.DefaultWeight);
                                if (!backward.GetHeightWeight().HasPositiveWeight())
                                    backward.SetHeightWeight((GWeight)GWeight.DefaultWeight);
                                double heightWeight = forward.GetHeightWeight().GetWeightValue() + backward.GetHeightWeight().GetWeightValue();
                                hasHeights = true;
                                forwardHeight = forward.GetHeightDifference() + station.GetInstrumentHeight() - forward.GetInstrumentHeight();
                                backwardHeight = backward.GetHeightDifference() + otherStation.GetInstrumentHeight() - backward.GetInstrumentHeight();
                                heightMisclosure = (GHeight)(-(double)(forwardHeight + backwardHeight));
                                GHeight halfMisclosure = (GHeight)((double)heightMisclosure / 2d);
                                if (Math.Abs((double)halfMisclosure) > Math.Abs((double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetErrorLimit()))
                                {
                                    isError = true;
                                }
                                else if (Math.Abs((double)halfMisclosure) > Math.Abs((double)AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetWarningLimit()))
                                {
                                    isWarning = true;
                                    heightAveraged = true;
                                }
                                else
                                {
                                    heightAveraged = true;
                                }
                                if (heightAveraged)
                                {
                                    // The weighted mean uses the forward value and the negated
                                    // backward value, and each record's stored dh is derived back
                                    // from it. Example: forward +5.012 and backward −5.004 with
                                    // weights 1 give a misclosure of −0.008 and an average of
                                    // +5.008, so the forward side becomes +5.008 and the backward
                                    // side −5.008 as mark-to-mark values.
                                    averageHeight = (GHeight)(((double)forwardHeight * forward.GetHeightWeight().GetWeightValue()
                                        - (double)backwardHeight * backward.GetHeightWeight().GetWeightValue()) / heightWeight);
                                    forward.SetHeightDifference(averageHeight - station.GetInstrumentHeight() + forward.GetInstrumentHeight());
                                    backward.SetHeightDifference((GHeight)(-(double)averageHeight) - otherStation.GetInstrumentHeight() + backward.GetInstrumentHeight());
                                    forward.SetHeightWeight((GWeight)heightWeight);
                                    backward.SetHeightWeight((GWeight)heightWeight);
                                }
                            }

                            // ----- Report row -----

                            GetReference().SetValue(1, station.GetPntId());
                            // The row shows the pair's raw values. The status column carries one
                            // CacheDecoder text for an error and another for a warning, and slope
                            // pairs get the error text.
                            GetReference().SetValue(2, otherStation.GetPntId());
                            if (isSlope)
                            {
                                GetReference().SetTextValue(3, ResourceStrings8.SlopeDistanceText());
                                GetReference().SetValue(0, CacheDecoder.LookupString(1405707211));
                            }
                            else
                            {
                                if (isError)
                                    GetReference().SetValue(0, CacheDecoder.LookupString(1405707211));
                                else if (isWarning)
                                    GetReference().SetValue(0, CacheDecoder.LookupString(1405709650));
                                if (forward.HasDistance())
                                    GetReference().SetValue(3, forwardDistance);
                                if (backward.HasDistance())
                                    GetReference().SetValue(4, backwardDistance);
                                // The difference and the average appear only when the distances
                                // were compared.
                                if (distanceDifference.IsReady())
                                {
                                    GetReference().SetValue(5, distanceDifference);
                                    if (distanceAveraged)
                                        GetReference().SetValue(6, forward.GetDistance());
                                }
                                if (hasHeights)
                                {
                                    GetReference().SetValue(7, forwardHeight);
                                    GetReference().SetValue(8, backwardHeight);
                                    GetReference().SetValue(9, heightMisclosure);
                                    if (heightAveraged)
                                        GetReference().SetValue(10, averageHeight);
                                }
                            }
                            GetReference().FlushRecords(null);
                            // Any error in distance or height blocks storing both records.
                            // Otherwise both are written in the transaction when something was
                            // averaged and Preview is clear.
                            if (!isError && (GetFlags() & CalcFlags.Preview) == 0 && (distanceAveraged || heightAveraged))
                            {
                                if (!cursor.Update(forward, transaction, NotifyMode.Immediate, GDataSource.StoreOptions.None))
                                    return false;
                                if (!backCursor.Update(backward, transaction, NotifyMode.Immediate, GDataSource.StoreOptions.None))
                                    return false;
                            }
                        }
                    }
                }
                transaction.Commit();
            }
        }
        // Closes the table after all pairs.
        GetReference().WriteTrailer(ActionMode.Header);
        return true;
    }

    /// <summary>
    /// Returns the next station to copy, or null when none is left. Only records with an index
    /// below count are considered; CopyStations takes that item count before copying starts.
    /// Without sorting, the result is the first station not yet marked Used. With sorting, it is
    /// the unused station whose id the source's comparer ranks lowest, with an earlier station
    /// winning on equal ids.
    /// </summary>
    private static GDataSourceCursor FindNextStation(GDataSource source, GDataSourceCursor cursor, long count, CopyOptions options)
    {
        if (cursor == null)
        {
            cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
            cursor.MoveFirst();
        }
        // Without sorting, the passed cursor is moved on to the next station, or to the index
        // limit, when it is not on a station.
        if (!cursor.ReadMeasData().Matches(AttributeFilter.Station) && !options.GetSortStations())
        {
            while (cursor.MoveNext())
            {
                if (cursor.GetCursorIndex().GetIndex() >= count || cursor.CurrentObject().Matches(AttributeFilter.Station))
                    break;
            }
        }
        GDataSourceCursor candidate = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
        GDataSourceCursor best = null;
        IKeyedItem bestId = null;
        while (candidate.MoveNext())
        {
            if (candidate.GetCursorIndex().GetIndex() >= count)
                return best;
            // CopyStations marks each copied station Used, so it is not returned again.
            if (!candidate.CurrentObject().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used) && candidate.CurrentObject().Matches(AttributeFilter.Station))
            {
                if (!options.GetSortStations())
                    return candidate;
                IKeyedItem candidateId = candidate.CurrentPointId();
                if (best == null || source.GetObjectComparer().Compare(bestId, candidateId) > 0)
                {
                    // A clone is kept because candidate moves on while the search continues.
                    best = candidate.Clone();
                    bestId = candidate.CurrentPointId();
                }
            }
        }
        return best;
    }

    /// <summary>
    /// Returns the next unused point of the station at stationCursor, scanning with SkipUsed added
    /// and stopping at the next station, or null when none is left. With orientation-first on, the
    /// Orientation filter accepts only orientation points, and any other filter excludes them; with
    /// it off, the filter is ignored. Sorting picks the lowest id, with a later record winning on
    /// equal ids.
    /// </summary>
    private static GDataSourceCursor FindNextPoint(GDataSource source, GDataSourceCursor stationCursor, CopyOptions options, AttributeFilter filter)
    {
        GDataSourceCursor best = null;
        IKeyedItem bestId = null;
        GDataSourceCursor cursor = stationCursor.Clone();
        cursor.TrySetCursor(CursorIndex.Invalid);
        cursor.AddSearchFlags(GDataSourceCursor.SearchFlags.SkipUsed);
        while (cursor.MoveNext())
        {
            if (cursor.CurrentObject().Matches(AttributeFilter.Station))
                break;
            if (cursor.CurrentObject().HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
                continue;
            if (options.GetOrientationFirst())
            {
                if (filter == AttributeFilter.Orientation)
                {
                    if (!cursor.CurrentObject().Matches(AttributeFilter.Orientation))
                        continue;
                }
                else if (cursor.CurrentObject().Matches(AttributeFilter.Orientation))
                {
                    continue;
                }
            }
            // Without sorting, the first accepted record is returned.
            if (!options.GetSortPoints())
                return cursor;
            IKeyedItem pointId = cursor.CurrentPointId();
            if (best == null || source.GetObjectComparer().Compare(bestId, pointId) >= 0)
            {
                best = cursor.Clone();
                bestId = cursor.CurrentPointId();
            }
        }
        return best;
    }

    /// <summary>
    /// Copies stations with their points into the secondary data source
    /// </summary>
    public bool CopyStations(CopyOptions options)
    {
        // Copies each station record of the primary source, followed by its points, into the
        // secondary source, in the order that options sets. Each copied record is marked Used so
        // that FindNextStation and FindNextPoint move on; when both sources are the same, the
        // marks are cleared after the loop. An unreadable station or a failed AddObject returns
        // false.
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        if (!CheckDataSource(GetSecondarySource()))
            return false;
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.ProcessingPoints(), GetPrimarySource().GetPathString()))
        {
            // The count is fixed before any copy, so the station search stays within the records
            // that existed when copying began.
            int count = GetPrimarySource().CountItems(DataScope.All);
            GetPrimarySource().ResetTemporaryAttributes();
            for (GDataSourceCursor stationCursor = FindNextStation(GetPrimarySource(), null, count, options);
                 stationCursor != null;
                 stationCursor = FindNextStation(GetPrimarySource(), stationCursor, count, options))
            {
                GDataSourceCursor copyCursor = new GDataSourceCursor(stationCursor);
                GMeasData station = copyCursor.ReadMeasData();
                if (station == null)
                    return false;
                if (!GetSecondarySource().AddObject(station, null, GDataSource.SourceKind.Default, null))
                    return false;
                copyCursor.SetAttribute(DataObjectTemporaryAttributes.Used, true);
                // The station cursor is moved off the station record before its points are
                // searched.
                stationCursor.MoveNext();
                if (options.GetOrientationFirst())
                {
                    // Orientation points are copied first when asked for, then the rest;
                    // FindNextPoint is asked again after each copy and skips what is already Used.
                    GDataSourceCursor orientationCursor = FindNextPoint(GetPrimarySource(), stationCursor, options, AttributeFilter.Orientation);
                    while (orientationCursor != null)
                    {
                        GMeasData orientation = orientationCursor.ReadMeasData();
                        if (orientation == null)
                            break;
                        if (!GetSecondarySource().AddObject(orientation, null, GDataSource.SourceKind.Default, null))
                            return false;
                        orientationCursor.SetAttribute(DataObjectTemporaryAttributes.Used, true);
                        orientationCursor = FindNextPoint(GetPrimarySource(), stationCursor, options, AttributeFilter.Orientation);
                    }
                }
                GDataSourceCursor pointCursor;
                while ((pointCursor = FindNextPoint(GetPrimarySource(), stationCursor, options, AttributeFilter.Detail)) != null)
                {
                    GMeasData point = pointCursor.ReadMeasData();
                    // An unreadable point ends this station's points but not the copy as a whole.
                    if (point == null)
                        break;
                    if (!GetSecondarySource().AddObject(point, null, GDataSource.SourceKind.Default, null))
                        return false;
                    pointCursor.SetAttribute(DataObjectTemporaryAttributes.Used, true);
                }
            }
            if (ReferenceEquals(GetPrimarySource(), GetSecondarySource()))
                GetPrimarySource().ClearAttributes(DataObjectTemporaryAttributes.Used);
        }
        GetPrimarySource().ResetTemporaryAttributes();
        GetPrimarySource().NotifyContentsChanged();
        return true;
    }

    /// <summary>
    /// Finds, from the cursor's own record onward, the next station (the first link) and a later
    /// station with the same id (the second link), and returns true only when both exist. When the
    /// first is found without a partner, FirstLink stays set and false is returned, which
    /// TransferOrientation uses to move past that station; a null FirstLink means no station is
    /// left.
    /// </summary>
    private static bool FindStationPair(LinkSet links)
    {
        links.SetFirstLink(null);
        links.SetSecondLink(null);
        links.Links().ClearEntries();
        GDataSourceCursor cursor = links.Cursor().Clone();
        // One step back, so that the search starts on the cursor's own record.
        cursor.TrySetCursor(cursor.GetCursorIndex().Previous());
        while (cursor.MoveNext())
        {
            if (cursor.CurrentObject().Matches(AttributeFilter.Station))
            {
                links.SetFirstLink(cursor.Clone());
                links.SetReferencePoint(cursor.CurrentPointId());
                break;
            }
        }
        if (links.FirstLink() == null)
            return false;
        cursor = links.FirstLink().Clone();
        while (cursor.MoveNext())
        {
            if (cursor.CurrentObject().Matches(AttributeFilter.Station) && GPntId.AreEqual(cursor.CurrentPointId(), links.ReferencePoint()))
            {
                links.SetSecondLink(cursor);
                return true;
            }
        }
        return false;
    }

    private static bool CollectAngleLinks(LinkSet links)
    {
        // Both set-ups must have the same instrument height, within 1e-08, when both have one;
        // otherwise a warning names the station and no links are made.
        GMeasData firstStation = links.FirstLink().ReadMeasData();
        GMeasData secondStation = links.SecondLink().ReadMeasData();
        if (firstStation == null || secondStation == null)
            return false;
        if (firstStation.HasInstrumentHeight() && secondStation.HasInstrumentHeight()
            && !MathUtil.IsWithinTolerance((double)firstStation.GetInstrumentHeight(), (double)secondStation.GetInstrumentHeight(), 1e-08))
        {
            string message = string.Format(MessageResources2.InstrumentHeightsDiffer(), GeometryFactory.GetFormatter().Format(links.ReferencePoint(), ValueFormatter.FormatOptions.Compact));
            AppHost.ShowErrorMessage(LogLevel3.Warning, message, null, null, MessageOptions.None);
            return false;
        }
        // Every non-excluded record with a direction in the first set-up is linked with each
        // non-excluded record of the same point with a direction in the second set-up; the method
        // returns whether any link exists.
        GDataSourceCursor firstCursor = links.FirstLink().Clone();
        while (firstCursor.MoveNext())
        {
            if (firstCursor.CurrentObject().Matches(AttributeFilter.Station))
                break;
            GMeasData firstMeas = firstCursor.ReadMeasData();
            if (firstMeas.IsExcluded() || !firstMeas.HasHzAngle())
                continue;
            GDataSourceCursor secondCursor = links.SecondLink().Clone();
            while (secondCursor.MoveNext())
            {
                if (secondCursor.CurrentObject().Matches(AttributeFilter.Station))
                    break;
                GMeasData secondMeas = secondCursor.ReadMeasData();
                if (!secondMeas.IsExcluded() && GPntId.AreEqual(firstMeas.GetPntId(), secondMeas.GetPntId()) && secondMeas.HasHzAngle())
                {
                    AngleLink link = new AngleLink();
                    link.SetFirstMeas(firstMeas);
                    link.SetFirstCursor(firstCursor.Clone());
                    link.SetSecondMeas(secondMeas);
                    link.SetSecondCursor(secondCursor.Clone());
                    links.Links().InsertEntry(link, -1);
                }
            }
        }
        return links.Links().GetCount() > 0;
    }

    /// <summary>
    /// Adds the offset held in links, set by ComputeAngleOffset, to every direction of the second
    /// set-up and normalizes it, all in one transaction. Example: with an offset of 15°, a
    /// direction of 355° becomes 370°, which normalizes to 10°. At least one link is needed, and a
    /// failed read or update returns false before Commit.
    /// </summary>
    private bool ApplyAngleOffset(LinkSet links)
    {
        if (links.Links().GetCount() < 1)
            return false;
        GDataSourceCursor cursor = links.SecondLink().Clone();
        using (IScope transaction = cursor.GetDataSource().BeginTransaction(null))
        {
            while (cursor.MoveNext())
            {
                if (cursor.CurrentObject().Matches(AttributeFilter.Station))
                    break;
                GMeasData meas = cursor.ReadMeasData();
                if (meas == null)
                    return false;
                meas.SetHzAngle(meas.GetHzAngle() + links.AngleOffset());
                meas.SetHzAngle(meas.GetHzAngle().Normalize());
                if (!cursor.Update(meas, transaction, NotifyMode.Immediate, GDataSource.StoreOptions.None))
                    return false;
            }
            transaction.Commit();
        }
        // The second set-up's station is then marked Used, and the marks are cleared when the
        // primary and secondary sources are the same.
        cursor = links.SecondLink().Clone();
        cursor.SetAttribute(DataObjectTemporaryAttributes.Used, true);
        if (ReferenceEquals(GetPrimarySource(), GetSecondarySource()))
            GetPrimarySource().ClearAttributes(DataObjectTemporaryAttributes.Used);
        return true;
    }

    /// <summary>
    /// Transfers orientation between repeated set-ups on the same station
    /// </summary>
    public bool TransferOrientation()
    {
        // Copies the stations, sorted by id, within the primary source, then walks the source for
        // pairs of set-ups on the same station. For each pair with common points a
        // TransferOrientationDialog is shown, and when it returns true the offset is applied to
        // the second set-up. The scan then resumes after the first set-up, so a station with three
        // set-ups pairs the first with the second, then the second with the third.
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        // The primary and secondary sources are made the same, so CopyStations adds the sorted
        // copies to this source and clears Used afterwards.
        SetSecondarySource(GetPrimarySource());
        CopyOptions options = new CopyOptions();
        options.SetSortStations(true);
        if (!CopyStations(options))
            return false;
        GetPrimarySource().ResetTemporaryAttributes();
        LinkSet links = new LinkSet();
        links.SetCursor(new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null));
        links.Cursor().MoveFirst();
        while (!links.Cursor().IsAtEnd())
        {
            if (!FindStationPair(links))
            {
                if (links.FirstLink() == null)
                    break;
            }
            else if (CollectAngleLinks(links))
            {
                TransferOrientationDialog dialog = new TransferOrientationDialog(this, links);
                bool? result = dialog.ShowDialog();
                if (result == true)
                    ApplyAngleOffset(links);
            }
            links.SetCursor(links.FirstLink().Clone());
            links.Cursor().MoveNext();
        }
        GetPrimarySource().ResetTemporaryAttributes();
        GetPrimarySource().NotifyContentsChanged();
        return true;
    }

    /// <summary>
    /// Computes the mean orientation offset of the links and their residuals
    /// </summary>
    public bool ComputeAngleOffset(LinkSet links)
    {
        // The offset is the plain mean of (first − second) over the links marked AllVisible, each
        // difference wrapped into −π..π; 10° − 355° gives −345°, which wraps to +15°. The offset
        // is stored normalized, and every link, visible or not, gets its residual first − second −
        // offset, wrapped the same way. For example, differences of 15.002° and 14.998° give an
        // offset of 15.000° and residuals of +0.002° and −0.002°. With no visible link, the method
        // returns false and leaves the offset unchanged.
        double sum = 0d;
        int count = 0;
        foreach (PointRecord5 entry in links.Links().GetEntries())
        {
            // Entries are taken as AngleLink; CollectAngleLinks inserts only that type.
            AngleLink link = entry as AngleLink;
            if (link.AllVisible)
            {
                double difference = (double)(link.FirstMeas().GetHzAngle() - link.SecondMeas().GetHzAngle());
                if (difference > Math.PI)
                    difference -= 2 * Math.PI;
                if (difference < -Math.PI)
                    difference += 2 * Math.PI;
                sum += difference;
                count++;
            }
        }
        if (count <= 0)
            return false;
        links.SetAngleOffset(GAngle.Normalize((GAngle)(sum / count)));
        foreach (PointRecord5 entry in links.Links().GetEntries())
        {
            AngleLink link = entry as AngleLink;
            double error = (double)(link.FirstMeas().GetHzAngle() - link.SecondMeas().GetHzAngle() - links.AngleOffset());
            if (error > Math.PI)
                error -= 2 * Math.PI;
            if (error < -Math.PI)
                error += 2 * Math.PI;
            link.SetAngleError((GAngle)error);
        }
        return true;
    }

    /// <summary>
    /// Writes the list of the primary source's records to the polar export file
    /// (PolarExportSettings.GetExportTarget, set by FilterPage): one line a record, tab-separated,
    /// the columns the flags choose (FilterPage sets one flag a ticked column) in the order of
    /// CalcFlags, then the horizontal direction, zenith angle and distance. False without a usable
    /// source or target file, or when the file cannot be written (logged).
    /// </summary>
    public bool Run()
    {
        if (!CheckDataSource(GetPrimarySource()))
            return false;
        // The target path comes from the polar export settings; an empty or blank path returns
        // false without a message.
        string path = AppHost.GetUserSettings().GetPolarExportSettings().GetExportTarget().GetPath();
        if (string.IsNullOrWhiteSpace(path))
            return false;
        // Values are formatted with the shared formatter, and the equipment name is read once for
        // all lines.
        ValueFormatter formatter = GeometryFactory.GetFormatter();
        string equipment = AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().Name();
        GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        cursor.SetSearchFlags(GetSearchFlags());
        try
        {
            // The file is overwritten, not appended to.
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter(path, false))
            {
                while (cursor.MoveNext())
                {
                    GMeasData meas = cursor.ReadMeasData();
                    // An unreadable record returns false; the using block still closes the file,
                    // which keeps the lines written so far.
                    if (meas == null)
                        return false;
                    List<string> fields = new List<string>();
                    DateTime observed = meas.GetObserved();
                    // The date and time columns stay empty when the record has no valid
                    // observation date.
                    bool dated = GDataObject.IsValidDate(observed);
                    if ((GetFlags() & CalcFlags.Number) != 0)
                        fields.Add(formatter.Format(meas.PntId().GetNumber()));
                    if ((GetFlags() & CalcFlags.Name) != 0)
                        fields.Add(formatter.Format(meas.PntId(), ValueFormatter.FormatOptions.Compact).Trim());
                    if ((GetFlags() & CalcFlags.Code) != 0)
                        fields.Add(meas.IsPntCodeValid() ? formatter.Format(meas.GetCode()) : string.Empty);
                    if ((GetFlags() & CalcFlags.Description) != 0)
                        fields.Add(meas.HasNote2() ? meas.GetNote() : string.Empty);
                    if ((GetFlags() & CalcFlags.Zone) != 0)
                        fields.Add(formatter.Format(meas.PntId().GetZpmzNo()));
                    if ((GetFlags() & CalcFlags.EquipmentName) != 0)
                        fields.Add(equipment ?? string.Empty);
                    if ((GetFlags() & CalcFlags.EquipmentHeight) != 0)
                        fields.Add(meas.HasInstrumentHeight() ? formatter.Format(meas.GetInstrumentHeight()) : string.Empty);
                    if ((GetFlags() & CalcFlags.HeightFromDescriptions) != 0)
                        fields.Add(meas.HasTargetHeight() ? formatter.Format(meas.GetTargetHeight()) : string.Empty);
                    // The date and time use the current culture's short date (d) and long time (T)
                    // patterns.
                    if ((GetFlags() & CalcFlags.ObservationDate) != 0)
                        fields.Add(dated ? observed.ToString("d", System.Globalization.CultureInfo.CurrentCulture) : string.Empty);
                    if ((GetFlags() & CalcFlags.ObservationTime) != 0)
                        fields.Add(dated ? observed.ToString("T", System.Globalization.CultureInfo.CurrentCulture) : string.Empty);
                    // The three measurement columns are written for every record and left empty
                    // when a value is missing, so each line has the same number of fields for a
                    // given flag set.
                    fields.Add(meas.HasHzAngle() ? formatter.Format(meas.GetHzAngle()) : string.Empty);
                    fields.Add(meas.HasZAngle() ? formatter.Format(meas.GetZAngle()) : string.Empty);
                    fields.Add(meas.HasDistance() ? formatter.Format(meas.GetDistance()) : string.Empty);
                    // Fields are joined with tabs, without quoting.
                    writer.WriteLine(string.Join("\t", fields));
                }
            }
        }
        catch (System.IO.IOException ex)
        {
            // Write and access errors are logged with the path and end the export with false;
            // other exceptions are not caught here.
            Logger.Log(path, ex, Logger.LogOptions.None);
            return false;
        }
        catch (UnauthorizedAccessException ex)
        {
            Logger.Log(path, ex, Logger.LogOptions.None);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Executes calculations
    /// </summary>
    public bool ExecuteCalculation()
    {
        // Runs the chosen steps in a fixed order: horizontal distances, face merge, zero
        // orientation, zenith index, refraction, heights from zenith, height reduction, averaging
        // and reciprocal averaging. The order matters. For example, records merged from faces
        // carry IndexCorrected and are then skipped by the zenith index correction, and heights
        // from zenith skip records that already have a height difference.
        if (GetPrimarySource() == null)
            return false;
        // A PointRecorder is created on first use and kept for later runs.
        if (GetReference() == null)
            SetReference(new PointRecorder(this));
        // Because && short-circuits, a step that returns false skips every later step; the
        // notification and the report manager below still run.
        bool ret = true;
        if ((GetFlags() & CalcFlags.HorizontalDistances) != 0)
            ret = ret && ReduceDistances();
        if ((GetFlags() & CalcFlags.MergeFaces) != 0)
            ret = ret && MergeFaces();
        if ((GetFlags() & CalcFlags.ZeroOrientation) != 0)
            ret = ret && ZeroOrientation();
        if ((GetFlags() & CalcFlags.ZenithIndex) != 0)
            ret = ret && CorrectZenithIndex();
        if ((GetFlags() & CalcFlags.Refraction) != 0)
            ret = ret && CalculateRefraction();
        if ((GetFlags() & CalcFlags.HeightsFromZenith) != 0)
            ret = ret && CalculateHeightDifferences();
        if ((GetFlags() & CalcFlags.ReduceHeights) != 0)
            ret = ret && ReduceHeightsToMarks();
        if ((GetFlags() & CalcFlags.AverageObservations) != 0)
            ret = ret && AverageObservations();
        if ((GetFlags() & CalcFlags.ReciprocalObservations) != 0)
            ret = ret && AverageReciprocalObservations();
        GetPrimarySource().NotifyContentsChanged();
        ReportManager.ShowReportManagerForItem(GetReference().GetSource());
        return true;
    }

    /// <summary>
    /// Callback for ProcessMatchingRecords: Skip when ApplyRefraction returns false, Modified
    /// outside Preview, and Unchanged in Preview, where the change is only reported.
    /// </summary>
    private DataSourceUtils.RecordAction ProcessRefraction(GMeasData meas)
    {
        if (!ApplyRefraction(meas))
            return DataSourceUtils.RecordAction.Skip;
        if ((GetFlags() & CalcFlags.Preview) == 0)
            return DataSourceUtils.RecordAction.Modified;
        return DataSourceUtils.RecordAction.Unchanged;
    }

    /// <summary>
    /// Pair of horizontal directions to the same point from two set-ups
    /// </summary>
    public sealed class AngleLink : PointRecord5
    {
        /// <summary>
        /// The two directions to the same point, from the first and the second set-up, with cursors
        /// on their records.
        /// </summary>
        private GMeasData _firstMeas;
        private GDataSourceCursor _firstCursor;
        private GMeasData _secondMeas;
        private GDataSourceCursor _secondCursor;
        /// <summary>
        /// Residual of this link against the mean offset, set by ComputeAngleOffset.
        /// </summary>
        private GAngle _angleError;

        public GMeasData FirstMeas()
        {
            return _firstMeas;
        }

        public void SetFirstMeas(GMeasData meas)
        {
            _firstMeas = meas;
        }

        public GDataSourceCursor FirstCursor()
        {
            return _firstCursor;
        }

        public void SetFirstCursor(GDataSourceCursor cursor)
        {
            _firstCursor = cursor;
        }

        public GMeasData SecondMeas()
        {
            return _secondMeas;
        }

        public void SetSecondMeas(GMeasData meas)
        {
            _secondMeas = meas;
        }

        public GDataSourceCursor SecondCursor()
        {
            return _secondCursor;
        }

        public void SetSecondCursor(GDataSourceCursor cursor)
        {
            _secondCursor = cursor;
        }

        public GAngle AngleError()
        {
            return _angleError;
        }

        public void SetAngleError(GAngle angleError)
        {
            _angleError = angleError;
        }

        /// <summary>
        /// Supplies the point id and the angle error for table columns; other kinds go to the base
        /// class.
        /// </summary>
        public override object ReadValue(ColumnKind kind)
        {
            switch (kind)
            {
                case ColumnKind.PntId:
                    return FirstMeas().GetPntId();
                case ColumnKind.AngleError:
                    return AngleError();
                default:
                    return base.ReadValue(kind);
            }
        }
    }

    /// <summary>
    /// Two set-ups on the same station and their direction links
    /// </summary>
    public sealed class LinkSet
    {
        /// <summary>
        /// Scan position of TransferOrientation; FindStationPair starts on its record.
        /// </summary>
        private GDataSourceCursor _cursor;
        /// <summary>
        /// Cursors on the first and second station records of the pair; FirstLink stays null when
        /// no station is left.
        /// </summary>
        private GDataSourceCursor _firstLink;
        private GDataSourceCursor _secondLink;
        /// <summary>
        /// Id of the first station, matched against later stations.
        /// </summary>
        private IKeyedItem _referencePoint;
        /// <summary>
        /// Offset added to the second set-up's directions; ComputeAngleOffset sets it.
        /// </summary>
        private GAngle _angleOffset;
        /// <summary>
        /// Cleared by FindStationPair and filled by CollectAngleLinks for each pair.
        /// </summary>
        private LinkList _links = new LinkList();

        public GDataSourceCursor Cursor()
        {
            return _cursor;
        }

        public void SetCursor(GDataSourceCursor cursor)
        {
            _cursor = cursor;
        }

        public GDataSourceCursor FirstLink()
        {
            return _firstLink;
        }

        public void SetFirstLink(GDataSourceCursor cursor)
        {
            _firstLink = cursor;
        }

        public GDataSourceCursor SecondLink()
        {
            return _secondLink;
        }

        public void SetSecondLink(GDataSourceCursor cursor)
        {
            _secondLink = cursor;
        }

        public IKeyedItem ReferencePoint()
        {
            return _referencePoint;
        }

        public void SetReferencePoint(IKeyedItem referencePoint)
        {
            _referencePoint = referencePoint;
        }

        public LinkList Links()
        {
            return _links;
        }

        public void SetLinks(LinkList links)
        {
            _links = links;
        }

        public GAngle AngleOffset()
        {
            return _angleOffset;
        }

        public void SetAngleOffset(GAngle angleOffset)
        {
            _angleOffset = angleOffset;
        }
    }

    /// <summary>
    /// List of direction links
    /// </summary>
    [DefaultMember("Item")]
    public sealed class LinkList : EntryCollection
    {
        public AngleLink GetLinkAt(int index)
        {
            // Returns null when the entry at index is not an AngleLink.
            return GetEntries()[index] as AngleLink;
        }
    }

    /// <summary>
    /// Where MarkOrientationPoints looks for the points to mark, one bit per source (set by
    /// MeasDataSettings.BuildMarkingFilter and kept in NumberingContext).
    /// </summary>
    [System.Flags]
    public enum ObjectHandle
    {
        /// <summary>
        /// Each bit turns on one test in MarkOrientationPoints, and the tests are tried in this
        /// order until one matches.
        /// </summary>
        None = 0,
        Station = 1,
        Drawing = 2,
        Code = 4,
        NumberRange = 8,
        Prefix = 16,
        PrefixRange = 32,
    }

    /// <summary>
    /// How CopyStations copies the stations with their points: stations in order of their ids,
    /// the points of a station in order of their ids, and orientation points before the others.
    /// </summary>
    public sealed class CopyOptions
    {
        /// <summary>
        /// All options start false: stations in source order, points in source order, and no
        /// orientation-first pass.
        /// </summary>
        private bool sortStations;
        private bool sortPoints;
        private bool orientationFirst;

        public bool GetSortStations() { return sortStations; }
        public void SetSortStations(bool value) { sortStations = value; }
        public bool GetSortPoints() { return sortPoints; }
        public void SetSortPoints(bool value) { sortPoints = value; }
        public bool GetOrientationFirst() { return orientationFirst; }
        public void SetOrientationFirst(bool value) { orientationFirst = value; }
    }

    /// <summary>
    /// Options of the station computation and the items of a station it copies.
    /// </summary>
    [System.Flags]
    public enum CalcFlags
    {
        /// <summary>
        /// Preview and Nested control how the steps behave rather than choosing a step.
        /// </summary>
        Preview = 1 << 0,
        Nested = 1 << 1,
        /// <summary>
        /// Steps run by ExecuteCalculation; the bit order here is not the order in which it runs
        /// them.
        /// </summary>
        AverageObservations = 1 << 2,
        MergeFaces = 1 << 3,
        ReciprocalObservations = 1 << 4,
        HorizontalDistances = 1 << 5,
        HeightsFromZenith = 1 << 6,
        ReduceHeights = 1 << 7,
        Refraction = 1 << 8,
        ZenithIndex = 1 << 9,
        ZeroOrientation = 1 << 10,
        /// <summary>
        /// Export columns of Run, written in this bit order before the three measurement columns.
        /// </summary>
        Number = 1 << 11,
        Name = 1 << 12,
        Code = 1 << 13,
        Description = 1 << 14,
        Zone = 1 << 15,
        EquipmentName = 1 << 16,
        EquipmentHeight = 1 << 17,
        HeightFromDescriptions = 1 << 18,
        ObservationDate = 1 << 19,
        ObservationTime = 1 << 20,
    }
}
