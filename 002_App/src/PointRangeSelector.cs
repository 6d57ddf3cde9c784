/*
 * Selects or unselects records of the primary data source by testing each one against a range made
 * of two bound points, lower at index 0 and upper at index 1, plus date, numeric and tag values.
 * EvaluateSelection first puts the bound coordinates in order, then walks the source with a cursor
 * and checks the criteria in a fixed order: point number, date, code, type, precision, origin,
 * three coordinates and extended values. The selection options decide whether one failing
 * criterion rejects a record (MatchAll) or one passing criterion accepts it (MatchAny), and
 * whether matches end up selected or unselected.
 */
using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed class PointRangeSelector : SelectionFilter
{
    /// <summary>
    /// Bound points are created lazily by GetPoints, so read them through GetPoints rather than
    /// through this field.
    /// </summary>
    List<GPoint> m_Points;

    /// <summary>
    /// The first call creates two empty points, lower bound then upper bound, so indexes 0 and 1
    /// exist for the code that reads them.
    /// </summary>
    public List<GPoint> GetPoints() 
    {
        if (m_Points == null) 
        {
            m_Points = new List<GPoint>();
            m_Points.Add(new GPoint(GDataObject.CreationOptions.None));
            m_Points.Add(new GPoint(GDataObject.CreationOptions.None));
        }
        return m_Points;
    }

    /// <summary>
    /// Returns true as soon as any criterion is set: a date, numeric or tag value, or any field of
    /// either bound point, including extended values. With nothing set, the selection pass is
    /// skipped.
    /// </summary>
    public bool HasFilter()
    {
        if (!String.IsNullOrEmpty(GetDateValue()))
            return true;
        if (!String.IsNullOrEmpty(GetNumericValue()))
            return true;
        if (!String.IsNullOrEmpty(GetTag()))
            return true;
        // Both bounds are checked because a range that is open on one side, such as only an upper
        // point number, still counts as a filter.
        for (int i = 0; i < 2; i++) 
        {
            if (GetPoints()[i].PntId().GetPrefix().HasValue())
                return true;
            if (GetPoints()[i].PntId().GetNumber().HasValue())
                return true;
            if (GetPoints()[i].GetCode().IsReady())
                return true;
            if (GetPoints()[i].GetType().HasValue())
                return true;
            if (GetPoints()[i].GetPrecision().HasValue())
                return true;
            if (GetPoints()[i].GetOrigin().HasValue())
                return true;
            if (GetPoints()[i].HasCoordinateA() || GetPoints()[i].HasCoordinateB() || GetPoints()[i].HasCoordinateC())
                return true;
            int j;
            for (j = 0; j < GPoint.ExtendedInfoCount; j++) 
            {
                if (GetPoints()[i].HasIndex(j))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Turns each coordinate axis into an ascending range by swapping the two bound values when the
    /// lower one is larger; for example, lower X 500 and upper X 100 become 100 and 500. An axis is
    /// changed only when both bounds set it, and no other fields of the points are reordered.
    /// </summary>
    private static void SortVertices(List<GPoint> vertices)
    {
        // A missing list, or one that does not hold exactly two points, is logged and left
        // untouched.
        if (vertices == null) 
        {
            Logger.Log(CacheDecoder.LookupString(1405768808));
            return;
        }
        if (vertices.Count != 2)
        {
            Logger.Log(CacheDecoder.LookupString(1405768778));
            return;
        }
        if (vertices[0].HasCoordinateA() &&
            vertices[1].HasCoordinateA() &&
            (double)vertices[0].GetCoordinateA() > (double)vertices[1].GetCoordinateA()) 
        {
            // Point 0's value is kept in tmp so it can be written to point 1 after point 0 is
            // overwritten.
            GCoordinate tmp = vertices[0].GetCoordinateA();
            vertices[0].SetX(vertices[1].GetCoordinateA());
            vertices[1].SetX(tmp);
        }
        if (vertices[0].HasCoordinateB() &&
            vertices[1].HasCoordinateB() &&
            (double)vertices[0].GetCoordinateB() > (double)vertices[1].GetCoordinateB()) 
        {
            GCoordinate tmp = vertices[0].GetCoordinateB();
            vertices[0].SetY(vertices[1].GetCoordinateB());
            vertices[1].SetY(tmp);
        }
        if (vertices[0].HasCoordinateC() &&
            vertices[1].HasCoordinateC() &&
            (double)vertices[0].GetCoordinateC() > (double)vertices[1].GetCoordinateC()) 
        {
            GCoordinate lTmp = vertices[0].GetCoordinateC();
            vertices[0].SetZ(vertices[1].GetCoordinateC());
            vertices[1].SetZ(lTmp);
        }
    }

    /// <summary>
    /// True only when every bit of option is set, so a combined flag value needs all of its parts.
    /// </summary>
    private bool IsOptionSet(SelectionOptions option)
    {
        return (GetSelectionOptions() & option) == option;
    }

    /// <summary>
    /// Either NewSelection or AddToSelection means matches get selected; with neither, matches get
    /// unselected.
    /// </summary>
    private bool IsSelecting()
    {
        return (GetSelectionOptions() & (SelectionOptions.NewSelection | SelectionOptions.AddToSelection)) != 0;
    }

    /// <summary>
    /// Under MatchAll, a failing criterion drops the record at once and leaves whatever selection
    /// state it already has.
    /// </summary>
    private bool IsRejected(FilterOutcome outcome)
    {
        return outcome == FilterOutcome.Fail && IsOptionSet(SelectionOptions.MatchAll);
    }

    /// <summary>
    /// Under MatchAny, one passing criterion is enough to mark the record without checking the
    /// rest.
    /// </summary>
    private bool IsAccepted(FilterOutcome outcome)
    {
        return outcome == FilterOutcome.Ok && IsOptionSet(SelectionOptions.MatchAny);
    }

    /// <summary>
    /// Both calls pass ObjectFlags.Modified, so unselecting a record also flags it as modified.
    /// </summary>
    private static void MarkCurrentPoint(GDataSourceCursor cursor, bool select)
    {
        if (select)
            cursor.Select(GDataObject.ElementSelectionStates.Selected, ObjectFlags.Modified);
        else
            cursor.Select(GDataObject.ElementSelectionStates.Unselected, ObjectFlags.Modified);
    }

    /// <summary>
    /// Returns false only when there is no primary source, and returns true without touching any
    /// record when no criterion is set. Otherwise every record is checked and a selection-changed
    /// event is raised once at the end.
    /// </summary>
    public override bool EvaluateSelection()
    {
        if (GetPrimarySource() == null)
            return false;
        if (!HasFilter())
            return true;
        // The range checks below assume lower is not above upper on each coordinate axis, so the
        // bounds are ordered before the loop starts.
        SortVertices(GetPoints());
        // The code range is built once from both bound codes and the tag, then reused for every
        // record.
        CodeRange lCodeRange = new CodeRange(GetPoints()[0].GetCode(), GetPoints()[1].GetCode(), GetTag());
        GDataSourceCursor lCursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.eOptions.eOptions_none, null);
        ProgressDialog lProgress = new ProgressDialog(MessageResources2.SelectionProgressTitle(), (string)null);
        // The finally block disposes the progress dialog even when a cursor or record call throws.
        try 
        {
            // The dialog follows the cursor, and Step is called once per record to advance it.
            lProgress.SetCursor(lCursor);
            lProgress.SetStatusKind(StatusTypes.StatusKind.Generic);
            while (lCursor.SkipForward())
            {
                lProgress.Step(lCursor);
                IFullPointRecord lPnt = lCursor.GetFullRecord();
                // A new selection clears each record first, so a record that ends up unmarked
                // becomes unselected instead of keeping an older state.
                if (IsOptionSet(SelectionOptions.NewSelection))
                    lCursor.Select(GDataObject.ElementSelectionStates.Unselected, ObjectFlags.Modified);

                // Point number range
                FilterOutcome lRes = ResolveNumericOrder(lPnt, GetPoints()[0].PntId(), GetPoints()[1].PntId());
                // Every criterion's outcome is handled the same way: only Fail under MatchAll or
                // Ok under MatchAny ends the checks for this record, and any other outcome falls
                // through to the next criterion.
                if (IsRejected(lRes))
                    continue;
                if (IsAccepted(lRes))
                {
                    MarkCurrentPoint(lCursor, IsSelecting());
                    continue;
                }

                // Date range
                lRes = ResolveDateOrder(lPnt, GetPoints()[0].PntId(), GetPoints()[1].PntId());
                if (IsRejected(lRes))
                    continue;
                if (IsAccepted(lRes))
                {
                    MarkCurrentPoint(lCursor, IsSelecting());
                    continue;
                }

                // Code range
                lRes = lCodeRange.Evaluate(lPnt.GetCode());
                if (IsRejected(lRes))
                    continue;
                if (IsAccepted(lRes))
                {
                    if (IsSelecting())
                        lCursor.Select(GDataObject.ElementSelectionStates.Selected, ObjectFlags.Modified);
                    else
                        lCursor.Select(GDataObject.ElementSelectionStates.Unselected, ObjectFlags.None);
                    continue;
                }

                // Point type range
                lRes = FilterOutcome.Undefined;
                // The lower bound sets Ok or Fail; the upper bound can only change that to Fail,
                // or set Ok if no lower bound was given. With bounds B and D, type E passes the
                // lower test and then fails the upper one, while type A fails the lower test and
                // the upper test leaves Fail in place.
                if (GetPoints()[0].GetType().HasValue())
                {
                    // Types are compared as characters, so they are ordered by their character
                    // codes.
                    if ((char)lPnt.GetType() < (char)GetPoints()[0].GetType())
                        lRes = FilterOutcome.Fail;
                    else
                        lRes = FilterOutcome.Ok;
                }
                if (GetPoints()[1].GetType().HasValue())
                {
                    if ((char)lPnt.GetType() > (char)GetPoints()[1].GetType())
                        lRes = FilterOutcome.Fail;
                    else if (lRes == FilterOutcome.Undefined)
                        lRes = FilterOutcome.Ok;
                }
                if (IsRejected(lRes))
                    continue;
                if (IsAccepted(lRes))
                {
                    MarkCurrentPoint(lCursor, IsSelecting());
                    continue;
                }

                // Precision range
                lRes = FilterOutcome.Undefined;
                // Precision comes from the first extended block and falls back to the second when
                // the first has none.
                GPntPrec lPrec = lPnt.GetExtendedA().GetPrecision();
                if (!lPrec.HasValue())
                    lPrec = lPnt.GetExtendedB().GetPrecision();
                if (GetPoints()[0].GetPrecision().HasValue())
                {
                    // Precision is compared by its integer value, using the same lower-then-upper
                    // rule as the type range.
                    if ((int)lPrec < (int)GetPoints()[0].GetPrecision())
                        lRes = FilterOutcome.Fail;
                    else
                        lRes = FilterOutcome.Ok;
                }
                if (GetPoints()[1].GetPrecision().HasValue())
                {
                    if ((int)lPrec > (int)GetPoints()[1].GetPrecision())
                        lRes = FilterOutcome.Fail;
                    else if (lRes == FilterOutcome.Undefined)
                        lRes = FilterOutcome.Ok;
                }
                if (IsRejected(lRes))
                    continue;
                if (IsAccepted(lRes))
                {
                    MarkCurrentPoint(lCursor, IsSelecting());
                    continue;
                }

                // Origin range
                lRes = FilterOutcome.Undefined;
                if (GetPoints()[0].GetOrigin().HasValue())
                {
                    // Origin uses the same character ordering and the same lower-then-upper rule.
                    if ((char)lPnt.GetOrigin() < (char)GetPoints()[0].GetOrigin())
                        lRes = FilterOutcome.Fail;
                    else
                        lRes = FilterOutcome.Ok;
                }
                if (GetPoints()[1].GetOrigin().HasValue())
                {
                    if ((char)lPnt.GetOrigin() > (char)GetPoints()[1].GetOrigin())
                        lRes = FilterOutcome.Fail;
                    else if (lRes == FilterOutcome.Undefined)
                        lRes = FilterOutcome.Ok;
                }
                if (IsRejected(lRes))
                    continue;
                if (IsAccepted(lRes))
                {
                    MarkCurrentPoint(lCursor, IsSelecting());
                    continue;
                }

                // First coordinate range
                lRes = FilterOutcome.Undefined;
                // A record without this coordinate fails if either bound sets it, so under
                // MatchAll a range on this axis excludes records that lack it. When neither bound
                // sets the coordinate, the outcome stays Undefined.
                if (!lPnt.HasCoordinateA())
                {
                    if (GetPoints()[0].HasCoordinateA() || GetPoints()[1].HasCoordinateA())
                        lRes = FilterOutcome.Fail;
                }
                else
                {
                    if (GetPoints()[0].HasCoordinateA())
                    {
                        // For example, with bounds 100 and 200, a value of 250 passes the lower
                        // test and then fails the upper one, while 150 stays Ok.
                        if ((double)lPnt.GetCoordinateA() < (double)GetPoints()[0].GetCoordinateA())
                            lRes = FilterOutcome.Fail;
                        else
                            lRes = FilterOutcome.Ok;
                    }
                    if (GetPoints()[1].HasCoordinateA())
                    {
                        if ((double)lPnt.GetCoordinateA() > (double)GetPoints()[1].GetCoordinateA())
                            lRes = FilterOutcome.Fail;
                        else if (lRes == FilterOutcome.Undefined)
                            lRes = FilterOutcome.Ok;
                    }
                }
                if (IsRejected(lRes))
                    continue;
                if (IsAccepted(lRes))
                {
                    MarkCurrentPoint(lCursor, IsSelecting());
                    continue;
                }

                // Second coordinate range
                lRes = FilterOutcome.Undefined;
                if (!lPnt.HasCoordinateB())
                {
                    if (GetPoints()[0].HasCoordinateB() || GetPoints()[1].HasCoordinateB())
                        lRes = FilterOutcome.Fail;
                }
                else
                {
                    if (GetPoints()[0].HasCoordinateB())
                    {
                        if ((double)lPnt.GetCoordinateB() < (double)GetPoints()[0].GetCoordinateB())
                            lRes = FilterOutcome.Fail;
                        else
                            lRes = FilterOutcome.Ok;
                    }
                    if (GetPoints()[1].HasCoordinateB())
                    {
                        if ((double)lPnt.GetCoordinateB() > (double)GetPoints()[1].GetCoordinateB())
                            lRes = FilterOutcome.Fail;
                        else if (lRes == FilterOutcome.Undefined)
                            lRes = FilterOutcome.Ok;
                    }
                }
                if (IsRejected(lRes))
                    continue;
                if (IsAccepted(lRes))
                {
                    MarkCurrentPoint(lCursor, IsSelecting());
                    continue;
                }

                // Third coordinate range
                lRes = FilterOutcome.Undefined;
                if (!lPnt.HasCoordinateC())
                {
                    if (GetPoints()[0].HasCoordinateC() || GetPoints()[1].HasCoordinateC())
                        lRes = FilterOutcome.Fail;
                }
                else
                {
                    if (GetPoints()[0].HasCoordinateC())
                    {
                        if ((double)lPnt.GetCoordinateC() < (double)GetPoints()[0].GetCoordinateC())
                            lRes = FilterOutcome.Fail;
                        else
                            lRes = FilterOutcome.Ok;
                    }
                    if (GetPoints()[1].HasCoordinateC())
                    {
                        if ((double)lPnt.GetCoordinateC() > (double)GetPoints()[1].GetCoordinateC())
                            lRes = FilterOutcome.Fail;
                        else if (lRes == FilterOutcome.Undefined)
                            lRes = FilterOutcome.Ok;
                    }
                }
                if (IsRejected(lRes))
                    continue;
                if (IsAccepted(lRes))
                {
                    MarkCurrentPoint(lCursor, IsSelecting());
                    continue;
                }

                // Extended values
                bool lbFinished = false;
                // Extended values are checked slot by slot with the coordinate rules. lbFinished
                // stops the loop at the first slot that rejects or accepts the record, and tells
                // the code after the loop that the record is already settled.
                for (int t = 0; !lbFinished && t < GPoint.ExtendedInfoCount; t++)
                {
                    lRes = FilterOutcome.Undefined;
                    if (!lPnt.HasIndex(t))
                    {
                        if (GetPoints()[0].HasIndex(t) || GetPoints()[1].HasIndex(t))
                            lRes = FilterOutcome.Fail;
                    }
                    else
                    {
                        if (GetPoints()[0].HasIndex(t))
                        {
                            if (lPnt.GetExtendedInfo(t).GetValue() < GetPoints()[0].GetExtendedInfo(t).GetValue())
                                lRes = FilterOutcome.Fail;
                            else
                                lRes = FilterOutcome.Ok;
                        }
                        if (GetPoints()[1].HasIndex(t))
                        {
                            if (lPnt.GetExtendedInfo(t).GetValue() > GetPoints()[1].GetExtendedInfo(t).GetValue())
                                lRes = FilterOutcome.Fail;
                            else if (lRes == FilterOutcome.Undefined)
                                lRes = FilterOutcome.Ok;
                        }
                    }
                    if (IsRejected(lRes))
                    {
                        lbFinished = true;
                    }
                    else if (IsAccepted(lRes))
                    {
                        MarkCurrentPoint(lCursor, IsSelecting());
                        lbFinished = true;
                    }
                }

                // Reaching this point unsettled means no criterion rejected the record. Under
                // MatchAll, or with no match option, that counts as a match and the record is
                // marked; under MatchAny it means nothing matched, so the record is left as it is.
                if (!lbFinished && !IsOptionSet(SelectionOptions.MatchAny))
                    MarkCurrentPoint(lCursor, IsSelecting());
            }
            // Raised once after the whole pass, not once per record.
            EventBus.Raise(NotificationKind.DataSourceSelectionChanged, GetPrimarySource());
            return true;
        }
        finally
        {
            lProgress.Dispose();
        }
    }
}
