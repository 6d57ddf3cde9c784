/*
 * Scans the primary data source in the order of a CompleteNum index and reports runs of
 * consecutive point numbers and the gaps between them. Execute sets up the report through the
 * recorder held by the base class, then walks the points. A run is extended while the prefix
 * matches and each number is one more than the last; otherwise it is closed. The mode flags decide
 * which kinds of rows WriteRange emits, while both column groups are always declared.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;

public sealed partial class GapReportTask : SourceSearchBase
{
    private ReportMode mode;

    public GapReportTask()
    {
    }

    public ReportMode GetMode()
    {
        return mode;
    }

    public void SetMode(ReportMode value)
    {
        mode = value;
    }

    /// <summary>
    /// Writes one report row using either the range columns or the gap columns; the other group
    /// stays unset in that row.
    /// </summary>
    private void WriteRange(GPntId first, GPntId last, int count, RangeKind kind)
    {
        if (kind == RangeKind.Points)
        {
            GetReference().SetValue(ReportField.PntIdStart, first);
            GetReference().SetValue(ReportField.PntIdEnd, last);
            GetReference().SetValue(ReportField.PointsCount, count);
        }
        else
        {
            GetReference().SetValue(ReportField.GapStart, first);
            GetReference().SetValue(ReportField.GapEnd, last);
            GetReference().SetValue(ReportField.GapSize, count);
        }
        GetReference().FlushRecords(null);
    }

    public bool Execute()
    {
        // Fewer than two items in the source ends the task with false before any report is
        // started.
        if (GetPrimarySource() == null)
            return false;
        if (GetPrimarySource().CountItems(DataScope.All) < 2)
            return false;
        // A recorder is created only when none is set, so a recorder supplied beforehand is
        // reused.
        if (GetReference() == null)
            SetReference(new PointRecorder(this));

        ItemRegistry.Upsert(GetReference());
        GetReference().BeginRecord(ResourceStrings8.GetGapReportTitle());
        GetReference().WriteFormatted(ResourceStrings8.GetGapReportSource(),
            new string[] { GetReference().GetTranslator().Format(GetPrimarySource()) });
        GetReference().WriteBlankLines(1);
        GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings8.GetGapReportColumns(), null);
        GetReference().SetFieldKind(ReportField.PntIdStart, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ReportField.PntIdEnd, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ReportField.PointsCount, ColumnKind.Integer, null);
        GetReference().SetFieldKind(ReportField.GapStart, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ReportField.GapEnd, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ReportField.GapSize, ColumnKind.Integer, null);
        GetReference().SetFieldOrder(ReportField.PointsCount, 10, null);
        GetReference().SetFieldOrder(ReportField.GapSize, 10, null);

        // Column groups whose part is not selected in the mode get their flag set.
        if ((GetMode() & ReportMode.Ranges) == 0)
        {
            GetReference().SetFieldFlag(ReportField.PntIdStart, true, null);
            GetReference().SetFieldFlag(ReportField.PntIdEnd, true, null);
            GetReference().SetFieldFlag(ReportField.PointsCount, true, null);
        }
        if ((GetMode() & ReportMode.Gaps) == 0)
        {
            GetReference().SetFieldFlag(ReportField.GapStart, true, null);
            GetReference().SetFieldFlag(ReportField.GapEnd, true, null);
            GetReference().SetFieldFlag(ReportField.GapSize, true, null);
        }
        GetReference().WriteRecords(ActionMode.Report);

        // count starts at 1 because a run always holds at least its first point.
        int count = 1;
        bool isFirst = true;
        GPntId first = null;
        GPntId last = null;

        DataSourceIndex index = GetPrimarySource().CreateIndex(DataType.CompleteNum);
        var cursor = new GDataSourceCursor(
            GetPrimarySource(), GDataSourceCursor.eOptions.eOptions_none, index);
        while (cursor.SkipForward())
        {
            GPntId current = cursor.GetItem().GetId() as GPntId;
            // The first item only seeds the run. Points with a suffix are neither counted nor able
            // to split a run.
            if (isFirst)
            {
                first = current.GetPointId();
                last = current.GetPointId();
                isFirst = false;
            }
            else if (!current.HasSuffix())
            {
                // Example: after 1, 2, 3 the run is 1..3 with count 3; a following 7 is not 3 + 1,
                // so that run is written and a new run starts at 7.
                bool split = false;
                if (!GNumPrefix.Matches(current.GetPrefix(), last.GetPrefix()))
                    split = true;
                if (current.GetNumber().GetValue() != last.GetNumber().GetValue() + 1)
                    split = true;

                if (split)
                {
                    if ((GetMode() & ReportMode.Ranges) != 0)
                        WriteRange(first, last, count, RangeKind.Points);
                    // A gap row is written only when both points share the prefix by Equals, so a
                    // split caused by a prefix change writes no gap. The size counts both ends:
                    // gap numbers 4 and 6 give 6 - 4 + 1 = 3.
                    if ((GetMode() & ReportMode.Gaps) != 0 && last.GetPrefix().Equals(current.GetPrefix()))
                    {
                        GPntId gapStart = last.GetNextId();
                        GPntId gapEnd = current.GetPreviousId();
                        int gapSize = (int)(gapEnd.GetNumberPart().GetValue() - gapStart.GetNumberPart().GetValue() + 1);
                        WriteRange(gapStart, gapEnd, gapSize, RangeKind.Gap);
                    }
                    first = current.GetPointId();
                    last = current.GetPointId();
                    count = 1;
                }
                else
                {
                    last = current.GetPointId();
                    count++;
                }
            }
        }

        // The last open run is never closed inside the loop, so it is written here; no gap follows
        // it.
        if ((GetMode() & ReportMode.Ranges) != 0)
            WriteRange(first, last, count, RangeKind.Points);
        GetReference().WriteTrailer(ActionMode.Report);
        return true;
    }

    private enum ReportField : int
    {
        PntIdStart = 0,
        PntIdEnd = 1,
        PointsCount = 2,
        GapStart = 3,
        GapEnd = 4,
        GapSize = 5,
    }

    /// <summary>
    /// Parts of the report: ranges of consecutive numbers and gaps between them. The options window
    /// sets them under the names of its two check boxes, Control1 and Control2.
    /// </summary>
    [System.Flags]
    public enum ReportMode
    {
        None = 0,
        Ranges = 1,
        Gaps = 2,
        Control1 = Ranges,
        Control2 = Gaps,
    }

    private enum RangeKind
    {
        Points,
        Gap,
    }
}
