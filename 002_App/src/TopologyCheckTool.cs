/*
 * Finds groups of records in the primary data source that hold the same point measured several
 * times, averages each group into one mean point, and reports each member's difference from that
 * mean together with maximum differences and standard deviations. SearchGroups picks a grouping
 * rule by SearchMode and drives a cursor over a complete-number index. For each record, BuildGroup
 * and CollectPoints gather its group and mark the gathered records with the temporary Used
 * attribute, so the outer cursor, which skips used records, does not start a second group from
 * them. ComputeAllGroups must run after the search, and WriteHeader must run before
 * UpdateStatistics, because WriteHeader creates the report recorder that the reporting methods
 * write through. CommitGroups stores the means of groups that are visible and free of outliers,
 * and first checks that a shared source is unchanged since the search.
 */
using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;

/// <summary>
/// Searches groups of repeatedly measured points, averages them and reports their differences
/// </summary>
public sealed partial class TopologyCheckTool : SourceSearchBase
{
    #region member variables

    /// <summary>
    /// Largest allowed absolute X or Y difference of a member from its group mean. A member beyond
    /// it marks the group as an outlier, but only while this tolerance is ready. SearchGroups sets
    /// it to zero when it is not ready.
    /// </summary>
    private GDistance mHorizontalTolerance;
    /// <summary>
    /// Largest allowed absolute height difference of a member from its group mean. A member beyond
    /// it marks the group as an outlier. SearchGroups sets it to zero when it is not ready.
    /// </summary>
    private GDistance mVerticalTolerance;
    /// <summary>
    /// Base value for the limit on the combined horizontal standard deviation. It is only used
    /// after GetScaledDistanceLimit applies mLimitFactor to it.
    /// </summary>
    private GDistance mDistanceLimit;
    /// <summary>
    /// Anchor id used by the SelectedPoints mode. CollectGroupAtPoint also uses it to build the
    /// probe point it passes to BuildGroup.
    /// </summary>
    private GPntId mStartPoint;
    /// <summary>
    /// Only the first character of this string is used to split a point name into prefix and
    /// suffix.
    /// </summary>
    private string mNameSeparator;
    private SearchMode mSearchMode;
    private SearchOptions mSearchOptions;
    /// <summary>
    /// Item count of the primary source, recorded on every CollectPoints call.
    /// HasChangedSinceSearch compares against it to detect edits made after the search.
    /// </summary>
    private int mItemCount;
    private GroupList mGroups = new GroupList();

    /// <summary>
    /// Static, so every instance uses the same factor.
    /// </summary>
    private static double mLimitFactor = 2d;

    #endregion

    #region public methods

    public GDistance GetHorizontalTolerance()
    {
        return this.mHorizontalTolerance;
    }

    public void SetHorizontalTolerance(GDistance tolerance)
    {
        this.mHorizontalTolerance = tolerance;
    }

    public GDistance GetVerticalTolerance()
    {
        return this.mVerticalTolerance;
    }

    public void SetVerticalTolerance(GDistance tolerance)
    {
        this.mVerticalTolerance = tolerance;
    }

    public GDistance GetDistanceLimit()
    {
        return this.mDistanceLimit;
    }

    public void SetDistanceLimit(GDistance limit)
    {
        this.mDistanceLimit = limit;
    }

    /// <summary>
    /// Gets the distance limit multiplied by the limit factor
    /// </summary>
    public GDistance GetScaledDistanceLimit()
    {
        GDistance limit = this.GetDistanceLimit();
        // A limit that is not ready gives back the default distance, and callers then skip the
        // limit check. The sign of the limit is dropped. For example, a limit of 0.05 or -0.05
        // gives 2 * 0.05 = 0.10.
        if (limit.IsReady())
        {
            return (GDistance)(mLimitFactor * Math.Abs((double)this.GetDistanceLimit()));
        }
        return default(GDistance);
    }

    public GPntId GetStartPoint()
    {
        return this.mStartPoint;
    }

    public void SetStartPoint(GPntId pntid)
    {
        this.mStartPoint = pntid;
    }

    public string GetNameSeparator()
    {
        return this.mNameSeparator;
    }

    public void SetNameSeparator(string separator)
    {
        this.mNameSeparator = separator;
    }

    public SearchMode GetSearchMode()
    {
        return this.mSearchMode;
    }

    public void SetSearchMode(SearchMode mode)
    {
        this.mSearchMode = mode;
    }

    public SearchOptions GetSearchOptions()
    {
        return this.mSearchOptions;
    }

    public void SetSearchOptions(SearchOptions options)
    {
        this.mSearchOptions = options;
    }

    public GroupList GetGroups()
    {
        return this.mGroups;
    }

    public void SetGroups(GroupList groups)
    {
        this.mGroups = groups;
    }

    #endregion

    #region point search

    /// <summary>
    /// Gathers every record whose id equals the given id, using a number range built around that
    /// id. The scan starts at the range start, stops as soon as the cursor leaves the range, and
    /// keeps only exact id matches. Each match is marked Used so that the outer search does not
    /// start another group from it. The caller's flags are applied here, so with SkipUnselected
    /// only selected duplicates are gathered.
    /// </summary>
    private SearchResult CollectById(GDataSource source, IKeyedItem id, GDataSourceCursor.SearchFlags flags)
    {
        SearchResult result = new SearchResult();
        result.SetAnchorPoint(id.GetPointId());
        PointCollection points = result.GetItems();
        CursorRange range = CursorRange.CreateNumberRange(source, id, DataType.Unset);
        GDataSourceCursor cursor = range.CloneStartAndMoveFirst();
        cursor.SetSearchFlags(flags);
        while (cursor.SkipForward())
        {
            if (!range.IsWithinRange(cursor))
            {
                break;
            }
            if (GPntId.AreEqual(cursor.GetCurrentRecord().GetId(), id))
            {
                cursor.SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
                GPoint point = cursor.GetCurrentRecord().GetTypedItem();
                points.AddPoint(point);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the part of the name before the last occurrence of the separator's first character.
    /// For example, "A12.3" with separator "." gives pos 3 and prefix "A12". A name without the
    /// character (pos -1), or one that starts with it (pos 0), is returned whole. An empty
    /// separator cannot be indexed, so callers must supply at least one character.
    /// </summary>
    private string GetNamePrefix(string name, string separator)
    {
        string prefix = name;
        int pos = name.LastIndexOf(separator[0]);
        if (pos > 0)
        {
            prefix = StringExtensions.Left(name, pos);
        }
        return prefix;
    }

    /// <summary>
    /// True only for ids that have a suffix and whose text, cut at the last separator character,
    /// equals the prefix exactly. With prefix "A12", the text "A12.7" matches, while "A12" (no
    /// separator) and "A123.1" (prefix "A123") do not.
    /// </summary>
    private bool HasNamePrefix(IKeyedItem id, string prefix, string separator)
    {
        if (!id.HasSuffix())
        {
            return false;
        }
        string text = id.GetText();
        int pos = text.LastIndexOf(separator[0]);
        return pos > 0 && StringExtensions.Left(text, pos) == prefix;
    }

    /// <summary>
    /// Groups the base point named by the id's prefix together with every record that carries the
    /// same prefix. For example, starting from "A12.3", the group is "A12", "A12.1", "A12.2", and
    /// so on, and its anchor is the parsed prefix "A12".
    /// </summary>
    private SearchResult CollectByNamePrefix(GDataSource source, IKeyedItem id, GDataSourceCursor.SearchFlags flags)
    {
        GDataSourceCursor cursor;
        SearchResult result = new SearchResult();
        GPoint point;
        PointCollection points = result.GetItems();
        // A null or empty separator is replaced with a looked-up default before use, because
        // GetNamePrefix and HasNamePrefix index its first character.
        if (string.IsNullOrEmpty(this.GetNameSeparator()))
        {
            this.SetNameSeparator(CacheDecoder.LookupString(1405703273));
        }
        // An id without a suffix gives an empty result, so BuildGroup sees a count of zero and the
        // record forms no group.
        if (!id.HasSuffix())
        {
            return result;
        }
        string prefix = this.GetNamePrefix(id.GetText(), this.GetNameSeparator());
        GPntId prefixId = GeometryFactory.GetDefaultFormatter().ParsePointId(prefix, ValueFormatter.ParseOptions.AllowAll);
        result.SetAnchorPoint(prefixId);
        // The base point is added when it exists, even if it is already marked Used. Only the
        // selection filter is honoured here, by reading the SkipUnselected bit by hand.
        point = source.FindPoint(prefixId, DrawFlags.None);
        if (point != null)
        {
            if (point.IsSelected || (flags & GDataSourceCursor.SearchFlags.SkipUnselected) == 0)
            {
                points.AddPoint(point);
            }
        }
        IFullPointRecord record;
        DataSourceIndex index = source.CreateIndex(DataType.CompleteNum);
        cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, index);
        // SkipUsed stops records already taken by another group from being gathered again. The
        // scan runs over the whole index, so suffixed records anywhere in the source are found.
        cursor.SetSearchFlags(flags | GDataSourceCursor.SearchFlags.SkipUsed);
        cursor.TrySetCursor(CursorIndex.Invalid);
        cursor.TrySetCursor(CursorIndex.Invalid);
        while (cursor.SkipForward())
        {
            record = cursor.GetCurrentRecord();
            if (this.HasNamePrefix(record.GetId(), prefix, this.GetNameSeparator()))
            {
                cursor.SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
                points.AddPoint(record);
            }
        }
        return result;
    }

    /// <summary>
    /// Groups records whose point code equals the code of the cursor's current record. That code
    /// must be valid and must parse as a point id, and the parsed id becomes the group anchor.
    /// Otherwise an empty result is returned.
    /// </summary>
    private SearchResult CollectByCode(GDataSourceCursor cursor, GDataSourceCursor.SearchFlags flags)
    {
        SearchResult result = new SearchResult();
        GDataSourceCursor search;
        IFullPointRecord first, record;
        PointCollection points = result.GetItems();
        first = cursor.GetCurrentRecord();
        if (!first.IsPntCodeValid())
        {
            return result;
        }
        GPntId anchor;
        if (!GeometryFactory.GetFormatter().TryParsePointId(first.GetCode().GetCodeText(), out anchor, ValueFormatter.ParseOptions.AllowAll))
        {
            return result;
        }
        result.SetAnchorPoint(anchor);
        // A clone is used so that this scan does not move the caller's outer cursor. Only records
        // from the current position onwards are compared, so an equal code that sits earlier in
        // the index is not gathered here.
        search = cursor.Clone();
        search.SetSearchFlags(flags | GDataSourceCursor.SearchFlags.SkipUsed);
        // A do-while loop checks the current record before moving, so the record that started the
        // search is always the first member. SkipForward then applies the caller's flags together
        // with SkipUsed.
        do
        {
            record = search.GetCurrentRecord();
            if (record.GetCode() == first.GetCode())
            {
                search.SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
                points.AddPoint(record);
            }
        } while (search.SkipForward());
        return result;
    }

    /// <summary>
    /// Gathers a run of consecutive point numbers that starts at the current record and stops at
    /// the first gap. For example, ids 100, 101, 102, 104 give the group 100 to 102, with anchor
    /// 100. Records already marked Used are passed over without advancing the expected number.
    /// </summary>
    private SearchResult CollectConsecutive(GDataSourceCursor cursor, GDataSourceCursor.SearchFlags flags)
    {
        GPntId expected;
        IFullPointRecord record;
        SearchResult result = new SearchResult();
        GDataSourceCursor search;
        PointCollection points = result.GetItems();
        search = cursor.Clone();
        expected = null;
        do
        {
            record = search.GetCurrentRecord();
            if (!record.HasTemporaryAttribute(DataObjectTemporaryAttributes.Used))
            {
                if (ReferenceEquals(expected, null))
                {
                    expected = record.GetId().GetPointId();
                    result.SetAnchorPoint(expected.GetPointId());
                }
                else
                {
                    // Each unused record must carry the number one above the previous expected id.
                    // The first mismatch ends the run.
                    expected = expected.Offset(1L, GPntId.OffsetMode.Number);
                }
                if (!GPntId.AreEqual(record.GetId(), expected))
                {
                    break;
                }
                // Selection is checked here, against the options, and not through cursor flags.
                // SearchGroups leaves SkipUnselected off in this mode, so an unselected record
                // still counts as a link in the number sequence and advances the expected id. It
                // is just not added to the group.
                if (record.IsSelected || (this.GetSearchOptions() & SearchOptions.SelectedOnly) == 0)
                {
                    search.SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
                    points.AddPoint(record);
                }
            }
        } while (search.MoveNext());
        return result;
    }

    /// <summary>
    /// Puts every selected record of the source into one group and marks each of them Used. The
    /// anchor is the configured start point. If that id is invalid and at least one record was
    /// found, the first record's id is used instead.
    /// </summary>
    private SearchResult CollectSelected(GDataSource source)
    {
        SearchResult result = new SearchResult();
        PointCollection points = result.GetItems();
        DataSourceIndex index = source.CreateIndex(DataType.CompleteNum);
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, index);
        cursor.SetSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
        while (cursor.SkipForward())
        {
            IFullPointRecord record = cursor.GetCurrentRecord();
            cursor.SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
            points.AddPoint(record);
        }
        result.SetAnchorPoint(this.GetStartPoint());
        if (result.GetItems().GetCount() > 0 && !GPntId.IsValid(result.GetAnchorPoint()))
        {
            result.SetAnchorPoint(result.GetItems()[0].GetId().GetPointId());
        }
        return result;
    }

    /// <summary>
    /// Records the current item count for HasChangedSinceSearch, then chooses the gathering rule
    /// for the configured mode. Depending on the mode, each rule uses either the id or the cursor
    /// position. A mode outside the switch is logged and gives null.
    /// </summary>
    private SearchResult CollectPoints(GDataSource source, GDataSourceCursor cursor, IKeyedItem id, GDataSourceCursor.SearchFlags flags)
    {
        this.mItemCount = source.CountItems(DataScope.All);
        switch (this.GetSearchMode())
        {
            case SearchMode.PointId:
                return this.CollectById(source, id, flags);
            case SearchMode.NamePrefix:
                return this.CollectByNamePrefix(source, id, flags);
            case SearchMode.ConsecutiveNumbers:
                return this.CollectConsecutive(cursor, flags);
            case SearchMode.Code:
                return this.CollectByCode(cursor, flags);
            case SearchMode.SelectedPoints:
                return this.CollectSelected(source);
            default:
                Logger.Log(CacheDecoder.LookupString(1405769263));
                return null;
        }
    }

    #endregion

    #region time check

    /// <summary>
    /// True when the time span is more than one hour away from the nearest whole multiple of the
    /// period. For example, with 47.9 h and the 23.9333 h period, 47.9 / 23.9333 rounds to 2, and
    /// the difference from 47.8667 is 0.033 h, so the result is false. A span of 0.5 h rounds to 0
    /// cycles and is also false.
    /// </summary>
    private bool IsOffPeriod(TimeSpan span, double periodHours)
    {
        double hours = span.TotalHours;
        int cycles = (int)Math.Round(hours / periodHours, 0);
        return Math.Abs(hours - cycles * periodHours) > 1d;
    }

    /// <summary>
    /// Gives null when either date is invalid or when neither repeat option is set. Gives false as
    /// soon as an enabled period finds the two times within one hour of a whole repetition. Gives
    /// true only when every enabled period finds them off-period.
    /// </summary>
    private bool? CheckTimeSpacing(DateTime first, DateTime second)
    {
        if (!GDataObject.IsValidDate(first) || !GDataObject.IsValidDate(second))
        {
            return null;
        }
        TimeSpan span = second - first;
        bool checkedAny = false;
        if ((this.GetSearchOptions() & SearchOptions.RepeatSiderealDay) != 0)
        {
            checkedAny = true;
            if (!this.IsOffPeriod(span, 23.933333333333334))
            {
                return false;
            }
        }
        if ((this.GetSearchOptions() & SearchOptions.RepeatGlonassCycle) != 0)
        {
            checkedAny = true;
            if (!this.IsOffPeriod(span, 22.5))
            {
                return false;
            }
        }
        if (checkedAny)
        {
            return true;
        }
        return null;
    }

    /// <summary>
    /// Compares the creation times of every pair of visible members. The first pair that passes
    /// makes the result true. Otherwise the result is false if any pair failed, and null if no pair
    /// could be judged at all.
    /// </summary>
    private bool? CheckGroupTiming(PointGroup group)
    {
        int i, j;
        bool failed = false;
        GroupPoint first, second;
        bool? result;
        for (i = 0; i < group.GetPoints().GetCount(); i++)
        {
            first = group.GetPoints().GetPointAt(i);
            if (first.AllVisible)
            {
                for (j = i + 1; j < group.GetPoints().GetCount(); j++)
                {
                    second = group.GetPoints().GetPointAt(j);
                    if (second.AllVisible)
                    {
                        result = this.CheckTimeSpacing(first.Point().GetCreatedAt(), second.Point().GetCreatedAt());
                        if (result == true)
                        {
                            return true;
                        }
                        if (result == false)
                        {
                            failed = true;
                        }
                    }
                }
            }
        }
        if (failed)
        {
            return false;
        }
        return null;
    }

    #endregion

    #region report

    /// <summary>
    /// Writes the maximal differences and standard deviations of the group
    /// </summary>
    public void WriteStatistics(PointGroup group)
    {
        // Builds one table with up to three rows: maximum differences, standard deviations and
        // mean standard deviations. Each row is written only when at least two horizontal or two
        // height members exist, because a single member gives no spread.
        TextParser parser = new TextParser();
        parser.SetWhitespace(CacheDecoder.LookupString(1405698156));
        TextTable table = new TextTable();
        bool hasMaxDiffs = false;
        if (group.GetXCount() > 1)
        {
            hasMaxDiffs = true;
            this.GetReference().GetTranslator().Format(group.GetMaxDiffX());
            this.GetReference().GetTranslator().Format(group.GetMaxDiffY());
            this.GetReference().GetTranslator().Format(group.GetMaxDistance());
        }
        if (group.GetZCount() > 1)
        {
            this.GetReference().GetTranslator().Format(group.GetMaxDiffZ());
            hasMaxDiffs = true;
        }
        if (hasMaxDiffs)
        {
            // The maximum-difference values are signed. Each one is the member difference with the
            // largest absolute value, as chosen in UpdateStatistics.
            TraverseProcessor.WriteTraverseRow(this.GetReference(), table, ResourceStrings8.MaxDifferences(), ResourceStrings8.MaxDifferencesUnit(), group.GetMaxDiffX(), group.GetMaxDiffY(), group.GetMaxDistance(), group.GetMaxDiffZ());
        }
        bool hasStdDevs = false;
        if (group.GetXCount() > 1)
        {
            hasStdDevs = true;
            this.GetReference().GetTranslator().Format(new GCoordinate(GCoordinate.CoordinateType.TypeX, (double)group.GetStdDevX()));
            this.GetReference().GetTranslator().Format(new GCoordinate(GCoordinate.CoordinateType.TypeY, (double)group.GetStdDevY()));
            this.GetReference().GetTranslator().Format(new GCoordinate(GCoordinate.CoordinateType.TypeX, (double)group.GetCombinedStdDev()));
        }
        if (group.GetZCount() > 1)
        {
            hasStdDevs = true;
            this.GetReference().GetTranslator().Format(new GCoordinate(GCoordinate.CoordinateType.TypeZ, (double)group.GetStdDevZ()));
        }
        if (hasStdDevs)
        {
            TraverseProcessor.WriteTraverseRow(this.GetReference(), table, ResourceStrings8.StdDeviation(), ResourceStrings8.StdDeviationUnit(), group.GetStdDevX(), group.GetStdDevY(), group.GetCombinedStdDev(), group.GetStdDevZ());
        }
        bool hasMeanStdDevs = false;
        // Starting values are unset coordinates, so a component with fewer than two members stays
        // empty in the mean row.
        GCoordinate meanX = new GCoordinate(GCoordinate.CoordinateType.TypeX);
        GCoordinate meanY = new GCoordinate(GCoordinate.CoordinateType.TypeY);
        GCoordinate meanXY = new GCoordinate(GCoordinate.CoordinateType.TypeX);
        GCoordinate meanZ = new GCoordinate(GCoordinate.CoordinateType.TypeZ);
        if (group.GetXCount() > 1)
        {
            hasMeanStdDevs = true;
            // This row is the standard deviation of the mean, sqrt(sum / (n * (n - 1))). For
            // example, with n = 4 and a sum of squares of 0.0012, it gives sqrt(0.0012 / 12) =
            // 0.01, while the standard deviation row gives sqrt(0.0012 / 3) = 0.02.
            meanX = new GCoordinate(GCoordinate.CoordinateType.TypeX, Math.Sqrt(group.GetSumSquaresX() / group.GetXCount() / (group.GetXCount() - 1)));
            meanY = new GCoordinate(GCoordinate.CoordinateType.TypeY, Math.Sqrt(group.GetSumSquaresY() / group.GetXCount() / (group.GetXCount() - 1)));
            // Combines X and Y as the root of their mean square, using the same formula as
            // GetCombinedStdDev.
            meanXY = new GCoordinate(GCoordinate.CoordinateType.TypeX, Math.Sqrt(((double)meanX * (double)meanX + (double)meanY * (double)meanY) / 2d));
        }
        if (group.GetZCount() > 1)
        {
            hasMeanStdDevs = true;
            meanZ = new GCoordinate(GCoordinate.CoordinateType.TypeZ, Math.Sqrt(group.GetSumSquaresZ() / group.GetZCount() / (group.GetZCount() - 1)));
        }
        if (hasMeanStdDevs)
        {
            TraverseProcessor.WriteTraverseRow(this.GetReference(), table, ResourceStrings8.MeanStdDeviation(), ResourceStrings8.StdDeviationUnit(), meanX, meanY, meanXY, meanZ);
        }
        // The time-check line appears only when CheckTime is set. Its text depends on the
        // three-way result: passed, failed, or unknown when no pair could be judged.
        if ((this.GetSearchOptions() & SearchOptions.CheckTime) != 0)
        {
            bool? timing = this.CheckGroupTiming(group);
            string text;
            if (timing == true)
            {
                text = ResourceStrings8.TimeCheckPassed();
            }
            else if (timing == false)
            {
                text = ResourceStrings8.TimeCheckFailed();
            }
            else
            {
                text = ResourceStrings8.TimeCheckUnknown();
            }
            table.AddEntry(ResourceStrings8.TimeCheckLabel(), text, DataType.Unset, CellFlags.None);
        }
        this.GetReference().ApplyLayout(table, FormatOptions.None);
    }

    /// <summary>
    /// Calculates the average point and the differences of the group and writes them to the report
    /// </summary>
    public void UpdateStatistics(PointGroup group)
    {
        // Clears all sums, counts and the outlier flag before anything else. This makes a repeated
        // call on the same group start from scratch. A group that is not visible returns right
        // after this reset and writes nothing to the report.
        group.SetXCount(0);
        group.SetZCount(0);
        group.Point().SetXValue(0d);
        group.Point().SetYValue(0d);
        group.Point().SetZValue(0d);
        group.SetSumSquaresX(0d);
        group.SetSumSquaresY(0d);
        group.SetSumSquaresZ(0d);
        group.SetHasOutlier(false);
        if (!group.AllVisible)
        {
            return;
        }
        group.Point().SetXValue(0d);
        group.Point().SetYValue(0d);
        group.Point().SetZValue(0d);
        GroupPoint member;
        GPoint point;
        double weightXY = 0d;
        double weightZ = 0d;
        double weight;
        // First pass, which forms the plain mean: every weight is 1, so the result is the
        // arithmetic average of the contributing coordinates. Each member's differences are reset
        // to unset values here. Hidden members keep those unset differences, and only visible
        // members add to the sums.
        foreach (PointRecord5 entry in group.GetPoints().GetEntries())
        {
            member = entry as GroupPoint;
            member.SetDiffX(new GCoordinate(GCoordinate.CoordinateType.TypeX));
            member.SetDiffY(new GCoordinate(GCoordinate.CoordinateType.TypeY));
            member.SetDiffDistance(new GCoordinate(GCoordinate.CoordinateType.TypeX));
            member.SetDiffZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ));
            if (entry.AllVisible)
            {
                point = entry.Point();
                // Only fixed points add to the horizontal mean, and only points with HasCoordinateC add
                // to the height mean. XCount and ZCount can therefore differ.
                if (point.IsFixed())
                {
                    group.SetXCount(group.GetXCount() + 1);
                    weight = 1d;
                    group.Point().SetXValue((double)group.Point().GetCoordinateA() + (double)point.GetCoordinateA() * weight);
                    group.Point().SetYValue((double)group.Point().GetCoordinateB() + (double)point.GetCoordinateB() * weight);
                    weightXY += weight;
                }
                if (point.HasCoordinateC())
                {
                    group.SetZCount(group.GetZCount() + 1);
                    weight = 1d;
                    group.Point().SetZValue((double)group.Point().GetCoordinateC() + (double)point.GetCoordinateC() * weight);
                    weightZ += weight;
                }
            }
        }
        // When no member was fixed, the horizontal sum is not divided. Instead, the mean point's
        // precision and origin flags are reset.
        if (!MathUtil.IsWithinTolerance(weightXY, 0d, 1e-08))
        {
            group.Point().SetXValue((double)group.Point().GetCoordinateA() / weightXY);
            group.Point().SetYValue((double)group.Point().GetCoordinateB() / weightXY);
        }
        else
        {
            group.Point().ResetPrecisionFlag();
            group.Point().ResetOriginFlag();
        }
        // The height is divided only when at least one point had HasCoordinateC. Otherwise the
        // coordinate flag is reset.
        if (!MathUtil.IsWithinTolerance(weightZ, 0d, 1e-08))
        {
            group.Point().SetZValue((double)group.Point().GetCoordinateC() / weightZ);
        }
        else
        {
            group.Point().ResetCoordinateFlag();
        }
        group.SetMaxDiffX(new GCoordinate(GCoordinate.CoordinateType.TypeX, 0d));
        group.SetMaxDiffY(new GCoordinate(GCoordinate.CoordinateType.TypeY, 0d));
        group.SetMaxDiffZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ, 0d));
        group.SetMaxDistance(new GCoordinate(GCoordinate.CoordinateType.TypeX, 0d));
        group.SetStdDevX(new GCoordinate(GCoordinate.CoordinateType.TypeX));
        group.SetStdDevY(new GCoordinate(GCoordinate.CoordinateType.TypeY));
        group.SetStdDevZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ));
        // The report part for this group starts with a header naming the anchor, then the column
        // row and column kinds. This set-up has to come before WriteRecords and the per-member
        // rows below.
        this.GetReference().WriteFormatted(ResourceStrings8.GroupHeader(), new string[] { this.GetReference().GetTranslator().Format(group.GetAnchor(), ValueFormatter.FormatOptions.Full).Trim() });
        this.GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings8.GroupTableColumns(), null);
        this.GetReference().SetFieldKind(ReportColumn.PointId, ColumnKind.PntId, null);
        this.GetReference().SetFieldKind(ReportColumn.DiffX, ColumnKind.CoordDiff_X, null);
        this.GetReference().SetFieldKind(ReportColumn.DiffY, ColumnKind.CoordDiff_Y, null);
        this.GetReference().SetFieldKind(ReportColumn.DiffZ, ColumnKind.CoordDiff_Z, null);
        this.GetReference().SetFieldKind(ReportColumn.DiffDistance, ColumnKind.Distance, null);
        this.GetReference().SetFieldKind(ReportColumn.CoordX, ColumnKind.Coord_X, null);
        this.GetReference().SetFieldKind(ReportColumn.CoordY, ColumnKind.Coord_Y, null);
        this.GetReference().SetFieldKind(ReportColumn.CoordZ, ColumnKind.Coord_Z, null);
        this.GetReference().SetFieldKind(ReportColumn.ObservationTime, ColumnKind.DateTime, null);
        if ((this.GetSearchOptions() & SearchOptions.CheckTime) == 0)
        {
            this.GetReference().SetFieldFlag(ReportColumn.ObservationTime, true, null);
        }
        this.GetReference().SetFieldKind(ReportColumn.Code, ColumnKind.Code, null);
        if (this.GetSearchMode() == SearchMode.PointId)
        {
            this.GetReference().SetFieldFlag(ReportColumn.PointId, true, null);
        }
        this.GetReference().WriteRecords(ActionMode.Table);
        // Second pass: each fixed or free member gets its difference as mean minus member. For
        // example, X values of 10.00, 10.02 and 10.04 give a mean of 10.02, differences of 0.02, 0
        // and -0.02, and a sum of squares of 0.0008. Horizontal differences need both the member
        // and the mean to be fixed. Height differences need both to have a C coordinate.
        foreach (PointRecord5 entry in group.GetPoints().GetEntries())
        {
            member = entry as GroupPoint;
            point = entry.Point();
            if (point.IsFixed() || point.IsFree())
            {
                if (point.IsFixed() && group.Point().IsFixed())
                {
                    member.SetDiffX(new GCoordinate(GCoordinate.CoordinateType.TypeX, (double)group.Point().GetCoordinateA() - (double)point.GetCoordinateA()));
                    member.SetDiffY(new GCoordinate(GCoordinate.CoordinateType.TypeY, (double)group.Point().GetCoordinateB() - (double)point.GetCoordinateB()));
                    GDistance distance = GeometryOps.Distance(group.Point(), point);
                    member.SetDiffDistance(new GCoordinate(GCoordinate.CoordinateType.TypeX, (double)distance));
                    // Hidden members get differences but add nothing to the sums, the maximum
                    // values or the outlier checks.
                    if (entry.AllVisible)
                    {
                        group.SetSumSquaresX(group.GetSumSquaresX() + (double)member.GetDiffX() * (double)member.GetDiffX());
                        group.SetSumSquaresY(group.GetSumSquaresY() + (double)member.GetDiffY() * (double)member.GetDiffY());
                        if (Math.Abs((double)member.GetDiffX()) > Math.Abs((double)group.GetMaxDiffX()))
                        {
                            group.SetMaxDiffX(new GCoordinate(GCoordinate.CoordinateType.TypeX, (double)member.GetDiffX()));
                        }
                        if (Math.Abs((double)member.GetDiffY()) > Math.Abs((double)group.GetMaxDiffY()))
                        {
                            group.SetMaxDiffY(new GCoordinate(GCoordinate.CoordinateType.TypeY, (double)member.GetDiffY()));
                        }
                        // The horizontal tolerance is tested per axis, so a member is an outlier
                        // when either |dX| or |dY| alone exceeds it.
                        if (this.GetHorizontalTolerance().IsReady())
                        {
                            if (Math.Abs((double)member.GetDiffX()) > Math.Abs((double)this.GetHorizontalTolerance()) || Math.Abs((double)member.GetDiffY()) > Math.Abs((double)this.GetHorizontalTolerance()))
                            {
                                group.SetHasOutlier(true);
                            }
                        }
                        if (Math.Abs((double)member.GetDiffDistance()) > Math.Abs((double)group.GetMaxDistance()))
                        {
                            group.SetMaxDistance(member.GetDiffDistance());
                        }
                    }
                }
                if (point.HasCoordinateC() && group.Point().HasCoordinateC())
                {
                    member.SetDiffZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ, (double)group.Point().GetCoordinateC() - (double)point.GetCoordinateC()));
                    if (entry.AllVisible)
                    {
                        group.SetSumSquaresZ(group.GetSumSquaresZ() + (double)member.GetDiffZ() * (double)member.GetDiffZ());
                        if (Math.Abs((double)member.GetDiffZ()) > Math.Abs((double)group.GetMaxDiffZ()))
                        {
                            group.SetMaxDiffZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ, (double)member.GetDiffZ()));
                        }
                        if (Math.Abs((double)member.GetDiffZ()) > Math.Abs((double)this.GetVerticalTolerance()))
                        {
                            group.SetHasOutlier(true);
                        }
                    }
                }
                // Only visible members get a report row. Each row carries the member's
                // coordinates, its four differences and its creation time.
                if (member.AllVisible)
                {
                    this.GetReference().AddMeasurement(point, SurveyTable.UpdateMode.None);
                    this.GetReference().SetValue(ReportColumn.DiffX, member.GetDiffX());
                    this.GetReference().SetValue(ReportColumn.DiffY, member.GetDiffY());
                    this.GetReference().SetValue(ReportColumn.DiffZ, member.GetDiffZ());
                    this.GetReference().SetValue(ReportColumn.DiffDistance, member.GetDiffDistance());
                    this.GetReference().SetValue(ReportColumn.ObservationTime, point.GetCreatedAt());
                    this.GetReference().FlushRecords(null);
                }
            }
        }
        this.GetReference().WriteTrailer(ActionMode.Table);
        if (group.GetXCount() > 1)
        {
            // Sample standard deviation with n - 1 in the divisor. For the 0.0008 example with n =
            // 3, this gives sqrt(0.0008 / 2) = 0.02. The combined value is then tested against
            // twice the distance limit.
            group.SetStdDevX(new GCoordinate(GCoordinate.CoordinateType.TypeX, Math.Sqrt(group.GetSumSquaresX() / (group.GetXCount() - 1))));
            group.SetStdDevY(new GCoordinate(GCoordinate.CoordinateType.TypeY, Math.Sqrt(group.GetSumSquaresY() / (group.GetXCount() - 1))));
            if (this.GetScaledDistanceLimit().IsReady() && (double)group.GetCombinedStdDev() > (double)this.GetScaledDistanceLimit())
            {
                group.SetHasOutlier(true);
            }
        }
        if (group.GetZCount() > 1)
        {
            group.SetStdDevZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ, Math.Sqrt(group.GetSumSquaresZ() / (group.GetZCount() - 1))));
        }
        this.WriteStatistics(group);
        this.GetReference().WriteBlankLines(1);
        // An outlier group prints a tolerance warning in place of its mean point. Because IsListed
        // is false for it, CommitGroups will not store it.
        if (group.GetHasOutlier())
        {
            this.GetReference().WriteRaw(ResourceStrings8.GroupExceedsTolerance(), ActionMode.None);
        }
        else
        {
            this.GetReference().WritePoint(group.Point());
        }
        this.GetReference().WriteBlankLines(1);
    }

    #endregion

    #region groups

    /// <summary>
    /// Builds the group of points belonging to the given record
    /// </summary>
    public PointGroup BuildGroup(GDataSourceCursor cursor, IFullPointRecord record)
    {
        // Builds the group that contains the record, using the configured SearchMode. SelectedOnly
        // turns into the SkipUnselected cursor flag for the collectors.
        PointGroup group = new PointGroup();
        GDataSourceCursor.SearchFlags flags = GDataSourceCursor.SearchFlags.None;
        if ((this.GetSearchOptions() & SearchOptions.SelectedOnly) != 0)
        {
            flags |= GDataSourceCursor.SearchFlags.SkipUnselected;
        }
        SearchResult found = this.CollectPoints(this.GetPrimarySource(), cursor, record.GetId(), flags);
        group.SetAnchor(found.GetAnchorPoint());
        // The point count includes every found record, not only the fixed or free members added
        // below. A count of one or less returns the group without a mean point or member list, and
        // callers drop such groups.
        group.SetPointCount(found.GetItems().GetCount());
        if (found.GetItems().GetCount() <= 1)
        {
            return group;
        }
        group.SetPoints(new PointList());
        // The mean point starts as an item taken from the first found record, then gets the anchor
        // id and zeroed coordinates. UpdateStatistics later fills in the averages.
        group.SetPoint(found.GetItems()[0].GetTypedItem());
        group.Point().SetPntId(found.GetAnchorPoint());
        group.Point().SetXValue(0d);
        group.Point().SetYValue(0d);
        group.Point().SetZValue(0d);
        for (int i = 0; i < found.GetItems().GetCount(); i++)
        {
            IFullPointRecord item = found.GetItems()[i];
            // Only fixed or free records become members.
            if (item.IsFixed() || item.IsFree())
            {
                GroupPoint member = new GroupPoint();
                member.SetPoint(item.GetTypedItem());
                group.GetPoints().InsertEntry(member, -1);
            }
        }
        return group;
    }

    /// <summary>
    /// Checks whether the data source was changed after the groups were searched
    /// </summary>
    public bool HasChangedSinceSearch()
    {
        // Reports a change when the source's item count differs from the count taken at search
        // time. It also reports a change when any visible member of a listed group no longer sits
        // at its stored index with the same id, whether because the index is out of range, the
        // cursor cannot reach it, or no record is found there. Only listed groups are checked.
        int i;
        int count = this.GetPrimarySource().CountItems(DataScope.All);
        if (count != this.mItemCount)
        {
            return true;
        }
        GDataSourceCursor cursor = new GDataSourceCursor(this.GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, null);
        for (i = 0; i < this.GetGroups().GetCount(); i++)
        {
            PointGroup group = this.GetGroups().GetGroupAt(i);
            if (group.IsListed())
            {
                IFullPointRecord record;
                foreach (PointRecord5 entry in group.GetPoints().GetEntries())
                {
                    if (entry.AllVisible)
                    {
                        if (!entry.Point().GetStorageIndex().IsBelow(count))
                        {
                            return true;
                        }
                        if (!cursor.TrySetCursor(entry.Point().GetStorageIndex()))
                        {
                            return true;
                        }
                        record = cursor.GetCurrentRecord();
                        if (record == null)
                        {
                            return true;
                        }
                        if (!GPntId.AreEqual(entry.Point().PntId(), record.GetId()))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Stores the averaged points of the listed groups into the target data source
    /// </summary>
    public bool CommitGroups()
    {
        // Without a secondary source, nothing is stored and the result is false.
        if (this.GetSecondarySource() == null)
        {
            return false;
        }
        int i, j;
        // Only when the means go into the source they were computed from is the source checked for
        // changes. On a change, a warning is shown and nothing is written.
        if (ReferenceEquals(this.GetPrimarySource(), this.GetSecondarySource()))
        {
            if (this.HasChangedSinceSearch())
            {
                AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.DataChangedMessage(), null, null, MessageOptions.None);
                return false;
            }
            this.GetPrimarySource().ResetTemporaryAttributes();
            for (i = 0; i < this.GetGroups().GetCount(); i++)
            {
                PointGroup group = this.GetGroups().GetGroupAt(i);
                if (group.IsListed())
                {
                    foreach (PointRecord5 entry in group.GetPoints().GetEntries())
                    {
                        if (entry.AllVisible)
                        {
                            this.GetPrimarySource().SetAttributes(entry.Point(), DataObjectTemporaryAttributes.Used, true);
                        }
                    }
                }
            }
            this.GetPrimarySource().ClearAttributes(DataObjectTemporaryAttributes.Used);
        }
        PointGroup listed;
        // Adds each listed group's mean point to the secondary source, in list order. The loop
        // stops at the first add that fails.
        for (j = 0; j < this.GetGroups().GetCount(); j++)
        {
            listed = this.GetGroups().GetGroupAt(j);
            if (listed.IsListed() && !this.GetSecondarySource().AddObject(listed.Point(), null, GDataSource.SourceKind.Default, null))
            {
                break;
            }
        }
        this.GetPrimarySource().ResetTemporaryAttributes();
        return true;
    }

    /// <summary>
    /// Writes the header of the report with the parameters
    /// </summary>
    public void WriteHeader()
    {
        // Creates a new report recorder on every call. Everything that writes the report
        // afterwards goes through this recorder, so the header has to be written first.
        this.SetReference(new PointRecorder(this));
        this.GetReference().BeginRecord(ResourceStrings8.ReportTitle());
        TextTable table = new TextTable();
        table.AddEntry(TextResources.DataSourceLabel(), this.GetPrimarySource().GetPath().GetFileName(), DataType.Unset, CellFlags.None);
        table.AddEntry(ResourceStrings8.HorizontalToleranceLabel(), this.GetReference().GetTranslator().Format(this.GetHorizontalTolerance()), DataType.Unset, CellFlags.None);
        table.AddEntry(ResourceStrings8.VerticalToleranceLabel(), this.GetReference().GetTranslator().Format(this.GetVerticalTolerance()), DataType.Unset, CellFlags.None);
        // Both distance-limit lines appear only when the limit is ready. The second line shows the
        // doubled value that is actually used for the outlier test.
        if (this.GetDistanceLimit().IsReady())
        {
            table.AddEntry(ResourceStrings8.DistanceLimitLabel(), this.GetReference().GetTranslator().Format(this.GetDistanceLimit()), DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings8.ScaledDistanceLimitLabel(), this.GetReference().GetTranslator().Format(this.GetScaledDistanceLimit()), DataType.Unset, CellFlags.None);
        }
        this.GetReference().ApplyLayout(table, FormatOptions.None);
        this.GetReference().WriteBlankLines(1);
    }

    /// <summary>
    /// Resets the Used marks so that records taken in an earlier run are visible again. It then
    /// builds a group for each record the cursor reaches, and keeps groups with more than one
    /// point. Cancelling empties the group list and returns false without resetting the marks. A
    /// finished scan clears the marks again.
    /// </summary>
    public bool CollectGroupsByPrefix(GDataSourceCursor cursor)
    {
        this.GetPrimarySource().ResetTemporaryAttributes();
        cursor.TrySetCursor(CursorIndex.Invalid);
        cursor.TrySetCursor(CursorIndex.Invalid);
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.SearchingGroupsMessage(), this.GetPrimarySource().GetPath()))
        {
            progress.SetCancellable(true);
            progress.SetCursor(cursor);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            while (cursor.SkipForward())
            {
                progress.Step(cursor);
                if (progress.IsCancelled())
                {
                    this.GetGroups().ClearEntries();
                    return false;
                }
                IFullPointRecord record = cursor.GetCurrentRecord();
                PointGroup group = this.BuildGroup(cursor, record);
                if (group.GetPointCount() > 1)
                {
                    this.GetGroups().InsertEntry(group, -1);
                }
            }
        }
        this.GetPrimarySource().ResetTemporaryAttributes();
        return true;
    }

    /// <summary>
    /// Works like CollectGroupsByPrefix, without repositioning the cursor first. Because the
    /// collectors mark members Used and the cursor skips used records, a record that has already
    /// joined a group never starts a new one.
    /// </summary>
    public bool CollectGroupsByCursor(GDataSourceCursor cursor)
    {
        this.GetPrimarySource().ResetTemporaryAttributes();
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.SearchingGroupsMessage(), this.GetPrimarySource().GetPath()))
        {
            progress.SetCancellable(true);
            progress.SetCursor(cursor);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            while (cursor.SkipForward())
            {
                progress.Step(cursor);
                if (progress.IsCancelled())
                {
                    this.GetGroups().ClearEntries();
                    return false;
                }
                IFullPointRecord record = cursor.GetCurrentRecord();
                PointGroup group = this.BuildGroup(cursor, record);
                if (group.GetPointCount() > 1)
                {
                    this.GetGroups().InsertEntry(group, -1);
                }
            }
        }
        this.GetPrimarySource().ResetTemporaryAttributes();
        return true;
    }

    /// <summary>
    /// Builds a probe point that carries only the start point id, and builds one group from it. No
    /// cursor is passed, since the SelectedPoints rule reads the source directly.
    /// </summary>
    public bool CollectGroupAtPoint(GDataSourceCursor cursor)
    {
        GPoint point = new GPoint(GDataObject.CreationOptions.None);
        point.SetPntId(this.GetStartPoint());
        PointGroup group = this.BuildGroup(null, point);
        if (group.GetPointCount() > 1)
        {
            this.GetGroups().InsertEntry(group, -1);
        }
        return true;
    }

    /// <summary>
    /// Writes the header and calculates all found groups
    /// </summary>
    public void ComputeAllGroups()
    {
        // The header comes first because it creates the report recorder. Groups are then reported
        // in the order they were found.
        this.WriteHeader();
        foreach (PointRecord5 entry in this.GetGroups().GetEntries())
        {
            this.UpdateStatistics(entry as PointGroup);
        }
    }

    /// <summary>
    /// Searches the groups of points in the data source
    /// </summary>
    public bool SearchGroups()
    {
        // Without a primary source, the search does nothing and returns false. Tolerances that are
        // not ready are replaced with zero before searching.
        if (this.GetPrimarySource() == null)
        {
            return false;
        }
        GDistance tolerance = this.GetHorizontalTolerance();
        if (!tolerance.IsReady())
        {
            this.SetHorizontalTolerance((GDistance)0d);
        }
        tolerance = this.GetVerticalTolerance();
        if (!tolerance.IsReady())
        {
            this.SetVerticalTolerance((GDistance)0d);
        }
        // Clears earlier groups and Used marks, so a new search starts from an empty state.
        // SkipUsed on the outer cursor is what keeps each record to one group.
        this.GetGroups().ClearEntries();
        GDataSource source = this.GetPrimarySource();
        source.ResetTemporaryAttributes();
        GDataSourceCursor.SearchFlags flags = GDataSourceCursor.SearchFlags.SkipUsed;
        // The consecutive-number mode leaves unselected records visible to the cursor.
        // CollectConsecutive filters them itself so that number runs are not broken.
        if ((this.GetSearchOptions() & SearchOptions.SelectedOnly) != 0 && this.GetSearchMode() != SearchMode.ConsecutiveNumbers)
        {
            flags |= GDataSourceCursor.SearchFlags.SkipUnselected;
        }
        DataSourceIndex index = source.CreateIndex(DataType.CompleteNum);
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, index);
        cursor.SetSearchFlags(flags);
        // Three modes share the plain cursor walk and the name-prefix mode uses its own walk.
        // SelectedPoints builds one group from the start point. An unknown mode is logged and
        // returns false.
        switch (this.GetSearchMode())
        {
            case SearchMode.PointId:
            case SearchMode.Code:
            case SearchMode.ConsecutiveNumbers:
                return this.CollectGroupsByCursor(cursor);
            case SearchMode.NamePrefix:
                return this.CollectGroupsByPrefix(cursor);
            case SearchMode.SelectedPoints:
                return this.CollectGroupAtPoint(cursor);
            default:
                Logger.Log(CacheDecoder.LookupString(1405769217));
                return false;
        }
    }

    public void Execute()
    {
        // The search fills the group list that ComputeAllGroups then reads.
        this.SearchGroups();
        this.ComputeAllGroups();
    }

    #endregion

    #region nested types

    public sealed class PointList : EntryCollection
    {
        /// <summary>
        /// Uses an "as" cast, so an entry that is not a GroupPoint comes back as null.
        /// </summary>
        public GroupPoint GetPointAt(int index)
        {
            return this.GetEntries()[index] as GroupPoint;
        }
    }

    /// <summary>
    /// Result of one collection: the anchor id that names the group and the records found for it.
    /// </summary>
    private sealed class SearchResult
    {
        private GPntId mAnchorPoint;
        private PointCollection mItems = new PointCollection();

        public GPntId GetAnchorPoint()
        {
            return this.mAnchorPoint;
        }

        public void SetAnchorPoint(GPntId pntid)
        {
            this.mAnchorPoint = pntid;
        }

        public PointCollection GetItems()
        {
            return this.mItems;
        }

        public void SetItems(PointCollection items)
        {
            this.mItems = items;
        }
    }

    /// <summary>
    /// One group of repeated measurements. The inherited point holds the mean, mPoints holds the
    /// members, and the remaining fields hold the counts and statistics that UpdateStatistics
    /// fills.
    /// </summary>
    public sealed class PointGroup : PointRecord5
    {
        private IKeyedItem mAnchor;
        /// <summary>
        /// Number of records the collector found, including records that are neither fixed nor free
        /// and so are not members.
        /// </summary>
        private int mPointCount;
        /// <summary>
        /// Horizontal and height member counts can differ, because a member can add to one mean and
        /// not the other.
        /// </summary>
        private int mXCount;
        private int mZCount;
        private GCoordinate mMaxDiffX;
        private GCoordinate mMaxDiffY;
        private GCoordinate mMaxDiffZ;
        private GCoordinate mMaxDistance;
        private GCoordinate mStdDevX;
        private GCoordinate mStdDevY;
        private GCoordinate mStdDevZ;
        /// <summary>
        /// Sums of squared differences from the mean, taken over visible members only.
        /// </summary>
        private double mSumSquaresX;
        private double mSumSquaresY;
        private double mSumSquaresZ;
        private bool mHasOutlier;
        private PointList mPoints = new PointList();

        public IKeyedItem GetAnchor()
        {
            return this.mAnchor;
        }

        public void SetAnchor(IKeyedItem anchor)
        {
            this.mAnchor = anchor;
        }

        public int GetPointCount()
        {
            return this.mPointCount;
        }

        public void SetPointCount(int count)
        {
            this.mPointCount = count;
        }

        public int GetXCount()
        {
            return this.mXCount;
        }

        public void SetXCount(int count)
        {
            this.mXCount = count;
        }

        public int GetZCount()
        {
            return this.mZCount;
        }

        public void SetZCount(int count)
        {
            this.mZCount = count;
        }

        public GCoordinate GetMaxDiffX()
        {
            return this.mMaxDiffX;
        }

        public void SetMaxDiffX(GCoordinate value)
        {
            this.mMaxDiffX = value;
        }

        public GCoordinate GetMaxDiffY()
        {
            return this.mMaxDiffY;
        }

        public void SetMaxDiffY(GCoordinate value)
        {
            this.mMaxDiffY = value;
        }

        public GCoordinate GetMaxDiffZ()
        {
            return this.mMaxDiffZ;
        }

        public void SetMaxDiffZ(GCoordinate value)
        {
            this.mMaxDiffZ = value;
        }

        public GCoordinate GetMaxDistance()
        {
            return this.mMaxDistance;
        }

        public void SetMaxDistance(GCoordinate value)
        {
            this.mMaxDistance = value;
        }

        public GCoordinate GetStdDevX()
        {
            return this.mStdDevX;
        }

        public void SetStdDevX(GCoordinate value)
        {
            this.mStdDevX = value;
        }

        public GCoordinate GetStdDevY()
        {
            return this.mStdDevY;
        }

        public void SetStdDevY(GCoordinate value)
        {
            this.mStdDevY = value;
        }

        public GCoordinate GetStdDevZ()
        {
            return this.mStdDevZ;
        }

        public void SetStdDevZ(GCoordinate value)
        {
            this.mStdDevZ = value;
        }

        /// <summary>
        /// Gets the combined horizontal standard deviation
        /// </summary>
        public GCoordinate GetCombinedStdDev()
        {
            // Root of the mean of the two squared deviations. For example, sx = 0.03 and sy = 0.04
            // give sqrt((0.0009 + 0.0016) / 2) = 0.0354. If either value is missing, the result is
            // an unset coordinate.
            if (this.GetStdDevX().HasValue())
            {
                if (this.GetStdDevY().HasValue())
                {
                    return new GCoordinate(GCoordinate.CoordinateType.TypeX, Math.Sqrt(((double)this.GetStdDevX() * (double)this.GetStdDevX() + (double)this.GetStdDevY() * (double)this.GetStdDevY()) / 2d));
                }
            }
            return new GCoordinate(GCoordinate.CoordinateType.TypeX);
        }

        public double GetSumSquaresX()
        {
            return this.mSumSquaresX;
        }

        public void SetSumSquaresX(double value)
        {
            this.mSumSquaresX = value;
        }

        public double GetSumSquaresY()
        {
            return this.mSumSquaresY;
        }

        public void SetSumSquaresY(double value)
        {
            this.mSumSquaresY = value;
        }

        public double GetSumSquaresZ()
        {
            return this.mSumSquaresZ;
        }

        public void SetSumSquaresZ(double value)
        {
            this.mSumSquaresZ = value;
        }

        public bool GetHasOutlier()
        {
            return this.mHasOutlier;
        }

        public void SetHasOutlier(bool value)
        {
            this.mHasOutlier = value;
        }

        /// <summary>
        /// A group is listed, and so stored by CommitGroups and checked by HasChangedSinceSearch,
        /// only when it is visible and has no outlier.
        /// </summary>
        public bool IsListed()
        {
            return this.AllVisible & !this.GetHasOutlier();
        }

        public PointList GetPoints()
        {
            return this.mPoints;
        }

        public void SetPoints(PointList points)
        {
            this.mPoints = points;
        }

        /// <summary>
        /// In group rows, the difference columns show the group's signed maximum differences.
        /// Custom1 shows the found-record count as text, and every other column falls back to the
        /// mean point.
        /// </summary>
        public override object ReadValue(ColumnKind kind)
        {
            switch (kind)
            {
                case ColumnKind.CoordDiff_X:
                    return this.GetMaxDiffX();
                case ColumnKind.CoordDiff_Y:
                    return this.GetMaxDiffY();
                case ColumnKind.CoordDiff_Z:
                    return this.GetMaxDiffZ();
                case ColumnKind.Distance:
                    return this.GetMaxDistance();
            }
            if (kind == ColumnKind.Custom1)
            {
                return this.GetPointCount().ToString();
            }
            return base.ReadValue(kind);
        }
    }

    public sealed class GroupPoint : PointRecord5
    {
        private GCoordinate mDiffX;
        private GCoordinate mDiffY;
        private GCoordinate mDiffZ;
        private GCoordinate mDiffDistance;

        public GCoordinate GetDiffX()
        {
            return this.mDiffX;
        }

        public void SetDiffX(GCoordinate value)
        {
            this.mDiffX = value;
        }

        public GCoordinate GetDiffY()
        {
            return this.mDiffY;
        }

        public void SetDiffY(GCoordinate value)
        {
            this.mDiffY = value;
        }

        public GCoordinate GetDiffZ()
        {
            return this.mDiffZ;
        }

        public void SetDiffZ(GCoordinate value)
        {
            this.mDiffZ = value;
        }

        public GCoordinate GetDiffDistance()
        {
            return this.mDiffDistance;
        }

        public void SetDiffDistance(GCoordinate value)
        {
            this.mDiffDistance = value;
        }

        /// <summary>
        /// In member rows, the difference columns show this member's differences from the mean.
        /// Every other column falls back to the member's point.
        /// </summary>
        public override object ReadValue(ColumnKind kind)
        {
            switch (kind)
            {
                case ColumnKind.CoordDiff_X:
                    return this.GetDiffX();
                case ColumnKind.CoordDiff_Y:
                    return this.GetDiffY();
                case ColumnKind.CoordDiff_Z:
                    return this.GetDiffZ();
                case ColumnKind.Distance:
                    return this.GetDiffDistance();
                default:
                    return base.ReadValue(kind);
            }
        }
    }

    public sealed class GroupList : EntryCollection
    {
        /// <summary>
        /// Uses a hard cast, so an entry that is not a PointGroup throws InvalidCastException.
        /// </summary>
        public PointGroup GetGroupAt(int index)
        {
            return (PointGroup)this.GetEntries()[index];
        }
    }

    /// <summary>
    /// Column positions of the per-member report table that UpdateStatistics configures.
    /// </summary>
    private enum ReportColumn
    {
        PointId,
        DiffX,
        DiffY,
        DiffZ,
        DiffDistance,
        CoordX,
        CoordY,
        CoordZ,
        ObservationTime,
        Code
    }

    #endregion

    /// <summary>
    /// Which points a topology check compares.
    /// </summary>
    public enum SearchMode
    {
        PointId,
        Code,
        NamePrefix,
        ConsecutiveNumbers,
        SelectedPoints,
    }

    /// <summary>
    /// Options of a topology check.
    /// </summary>
    [System.Flags]
    public enum SearchOptions
    {
        None = 0,
        /// <summary>
        /// Each option is a separate bit, so options combine with | and are tested with &amp;.
        /// </summary>
        SelectedOnly = 1 << 0,
        CheckTime = 1 << 1,
        /// <summary>
        /// Each repeat option adds a period to the time check: 23.9333 h for RepeatSiderealDay and
        /// 22.5 h for RepeatGlonassCycle.
        /// </summary>
        RepeatSiderealDay = 1 << 2,
        RepeatGlonassCycle = 1 << 3,
    }
}
