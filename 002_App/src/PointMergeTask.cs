/*
 * Finds groups of fixed points lying within a tolerance of each other in the primary source and
 * keeps one id per group. It records old-to-new id pairs in the candidates document, writes a
 * report through GetReference(), and deletes the other points unless KeepDuplicates is set.
 * ExecuteMerge prepares the report columns and resets the candidates, the temporary attributes and
 * the group count. It then walks every record and calls FindCoincidentPoints for each fixed point
 * not yet used or marked. The MarkForDeletion temporary attribute is the state shared between the
 * search, the outer walk (which skips marked points) and the final deletion loop.
 */
using System;
using System.Text;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Sloučení splývajících bodů v zadané toleranci.
/// </summary>
public sealed partial class PointMergeTask : SourceSearchBase
{
    /// <summary>
    /// Bit flags from MergeOptions, each tested with a bitwise AND.
    /// </summary>
    private MergeOptions options;
    /// <summary>
    /// ExecuteMerge sets this to zero when it is not ready, so only points whose per-axis
    /// differences are all zero then merge.
    /// </summary>
    private GDistance detectionDistanceValue;
    /// <summary>
    /// Counts only groups with two or more accepted neighbours.
    /// </summary>
    private int replace_num;
    /// <summary>
    /// Holds PointPair entries mapping each replaced id to the id that was kept.
    /// </summary>
    private PointSetDocument candidates = new PointSetDocument();

    public PointMergeTask()
    {
    }

    /// <summary>
    /// Seznam náhrad čísel bodů.
    /// </summary>
    public PointSetDocument GetCandidates()
    {
        return candidates;
    }

    public void SetCandidates(PointSetDocument value)
    {
        candidates = value;
    }

    /// <summary>
    /// Nastavení parametrů.
    /// </summary>
    public MergeOptions GetOptions()
    {
        return options;
    }

    public void SetOptions(MergeOptions value)
    {
        options = value;
    }

    /// <summary>
    /// Hodnota tolerance.
    /// </summary>
    public GDistance GetTolerance()
    {
        return detectionDistanceValue;
    }

    public void SetTolerance(GDistance value)
    {
        detectionDistanceValue = value;
    }

    /// <summary>
    /// Počet sloučených skupin bodů.
    /// </summary>
    public int GetPassCount()
    {
        return replace_num;
    }

    public void SetPassCount(int value)
    {
        replace_num = value;
    }

    /// <summary>
    /// Scans a distance range around point and accepts neighbours that pass the per-axis tolerance
    /// tests. The neighbour with the lowest id becomes the survivor: its id moves to keptPoint and
    /// all others are marked for deletion. With two or more neighbours, it also writes the
    /// candidates and the report. cur is the outer cursor of ExecuteMerge, so marking it marks the
    /// seed record.
    /// </summary>
    private bool FindCoincidentPoints(IFullPointRecord point, GDataSourceCursor cur)
    {
        GPoint nextElementPoint, replacePoint;
        GDataSourceCursor cursor;
        int push_elem_num;
        GPoint keptPoint;
        PointCollection removeunusedPoint;
        IFullPointRecord rp;
        GDataSourceCursor tempCur = null;
        push_elem_num = 0;
        int i, replace_identificators_num;
        StringBuilder identificatorsB = new StringBuilder();
        keptPoint = point.GetTypedItem();
        // Tracks the point that currently owns the winning id. It starts as the seed.
        replacePoint = keptPoint.GetTypedItem();
        removeunusedPoint = new PointCollection();//Seznam všech splývajících bodů
        PointPair pair;
        CursorRange range = CursorRange.CreateDistanceRange(GetPrimarySource(), point, GetTolerance(), CursorRange.RangeFlags.None);
        cursor = range.CloneStartAndMoveFirst();
        while (cursor.MoveNext())
        {
            if (!range.IsWithinRange(cursor))
                break;
            nextElementPoint = cursor.GetCurrentRecord().GetTypedItem();
            // The per-axis test is inclusive. With tolerance 0.05, a difference of exactly 0.05
            // passes and 0.051 is skipped. Points already used or marked by an earlier group are
            // never taken again.
            if (nextElementPoint.HasTemporaryAttribute(DataObjectTemporaryAttributes.Used) || nextElementPoint.HasTemporaryAttribute(DataObjectTemporaryAttributes.MarkForDeletion) || !nextElementPoint.IsFixed() || Math.Abs((double)nextElementPoint.GetCoordinateA() - (double)point.GetCoordinateA()) > (double)GetTolerance() || Math.Abs((double)nextElementPoint.GetCoordinateB() - (double)point.GetCoordinateB()) > (double)GetTolerance())
            {
                continue;
            }

            // Heights are compared only when IgnoreHeight is clear and both points have C. A
            // missing height on either side never excludes a neighbour.
            if ((GetOptions() & MergeOptions.IgnoreHeight) == 0 && point.HasCoordinateC() && nextElementPoint.HasCoordinateC() && Math.Abs((double)nextElementPoint.GetCoordinateC() - (double)point.GetCoordinateC()) > (double)GetTolerance())
            {
                continue;
            }
            // Each accepted neighbour is marked by default. The mark is lifted below only if this
            // neighbour takes over the id.
            cursor.SetTemporaryAttributes(DataObjectTemporaryAttributes.MarkForDeletion, true);
            // Ties go to the neighbour, because both tests use ≤. For example, with seed 10 and a
            // neighbour 7, the kept id becomes 7 and the seed is marked. CompareNumberOnly
            // compares just GetNumber(); otherwise CompareTo2 is used.
            if (((GetOptions() & MergeOptions.CompareNumberOnly) != 0 && nextElementPoint.PntId().GetNumber() <= keptPoint.PntId().GetNumber()) || ((GetOptions() & MergeOptions.CompareNumberOnly) == 0 && nextElementPoint.PntId().CompareTo2(keptPoint.PntId()) <= 0))
            {
                keptPoint.SetPntId(nextElementPoint.PntId().GetTypedItem());
                cur.SetTemporaryAttributes(DataObjectTemporaryAttributes.MarkForDeletion, true);
                // The previous winner is marked again, so at most one neighbour (the one held in
                // tempCur) stays unmarked.
                if (tempCur != null)
                    tempCur.SetTemporaryAttributes(DataObjectTemporaryAttributes.MarkForDeletion, true);
                tempCur = cursor.Clone();
                replacePoint = nextElementPoint;
                cursor.SetTemporaryAttributes(DataObjectTemporaryAttributes.MarkForDeletion, false);
            }
            // The survivor takes the first valid code seen among neighbours, but only when it has
            // none of its own.
            if (!keptPoint.IsPntCodeValid() && nextElementPoint.IsPntCodeValid())
            {
                keptPoint.SetPntCode(nextElementPoint.GetCode().GetTypedItem());
            }
            push_elem_num++;
            removeunusedPoint.AddPoint(nextElementPoint);
            // The seed row is appended to the report once, when the first neighbour is accepted.
            if (push_elem_num == 1)
            {
                GetReference().AddMeasurement(point, SurveyTable.UpdateMode.Append);
            }
            if (push_elem_num >= 1)
            {
                // A looked-up separator goes before every identifier after the first. The compact,
                // trimmed ids build the text column used in the non-difference report.
                if (push_elem_num > 1)
                    identificatorsB.Append(CacheDecoder.LookupString(1405709714));
                identificatorsB.Append(GetReference().GetTranslator().Format(nextElementPoint.PntId(), ValueFormatter.FormatOptions.Compact).Trim());
            }
        }
        if (push_elem_num >= 1)
        {
            // A single-neighbour merge adds nothing to the pass count or the candidates list, and
            // flushes no report row.
            if (push_elem_num == 1)
            {
                // With one neighbour that never won the comparison, the neighbour stays marked for
                // deletion and the seed is kept.
                if (tempCur == null)
                {
                    Logger.Log(CacheDecoder.LookupString(1405769137));
                    return true;
                }
                tempCur.SetTemporaryAttributes(DataObjectTemporaryAttributes.MarkForDeletion, false);

            }
            else
            {
                GPntId newId;
                SetPassCount(GetPassCount() + 1);
                newId = replacePoint.PntId();
                // Every collected neighbour whose id differs from the winner's gets an old-to-new
                // pair. The winner itself is skipped by GPntId.Same.
                for (i = 0; i < removeunusedPoint.GetCount(); i++)
                {
                    rp = removeunusedPoint[i];
                    if (!GPntId.Same(newId, rp.GetId()))
                    {
                        pair = new PointPair();
                        pair.SetOldId(rp.GetId().GetPointId());
                        pair.SetNewId(newId.GetTypedItem());
                        GetCandidates().AddItem(pair);
                    }
                }
                // Each neighbour row gets the winner's coordinates minus its own in columns 4–6,
                // with Z only when both points have heights. For example, winner X 100.02 and
                // neighbour X 100.00 give 0.02. A table trailer and the winner's row as the result
                // close the group.
                if ((GetOptions() & MergeOptions.ReportDifferences) != 0)
                {
                    for (replace_identificators_num = 0; replace_identificators_num < removeunusedPoint.GetCount(); replace_identificators_num++)
                    {
                        rp = removeunusedPoint[replace_identificators_num];
                        GetReference().AddMeasurement(rp, SurveyTable.UpdateMode.Append);
                        GetReference().SetValue(4, replacePoint.GetXValue() - (double)rp.GetCoordinateA());
                        GetReference().SetValue(5, replacePoint.GetYValue() - (double)rp.GetCoordinateB());
                        if (replacePoint.HasCoordinateC() && rp.HasCoordinateC())
                        {
                            GetReference().SetValue(6, replacePoint.GetZValue() - (double)rp.GetCoordinateC());
                        }
                        GetReference().FlushRecords(null);
                    }
                    GetReference().WriteTrailer(ActionMode.Table);
                    GetReference().AddMeasurement(replacePoint, SurveyTable.UpdateMode.Append);
                    GetReference().FlushRecords(null);
                    GetReference().WriteTrailer(ActionMode.Result);
                }
                else
                {
                    // Column 4 matches the Text column that ExecuteMerge sets up, with order 20,
                    // when differences are not reported.
                    GetReference().SetValue(4, identificatorsB.ToString());
                    GetReference().FlushRecords(null);
                }
            }
        }
        return true;
    }


    /// <summary>
    /// Spuštění funkcionality.
    /// </summary>
    public bool ExecuteMerge()
    {
        // Returns false when there is no source, when the source has fewer than two items, when
        // the user cancels, or when FindCoincidentPoints fails. In the code shown,
        // FindCoincidentPoints always returns true.
        GDataSource dataSource = GetPrimarySource();
        if (dataSource == null)
            return false;
        if (!GetTolerance().IsReady())
            SetTolerance((GDistance)0d);
        if (dataSource.CountItems(DataScope.All) < 2)//existuje málo bodů
            return false;
        if (GetReference() == null)
        {
            SetReference(new PointRecorder(this));
        }

        // The recorder is registered here and removed again if the user cancels.
        ItemRegistry.Upsert(GetReference());
        GetReference().BeginRecord(ResourceStrings8.GetMergeTitle());
        GetReference().WriteFormatted(ResourceStrings8.GetSourceCaption(), new string[] { GetReference().GetTranslator().Format(dataSource) });
        GetReference().WriteBlankLines(1);
        // The column layout must match the SetValue indexes used in FindCoincidentPoints: 4–6 are
        // the coordinate differences here, and 4 is the joined id text in the other layout.
        if ((GetOptions() & MergeOptions.ReportDifferences) != 0)
        {
            GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings8.GetDifferencesHeader(), null);
            GetReference().SetFieldKind(0, ColumnKind.PntId, null);
            GetReference().SetFieldKind(1, ColumnKind.Coord_X, null);
            GetReference().SetFieldKind(2, ColumnKind.Coord_Y, null);
            GetReference().SetFieldKind(3, ColumnKind.Coord_Z, null);
            GetReference().SetFieldKind(4, ColumnKind.CoordDiff_X, null);
            GetReference().SetFieldKind(5, ColumnKind.CoordDiff_Y, null);
            GetReference().SetFieldKind(6, ColumnKind.CoordDiff_Z, null);
            GetReference().SetFieldKind(7, ColumnKind.Code, null);
        }
        else
        {
            GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings8.GetCoincidentHeader(), null);
            GetReference().SetFieldKind(0, ColumnKind.Coord_X, null);
            GetReference().SetFieldKind(1, ColumnKind.Coord_Y, null);
            GetReference().SetFieldKind(2, ColumnKind.Coord_Z, null);
            GetReference().SetFieldKind(3, ColumnKind.Code, null);
            GetReference().SetFieldKind(4, ColumnKind.Text, null);
            GetReference().SetFieldOrder(4, 20, null);
        }
        GetReference().WriteRecords(ActionMode.Table);
        // These resets must come before the walk, so that counts, pairs and marks left by an
        // earlier run do not skip points or add to the new totals.
        GetCandidates().ResetItems();
        dataSource.ResetTemporaryAttributes();
        SetPassCount(0);
        using (ProgressDialog progress = new ProgressDialog(MessageResources2.GetMergeProgressTitle(), dataSource.GetPath()))
        {
            GDataSourceCursor m = new GDataSourceCursor(dataSource, GDataSourceCursor.eOptions.eOptions_none, null);
            progress.SetCursor(m);
            progress.SetStatusKind(StatusTypes.StatusKind.Generic);
            while (m.MoveNext())
            {
                progress.Step(m);
                if (progress.IsCancelled())
                {
                    ItemRegistry.RemoveByOwner(GetReference());
                    return false;
                }
                IFullPointRecord pnt = m.GetCurrentRecord();
                // Used or marked points are skipped. A seed is therefore never re-examined after
                // an earlier group has taken it as a neighbour.
                if (!pnt.HasTemporaryAttribute(DataObjectTemporaryAttributes.Used) && !pnt.HasTemporaryAttribute(DataObjectTemporaryAttributes.MarkForDeletion) && pnt.IsFixed() && !FindCoincidentPoints(pnt, m))
                    return false;
            }
        }
        GetReference().WriteTrailer(ActionMode.Table);
        GetReference().WriteFormatted(ResourceStrings8.GetReplacedPoints(), new string[] { GetPassCount().ToString() });
        StorageIndex dataSourceIndex;
        // With KeepDuplicates set, the marks are simply cleared and nothing is deleted.
        if ((GetOptions() & MergeOptions.KeepDuplicates) == 0)
        {
            dataSourceIndex = new StorageIndex(0);
            // The count is re-read on each pass because each deletion shifts the following items
            // down. That is why the index advances only when nothing was deleted, and a failed
            // deletion stops the loop.
            while (dataSourceIndex.IsBelow(dataSource.CountItems(DataScope.All)))
            {
                if (dataSource.HasTemporaryAttribute(dataSourceIndex, DataObjectTemporaryAttributes.MarkForDeletion))
                {
                    if (dataSource.DeleteAt(dataSourceIndex, null, NotifyMode.Immediate, DeleteOptions.None))
                        continue;
                    break;
                }
                dataSourceIndex = dataSourceIndex.Next();
            }
        }
        // Clears the Used and MarkForDeletion marks so that they do not carry over into later
        // operations on the source.
        dataSource.ResetTemporaryAttributes();
        return true;
    }

    /// <summary>
    /// Options of a merge of point lists.
    /// </summary>
    [System.Flags]
    public enum MergeOptions
    {
        None = 0,
        CompareNumberOnly = 1 << 0,
        IgnoreHeight = 1 << 1,
        KeepDuplicates = 1 << 2,
        ReportDifferences = 1 << 3,
        KeepLast = 1 << 4,
        Option1 = 1 << 5,
        Option2 = 1 << 6,
        Option3 = 1 << 7,
    }
}
