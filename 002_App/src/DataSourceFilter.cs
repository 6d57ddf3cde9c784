/*
 * Marks records of the primary data source as selected or unselected by comparing each one against
 * two reference measurements, under the option flags from SelectionFilter. EvaluateSelection walks
 * every record with a search cursor and runs an ordered chain of tests: numeric order, date order
 * and code range. Polar, offset and grid value comparisons follow, each group only when the source
 * reports that kind of data. ApplyOutcome turns each test result into either a selection change or
 * a decision to go on, and the first test that settles a record ends its processing. The reference
 * pair comes from GetPoints, and the nullable flags are passed along to the value comparisons.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;
using System;
using System.Collections.Generic;

public sealed class DataSourceFilter : SelectionFilter
{
    /// <summary>
    /// Two reference measurements, created on the first GetPoints call; entries 0 and 1 feed every
    /// comparison in EvaluateSelection.
    /// </summary>
    private List<GMeasData> _measData;
    /// <summary>
    /// Three-state flags handed to ResolveBooleanOrder, one per value comparison; how a null flag
    /// is treated is decided there.
    /// </summary>
    private Nullable<bool> _checkAngleDirection;
    private Nullable<bool> _checkHeightDirection;
    private Nullable<bool> _checkAngleOffset;
    private Nullable<bool> _checkDistanceDirection;
    private Nullable<bool> _checkDistanceOffset;
    private Nullable<bool> _checkGridDirection;
    private Nullable<bool> _checkGridOffset;
    private Nullable<bool> _checkElevationOffset;

    public DataSourceFilter()
    {
    }

    /// <summary>
    /// Returns the live list, so callers set the reference values by editing its two entries;
    /// EvaluateSelection reads indexes 0 and 1 and relies on both existing.
    /// </summary>
    public List<GMeasData> GetPoints()
    {
        if (_measData == null)
        {
            _measData = new List<GMeasData>();
            _measData.Add(new GMeasData());
            _measData.Add(new GMeasData());
        }
        return _measData;
    }

    public Nullable<bool> GetCheckAngleDirection()
    {
        return _checkAngleDirection;
    }
    public void SetCheckAngleDirection(Nullable<bool> value)
    {
        _checkAngleDirection = value;
    }

    public Nullable<bool> GetCheckHeightDirection()
    {
        return _checkHeightDirection;
    }
    public void SetCheckHeightDirection(Nullable<bool> value)
    {
        _checkHeightDirection = value;
    }

    public Nullable<bool> GetCheckAngleOffset()
    {
        return _checkAngleOffset;
    }
    public void SetCheckAngleOffset(Nullable<bool> value)
    {
        _checkAngleOffset = value;
    }

    public Nullable<bool> GetCheckDistanceDirection()
    {
        return _checkDistanceDirection;
    }
    public void SetCheckDistanceDirection(Nullable<bool> value)
    {
        _checkDistanceDirection = value;
    }

    public Nullable<bool> GetCheckDistanceOffset()
    {
        return _checkDistanceOffset;
    }
    public void SetCheckDistanceOffset(Nullable<bool> value)
    {
        _checkDistanceOffset = value;
    }

    public Nullable<bool> GetCheckGridDirection()
    {
        return _checkGridDirection;
    }
    public void SetCheckGridDirection(Nullable<bool> value)
    {
        _checkGridDirection = value;
    }

    public Nullable<bool> GetCheckGridOffset()
    {
        return _checkGridOffset;
    }
    public void SetCheckGridOffset(Nullable<bool> value)
    {
        _checkGridOffset = value;
    }

    public Nullable<bool> GetCheckElevationOffset()
    {
        return _checkElevationOffset;
    }
    public void SetCheckElevationOffset(Nullable<bool> value)
    {
        _checkElevationOffset = value;
    }

    /// <summary>
    /// Returns false and changes nothing when there is no primary source; otherwise visits each
    /// record, raises one DataSourceSelectionChanged notice after the loop and returns true.
    /// </summary>
    public override bool EvaluateSelection()
    {
        if (GetPrimarySource() == null)
        {
            return false;
        }

        List<GMeasData> points = GetPoints();
        // Built once from both reference codes and the tag, then reused for every record.
        CodeRange codeRange = new CodeRange(points[0].GetCode(), points[1].GetCode(), GetTag());
        // The cast fixes which constructor overload receives the null index.
        GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.CursorTypes.SearchCursor, (DataSourceIndex)null);

        while (cursor.MoveNext())
        {
            GMeasData measData = cursor.GetMeasData();

            // With Replace, each record is unselected first, so it ends up selected only if a
            // later step selects it.
            if (IsOptionSet(SelectionOptions.Replace))
            {
                cursor.Select(GDataObject.ElementSelectionStates.Unselected, ObjectFlags.None);
            }

            // selectBoth needs both Replace and Add; selectAny needs either one. Example: Replace
            // alone gives selectBoth false and selectAny true, so a numeric-order match then
            // unselects the record while any later match selects it.
            bool selectBoth = IsOptionSet(SelectionOptions.Replace | SelectionOptions.Add);
            bool selectAny = (GetSelectionOptions() & (SelectionOptions.Replace | SelectionOptions.Add)) != 0;

            // Each test runs only if the earlier ones left the record unsettled; continue also
            // skips the fallback at the end of the loop.
            if (ApplyOutcome(cursor, ResolveNumericOrder(measData, points[0].PntId(), points[1].PntId()), selectBoth))
            {
                continue;
            }

            if (ApplyOutcome(cursor, ResolveDateOrder(measData, points[0].PntId(), points[1].PntId()), selectAny))
            {
                continue;
            }

            if (ApplyOutcome(cursor, codeRange.Evaluate(measData.GetCode()), selectAny))
            {
                continue;
            }

            // The polar, offset and grid groups each compare one measurement field against the
            // same field of both reference points.
            if (GetPrimarySource().HasPolarData())
            {
                if (ApplyOutcome(cursor, ResolveBooleanOrder(GetCheckAngleDirection(), measData.GetDistance(), points[0].GetDistance(), points[1].GetDistance()), selectAny))
                {
                    continue;
                }
                if (ApplyOutcome(cursor, ResolveBooleanOrder(GetCheckHeightDirection(), measData.GetDepth(), points[0].GetDepth(), points[1].GetDepth()), selectAny))
                {
                    continue;
                }
                if (ApplyOutcome(cursor, ResolveBooleanOrder(GetCheckAngleOffset(), measData.GetHeight(), points[0].GetHeight(), points[1].GetHeight()), selectAny))
                {
                    continue;
                }
            }

            if (GetPrimarySource().HasOffsetData())
            {
                if (ApplyOutcome(cursor, ResolveBooleanOrder(GetCheckDistanceDirection(), measData.GetOffsetXY(), points[0].GetOffsetXY(), points[1].GetOffsetXY()), selectAny))
                {
                    continue;
                }
                if (ApplyOutcome(cursor, ResolveBooleanOrder(GetCheckDistanceOffset(), measData.GetOffsetZ(), points[0].GetOffsetZ(), points[1].GetOffsetZ()), selectAny))
                {
                    continue;
                }
            }

            if (GetPrimarySource().HasGridData())
            {
                if (ApplyOutcome(cursor, ResolveBooleanOrder(GetCheckGridDirection(), measData.GetGridDirection(), points[0].GetGridDirection(), points[1].GetGridDirection()), selectAny))
                {
                    continue;
                }
                if (ApplyOutcome(cursor, ResolveBooleanOrder(GetCheckGridOffset(), measData.GetGridOffset(), points[0].GetGridOffset(), points[1].GetGridOffset()), selectAny))
                {
                    continue;
                }
                if (ApplyOutcome(cursor, ResolveBooleanOrder(GetCheckElevationOffset(), measData.GetElevationOffset(), points[0].GetElevationOffset(), points[1].GetElevationOffset()), selectAny))
                {
                    continue;
                }
            }

            // Reached only when no test settled the record. Without IncludeMatching the record is
            // selected if Replace or Add is set, else unselected; with it, the record keeps its
            // state, which is unselected under Replace.
            if (!IsOptionSet(SelectionOptions.IncludeMatching))
            {
                cursor.Select(selectAny ? GDataObject.ElementSelectionStates.Selected : GDataObject.ElementSelectionStates.Unselected, ObjectFlags.None);
            }
        }

        EventBus.Raise(NotificationKind.DataSourceSelectionChanged, GetPrimarySource());
        return true;
    }

    /// <summary>
    /// True only when every bit of option is set, so a combined mask such as Replace | Add requires
    /// all of its bits.
    /// </summary>
    private bool IsOptionSet(SelectionOptions option)
    {
        return (GetSelectionOptions() & option) == option;
    }

    /// <summary>
    /// Returns true when the record is settled. NoMatch under ExcludeNonMatching settles it without
    /// touching the selection, and Match under IncludeMatching selects or unselects it according to
    /// selectOnMatch. Any other pairing returns false, so the caller tries the next test.
    /// </summary>
    private bool ApplyOutcome(GDataSourceCursor cursor, FilterOutcome outcome, bool selectOnMatch)
    {
        if (outcome == FilterOutcome.NoMatch && IsOptionSet(SelectionOptions.ExcludeNonMatching))
        {
            return true;
        }

        if (outcome == FilterOutcome.Match && IsOptionSet(SelectionOptions.IncludeMatching))
        {
            cursor.Select(selectOnMatch ? GDataObject.ElementSelectionStates.Selected : GDataObject.ElementSelectionStates.Unselected, ObjectFlags.None);
            return true;
        }

        return false;
    }
}
