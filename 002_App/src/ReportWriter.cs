/*
 * Writes the sections of a measurement report through a PointRecorder. These are accuracy tables,
 * face-table headers, per-point rows, set statistics and a table of linked observations with
 * differences from the set's track values. Column output follows one pattern: TryWriteRow with a
 * title, then SetFieldKind and SetFieldOrder per column index, then WriteRecords for the header,
 * then SetValue by index and FlushRecords per row. The value indexes must therefore match the
 * declared columns. Free-form blocks are built as TextTable objects and passed to ApplyLayout. The
 * class keeps no fields between calls.
 */
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;

public static class ReportWriter
{
    /// <summary>
    /// Emits two small tables, first the a priori values and then the a posteriori values, all read
    /// from the station setup in the user settings. The Hz row reads DistanceStats(), the zenith
    /// row AngleStats() and the distance row DistanceAccuracy(). The first table uses
    /// GetFirstValue() and the second GetSecondValue().
    /// </summary>
    public static void WriteAngleReport(StationSetup setup, PointRecorder recorder)
    {
        TextTable table = new TextTable();
        table.SetSeparator(string.Empty);
        string indent = CacheDecoder.LookupString(1405720279);
        table.AddRow(CacheDecoder.LookupString(1405768753) + ResourceStrings8.AprioriAccuracyTitle(), ActionMode.LineBreak);
        // Raw numbers are wrapped in GAngle or GDistance before Format, so the translator receives
        // a typed value. Each cell is also tagged with its DataType and the Numeric flag.
        table.AddEntry(indent + ResourceStrings8.HzAngleLabel(), CacheDecoder.LookupString(1405768726) + recorder.GetTranslator().Format(new GAngle(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceStats().GetFirstValue())), DataType.Angle, CellFlags.Numeric);
        table.AddEntry(indent + ResourceStrings8.ZenithAngleLabel(), CacheDecoder.LookupString(1405768726) + recorder.GetTranslator().Format(new GAngle(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().AngleStats().GetFirstValue())), DataType.Angle, CellFlags.Numeric);
        table.AddEntry(indent + ResourceStrings8.DistanceLabel(), CacheDecoder.LookupString(1405768726) + recorder.GetTranslator().Format(new GDistance(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetFirstValue())), DataType.Distance, CellFlags.Numeric);
        recorder.ApplyLayout(table, FormatOptions.None);
        // The second block goes into a new TextTable instead of adding more rows to the one
        // already passed to ApplyLayout.
        table = new TextTable();
        table.SetSeparator(string.Empty);
        table.AddRow(CacheDecoder.LookupString(1405768732) + ResourceStrings8.AposterioriAccuracyTitle(), ActionMode.LineBreak);
        table.AddEntry(indent + ResourceStrings8.HzAngleLabel(), CacheDecoder.LookupString(1405768726) + recorder.GetTranslator().Format(new GAngle(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceStats().GetSecondValue())), DataType.Angle, CellFlags.Numeric);
        table.AddEntry(indent + ResourceStrings8.ZenithAngleLabel(), CacheDecoder.LookupString(1405768726) + recorder.GetTranslator().Format(new GAngle(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().AngleStats().GetSecondValue())), DataType.Angle, CellFlags.Numeric);
        table.AddEntry(indent + ResourceStrings8.DistanceLabel(), CacheDecoder.LookupString(1405768726) + recorder.GetTranslator().Format(new GDistance(AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings().DistanceAccuracy().GetSecondValue())), DataType.Distance, CellFlags.Numeric);
        recorder.ApplyLayout(table, FormatOptions.None);
    }

    /// <summary>
    /// Declares the eleven columns that WriteMeasurementRows fills. Column 0 is a text marker and 1
    /// the point ID. Columns 2 to 5 hold angles (Hz face 1 and 2, zenith face 1 and 2) and 6 and 7
    /// the distances per face. Columns 8 and 9 hold the result Hz and zenith, and 10 the result
    /// distance. Changing a kind here without changing the matching SetValue index puts values
    /// under the wrong column type.
    /// </summary>
    public static void WriteTableColumns(PointRecorder recorder, string title)
    {
        recorder.TryWriteRow((ColumnDescriptor)title, null);
        recorder.SetFieldKind(0, ColumnKind.Text, null);
        recorder.SetFieldOrder(0, 3, null);
        recorder.SetFieldKind(1, ColumnKind.PntId, null);
        recorder.SetFieldKind(2, ColumnKind.Angle, null);
        recorder.SetFieldKind(3, ColumnKind.Angle, null);
        recorder.SetFieldKind(4, ColumnKind.Angle, null);
        recorder.SetFieldKind(5, ColumnKind.Angle, null);
        recorder.SetFieldKind(6, ColumnKind.Distance, null);
        recorder.SetFieldKind(7, ColumnKind.Distance, null);
        recorder.SetFieldKind(8, ColumnKind.Angle, null);
        recorder.SetFieldKind(9, ColumnKind.Angle, null);
        recorder.SetFieldKind(10, ColumnKind.Distance, null);
    }

    /// <summary>
    /// Writes only the headers of the two face tables, with the same layout, one after the other;
    /// only the second WriteRecords passes ActionMode.LineBreak. The rows themselves come from
    /// WriteMeasurementRows.
    /// </summary>
    public static void WriteBothTables(PointRecorder recorder)
    {
        WriteTableColumns(recorder, ResourceStrings8.FirstFaceTitle());
        recorder.WriteRecords(ActionMode.None);
        WriteTableColumns(recorder, ResourceStrings8.SecondFaceTitle());
        recorder.WriteRecords(ActionMode.LineBreak);
    }

    /// <summary>
    /// Writes one point's block: normally two rows and a blank line. The first row holds the raw
    /// face 1 and face 2 values and the reduced result. The second row puts the state's angles A to
    /// D and distance A into columns 2 to 6.
    /// </summary>
    public static void WriteMeasurementRows(PointRecorder recorder, PointMeasurementState state)
    {
        // The point ID is set before the angle-only exit, so that branch's single row also carries
        // the ID.
        recorder.SetValue(1, state.GetFacePoints1().GetMeasurement().PntId());
        GMeasData face1 = state.GetFacePoints1().GetMeasurement();
        GMeasData face2 = state.GetFacePoints2().GetMeasurement();
        GMeasData result = state.GetResultPoints1().GetMeasurement();
        // An angle-only state gets one row, with the marker in column 0 and a note in column 2; no
        // face values are written.
        if (state.HasAngleMeasurement())
        {
            recorder.SetTextValue(0, CacheDecoder.LookupString(1405707211));
            recorder.SetTextValue(2, ResourceStrings8.AngleOnlyNote());
            recorder.FlushRecords(null);
            return;
        }
        // The secondary flag takes precedence over tertiary. With neither flag, this method sets
        // nothing in column 0.
        if (state.GetAdjustmentA().HasSecondary())
        {
            recorder.SetValue(0, CacheDecoder.LookupString(1405707211));
        }
        else if (state.GetAdjustmentA().HasTertiary())
        {
            recorder.SetValue(0, CacheDecoder.LookupString(1405709650));
        }
        recorder.SetValue(2, face1.GetHz());
        recorder.SetValue(3, face2.GetHz());
        recorder.SetValue(4, face1.GetZenith());
        recorder.SetValue(5, face2.GetZenith());
        recorder.SetValue(6, face1.GetDistance());
        recorder.SetValue(7, face2.GetDistance());
        recorder.SetValue(8, result.GetHz());
        recorder.SetValue(9, result.GetZenith());
        // Column 10 here, and column 6 in the second row, are set only when the result has a
        // distance.
        if (result.HasDistance())
        {
            recorder.SetValue(10, result.GetDistance());
        }
        recorder.FlushRecords(null);
        // Second row of the block. Angles A to D reuse the angle columns 2 to 5, and column 1 is
        // not set again here.
        recorder.SetValue(2, state.GetAngleA());
        recorder.SetValue(3, state.GetAngleB());
        recorder.SetValue(4, state.GetAngleC());
        recorder.SetValue(5, state.GetAngleD());
        if (result.HasDistance())
        {
            recorder.SetValue(6, state.GetDistanceA());
        }
        recorder.FlushRecords(null);
        recorder.WriteBlankLines(1);
    }

    /// <summary>
    /// Writes the set statistics with spread for Hz, zenith and distance. Each section lists the
    /// measured (GetSampleCount), rejected (GetCountE) and outlier (GetCountD) counts. The Hz and
    /// zenith sections also add the observed standard deviation, the expected value from setup and
    /// their difference. The distance section has counts only.
    /// </summary>
    public static void WriteStationDetails(StationSetup setup, StoreSet stores, PointRecorder recorder)
    {
        recorder.WriteBlankLines(1);
        recorder.WriteWithFlags(ResourceStrings8.SetSummaryTitle(), ActionMode.Heading);
        TextTable table = new TextTable();
        table.AddRow(ResourceStrings8.HzSetHeader(), ActionMode.Section);
        table.AddEntry(ResourceStrings8.HzMeasuredLabel(), stores.GetFirstStore().GetSampleCount());
        table.AddEntry(ResourceStrings8.HzRejectedLabel(), stores.GetFirstStore().GetCountE());
        table.AddEntry(ResourceStrings8.HzOutlierLabel(), stores.GetFirstStore().GetCountD());
        // The deviation rows need at least one sample, so an empty store shows only its three
        // counts. Example: observed 0.0012 and expected 0.0010 give a difference of 0.0002,
        // positive when the observed spread is larger.
        if (stores.GetFirstStore().GetSampleCount() > 0)
        {
            GAngle hzObserved = (GAngle)stores.GetFirstStore().GetStdDev();
            // The expected Hz value comes from setup.DistanceStats() and the zenith one from
            // setup.AngleStats(). Both are subtracted as plain doubles and cast back to GAngle for
            // formatting.
            GAngle hzDifference = (GAngle)((double)hzObserved - (double)setup.DistanceStats().GetValue());
            table.AddEntry(ResourceStrings8.HzObservedStdLabel(), recorder.GetTranslator().Format(hzObserved), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings8.HzExpectedStdLabel(), recorder.GetTranslator().Format(new GAngle(setup.DistanceStats().GetValue())), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings8.HzStdDifferenceLabel(), recorder.GetTranslator().Format(hzDifference), DataType.Unset, CellFlags.None);
        }
        table.AddRow(ResourceStrings8.ZenithSetHeader(), ActionMode.Section);
        table.AddEntry(ResourceStrings8.ZenithMeasuredLabel(), stores.GetSecondStore().GetSampleCount());
        table.AddEntry(ResourceStrings8.ZenithRejectedLabel(), stores.GetSecondStore().GetCountE());
        table.AddEntry(ResourceStrings8.ZenithOutlierLabel(), stores.GetSecondStore().GetCountD());
        if (stores.GetSecondStore().GetSampleCount() > 0)
        {
            GAngle zenithObserved = (GAngle)stores.GetSecondStore().GetStdDev();
            GAngle zenithDifference = (GAngle)((double)zenithObserved - (double)setup.AngleStats().GetValue());
            table.AddEntry(ResourceStrings8.ZenithObservedStdLabel(), recorder.GetTranslator().Format(zenithObserved), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings8.ZenithExpectedStdLabel(), recorder.GetTranslator().Format(new GAngle(setup.AngleStats().GetValue())), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings8.ZenithStdDifferenceLabel(), recorder.GetTranslator().Format(zenithDifference), DataType.Unset, CellFlags.None);
        }
        table.AddRow(ResourceStrings8.DistanceSetHeader(), ActionMode.Section);
        table.AddEntry(ResourceStrings8.DistanceMeasuredLabel(), stores.GetThirdStore().GetSampleCount());
        table.AddEntry(ResourceStrings8.DistanceRejectedLabel(), stores.GetThirdStore().GetCountE());
        table.AddEntry(ResourceStrings8.DistanceOutlierLabel(), stores.GetThirdStore().GetCountD());
        recorder.ApplyLayout(table, FormatOptions.None);
        recorder.WriteBlankLines(2);
    }

    /// <summary>
    /// Has the same three sections as WriteStationDetails, with two differences. The measured count
    /// comes from GetCountC() instead of GetSampleCount(). Instead of deviations, each section,
    /// distance included, gets a trimmed mean from GetAverage() when its store has samples.
    /// </summary>
    public static void WriteStationSummary(StationSetup setup, StoreSet stores, PointRecorder recorder)
    {
        recorder.WriteBlankLines(1);
        recorder.WriteWithFlags(ResourceStrings8.SetSummaryTitle(), ActionMode.Heading);
        TextTable table = new TextTable();
        table.AddRow(ResourceStrings8.HzSetHeader(), ActionMode.Section);
        table.AddEntry(ResourceStrings8.HzMeasuredLabel(), stores.GetFirstStore().GetCountC());
        table.AddEntry(ResourceStrings8.HzRejectedLabel(), stores.GetFirstStore().GetCountE());
        table.AddEntry(ResourceStrings8.HzOutlierLabel(), stores.GetFirstStore().GetCountD());
        // The guard tests GetSampleCount() even though the count shown above comes from
        // GetCountC().
        if (stores.GetFirstStore().GetSampleCount() > 0)
        {
            table.AddEntry(ResourceStrings8.MeanValueLabel(), recorder.GetTranslator().Format(new GAngle(stores.GetFirstStore().GetAverage())).Trim(), DataType.Unset, CellFlags.None);
        }
        table.AddRow(ResourceStrings8.ZenithSetHeader(), ActionMode.Section);
        table.AddEntry(ResourceStrings8.ZenithMeasuredLabel(), stores.GetSecondStore().GetCountC());
        table.AddEntry(ResourceStrings8.ZenithRejectedLabel(), stores.GetSecondStore().GetCountE());
        table.AddEntry(ResourceStrings8.ZenithOutlierLabel(), stores.GetSecondStore().GetCountD());
        if (stores.GetSecondStore().GetSampleCount() > 0)
        {
            table.AddEntry(ResourceStrings8.MeanValueLabel(), recorder.GetTranslator().Format(new GAngle(stores.GetSecondStore().GetAverage())).Trim(), DataType.Unset, CellFlags.None);
        }
        table.AddRow(ResourceStrings8.DistanceSetHeader(), ActionMode.Section);
        table.AddEntry(ResourceStrings8.DistanceMeasuredLabel(), stores.GetThirdStore().GetCountC());
        table.AddEntry(ResourceStrings8.DistanceRejectedLabel(), stores.GetThirdStore().GetCountE());
        table.AddEntry(ResourceStrings8.DistanceOutlierLabel(), stores.GetThirdStore().GetCountD());
        if (stores.GetThirdStore().GetSampleCount() > 0)
        {
            // The distance mean is wrapped in GDistance, not GAngle, so it is formatted as a
            // length.
            table.AddEntry(ResourceStrings8.MeanValueLabel(), recorder.GetTranslator().Format(new GDistance(stores.GetThirdStore().GetAverage())).Trim(), DataType.Unset, CellFlags.None);
        }
        recorder.ApplyLayout(table, FormatOptions.None);
        recorder.WriteBlankLines(2);
    }

    /// <summary>
    /// Writes one row per item in the selection, with its Hz, zenith, distance and height
    /// difference. When the matching track in the set is valid, each value is followed by its
    /// weight and its difference from the track's heading value. The table closes with an average
    /// row of those heading values.
    /// </summary>
    public static void WriteLinkedObservations(DocumentSelection selection, MeasurementSet2 set, StyleSet styles, PointRecorder recorder)
    {
        GMeasData measData;
        List<Item2> items;
        GWeight weight;
        GHeight heightDifference;
        int counter = 0;
        items = selection.GetItems();
        // Fewer than two items write nothing at all, not even the station and target lines.
        if (items.Count < 2)
        {
            return;
        }
        // Station and target IDs are printed from the first item only; later items are not
        // compared with them.
        GMeasData first = items[0].Measurement;
        string stationText = recorder.GetTranslator().Format(first.GetStationId(), ValueFormatter.FormatOptions.Compact).Trim();
        recorder.WriteRaw(ResourceStrings8.StationLabel() + stationText, ActionMode.None);
        string targetText = recorder.GetTranslator().Format(first.PntId(), ValueFormatter.FormatOptions.Compact).Trim();
        recorder.WriteRaw(ResourceStrings8.TargetLabel() + targetText, ActionMode.None);
        // Fourteen columns. Column 0 is the marker and column 1 a left-aligned running number. Hz
        // uses columns 2 (value), 3 (weight) and 4 (difference); zenith uses 5 to 7, distance 8 to
        // 10 and height difference 11 to 13. The average row reuses the value columns 2, 5, 8 and
        // 11.
        recorder.TryWriteRow((ColumnDescriptor)ResourceStrings8.LinkedObservationsTitle(), null);
        recorder.SetFieldKind(0, ColumnKind.Text, null);
        recorder.SetFieldOrder(0, 1, null);
        recorder.SetFieldKind(1, ColumnKind.Text, null);
        recorder.SetFieldOrder(1, 8, null);
        recorder.SetFieldAlign(1, ColumnFormat2.Left, null);
        recorder.SetFieldKind(2, ColumnKind.HzAngle, null);
        recorder.SetFieldKind(3, ColumnKind.Weight, null);
        recorder.SetFieldKind(4, ColumnKind.HzAngle, null);
        recorder.SetFieldKind(5, ColumnKind.ZAngle, null);
        recorder.SetFieldKind(6, ColumnKind.Weight, null);
        recorder.SetFieldKind(7, ColumnKind.ZAngle, null);
        recorder.SetFieldKind(8, ColumnKind.Distance, null);
        recorder.SetFieldKind(9, ColumnKind.Weight, null);
        recorder.SetFieldKind(10, ColumnKind.DistanceError, null);
        recorder.SetFieldKind(11, ColumnKind.HeightDifference, null);
        recorder.SetFieldKind(12, ColumnKind.Weight, null);
        recorder.SetFieldKind(13, ColumnKind.HeightDifference, null);
        recorder.WriteRecords(ActionMode.LineBreak);
        StationSetup stationSetup = AppHost.GetUserSettings().GetTheodoliteConfig().GetSettings();
        GAngle difference, hzDifference, zenithDifference;
        GDistance distanceDifference;
        foreach (Item2 item in items)
        {
            measData = item.Measurement;
            // The running number starts at 1 for the first item.
            counter++;
            // Non-positive weights are replaced by GWeight.DefaultWeight on the measurement object
            // itself. The selection's data therefore keeps that default after the report, and the
            // weight columns show the default instead of the stored value.
            weight = measData.GetHzWeight();
            if (!weight.HasPositiveWeight())
            {
                measData.SetHzWeight((GWeight)GWeight.DefaultWeight);
            }
            weight = measData.GetZenithWeight();
            if (!weight.HasPositiveWeight())
            {
                measData.SetZenithWeight((GWeight)GWeight.DefaultWeight);
            }
            weight = measData.GetDistanceWeight();
            if (!weight.HasPositiveWeight())
            {
                measData.SetDistanceWeight((GWeight)GWeight.DefaultWeight);
            }
            weight = measData.GetHeightWeight();
            if (!weight.HasPositiveWeight())
            {
                measData.SetHeightWeight((GWeight)GWeight.DefaultWeight);
            }
            recorder.SetValue(1, counter.ToString());
            if (measData.HasHz())
            {
                recorder.SetValue(2, measData.GetHz());
                if (set.GetAngleTrack().GetIsValid())
                {
                    recorder.SetValue(3, measData.GetHzWeight());
                    // Hz and zenith differences are the track heading minus the measured value,
                    // then normalized. Distance and height differences below are not normalized.
                    difference = (GAngle)set.GetAngleTrack().GetHeading() - measData.GetHz();
                    hzDifference = difference.Normalize();
                    recorder.SetValue(4, hzDifference);
                }
            }
            if (measData.HasZenith())
            {
                recorder.SetValue(5, measData.GetZenith());
                if (set.GetHeightTrack().GetIsValid())
                {
                    recorder.SetValue(6, measData.GetZenithWeight());
                    difference = (GAngle)set.GetHeightTrack().GetHeading() - measData.GetZenith();
                    zenithDifference = difference.Normalize();
                    recorder.SetValue(7, zenithDifference);
                }
            }
            if (measData.HasDistance())
            {
                recorder.SetValue(8, measData.GetDistance());
                if (set.GetDistanceTrack().GetIsValid())
                {
                    recorder.SetValue(9, measData.GetDistanceWeight());
                    // Example: a heading of 125.432 and a measured 125.440 give -0.008.
                    distanceDifference = (GDistance)set.GetDistanceTrack().GetHeading() - measData.GetDistance();
                    recorder.SetValue(10, distanceDifference);
                }
            }
            if (measData.HasHeightDiff())
            {
                recorder.SetValue(11, measData.GetHeightDiff());
                if (set.GetCoordinateTrack().GetIsValid())
                {
                    recorder.SetValue(12, measData.GetHeightWeight());
                    heightDifference = (GHeight)set.GetCoordinateTrack().GetHeading() - measData.GetHeightDiff();
                    recorder.SetValue(13, heightDifference);
                    RegionClassifier.Classify((double)heightDifference, (double)heightDifference, styles.GetQuaternary(), stationSetup.AngleAccuracy());
                }
            }
            // The secondary option marks the row and also marks the whole set incomplete; the
            // tertiary option only marks the row. Nothing in this method sets completeness back to
            // true.
            if (item.GetOptions().HasSecondary())
            {
                recorder.SetValue(0, CacheDecoder.LookupString(1405707211));
                set.SetIsComplete(false);
            }
            else if (item.GetOptions().HasTertiary())
            {
                recorder.SetValue(0, CacheDecoder.LookupString(1405709650));
            }
            recorder.FlushRecords(null);
        }
        // Average row: the label goes in column 1 and each valid track's heading in its value
        // column. Columns of invalid tracks are left unset.
        recorder.WriteTrailer(ActionMode.LineBreak);
        recorder.SetTextValue(1, ResourceStrings8.AverageLabel());
        if (set.GetAngleTrack().GetIsValid())
        {
            recorder.SetValue(2, set.GetAngleTrack().GetHeading());
        }
        if (set.GetHeightTrack().GetIsValid())
        {
            recorder.SetValue(5, set.GetHeightTrack().GetHeading());
        }
        if (set.GetDistanceTrack().GetIsValid())
        {
            recorder.SetValue(8, set.GetDistanceTrack().GetHeading());
        }
        if (set.GetCoordinateTrack().GetIsValid())
        {
            recorder.SetValue(11, set.GetCoordinateTrack().GetHeading());
        }
        recorder.FlushRecords(null);
        recorder.WriteBlankLines(1);
    }
}
