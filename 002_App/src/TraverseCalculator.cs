/*
 * Computes a traverse through an ordered list of points, plus optional offset polylines at a
 * forward and a backward distance. It then numbers the offset points, writes a report table and
 * draws the lines. ProcessCore drives this. It clears the cached offset points and runs
 * BearingDistanceCalculation once per side; that method places each offset point with
 * HelpPointFunction and line intersections, then cuts self-intersecting loops. ProcessCore next
 * assigns ids from settings according to PointFlags, then calls BuildReport and DrawResult. Offset
 * points live on each TraversePoint as startPoint and endPoint and are created on demand by
 * GetPoint. The id counters in settings are advanced in place, so numbering carries over between
 * runs.
 */
using System;
using Zalsatra.Core.BaseTypes;

internal sealed partial class TraverseCalculator : DrawingElement
{
    /// <summary>
    /// Holds the two offset distances, the id counters and the flags. ProcessCore both reads and
    /// rewrites these values.
    /// </summary>
    public TraverseSettings settings = new TraverseSettings();
    /// <summary>
    /// ProcessCore sets it to false at its start, and BearingDistanceCalculation sets it to true
    /// for every offset point it computes.
    /// </summary>
    public DirtyFlag dirtyFlag = new DirtyFlag();
    /// <summary>
    /// The code casts each entry to TraversePoint and uses the result without a null check, so
    /// every entry is expected to be one.
    /// </summary>
    public PointList points = new PointList();

    public TraverseCalculator()
    {
    }

    /// <summary>
    /// An index outside the list returns null. The two bearing slots create their offset point on
    /// first request from the base point's GetTypedItem and cache it on the entry, so later calls
    /// return the same object and edits to it persist. The PntAndVector slot returns the base point
    /// itself.
    /// </summary>
    public GPoint GetPoint(int iIndex, PointSlot o)
    {
        if ((iIndex < 0) || (iIndex >= points.GetCount()))
        {
            return null;
        }

        switch (o)
        {
            case PointSlot.BIO_FirstBearing:
                if (points.GetEntry(iIndex).startPoint == null)
                {
                    points.GetEntry(iIndex).startPoint = points.GetEntry(iIndex).Point().GetTypedItem();
                }
                return (points.GetEntry(iIndex).startPoint);

            case PointSlot.BIO_SecondBearing:
                if (points.GetEntry(iIndex).endPoint == null)
                {
                    points.GetEntry(iIndex).endPoint = points.GetEntry(iIndex).Point().GetTypedItem();
                }
                return (points.GetEntry(iIndex).endPoint);

            case (PointSlot.BIO_PntAndVector):
                return (points.GetEntry(iIndex).Point());

            default:
                // Forward, Backward and any other slot are logged and yield null.
                Logger.Log("Intersect::Item - Unexpected intersect BadgeIntersectObject type ");
                break;
        }

        return null;
    }

    public override void ClearInput()
    {
        points.ClearEntries();
        // A new flag object replaces the old one, so the dirty state is reset along with the
        // points.
        dirtyFlag = new DirtyFlag();
    }

    /// <summary>
    /// Base points get Left/Above labels, while offset points get Right/Below labels. Points that
    /// are not enabled are skipped, and lines join the nearest enabled neighbours: if point 2 of
    /// points 0..3 is disabled, lines are drawn 0-1 and 1-3.
    /// </summary>
    private void ProcessVectorGraphicsDot(PointSlot eObjectType)
    {
        int iLine;
        GPoint pnt;
        GPoint pntLast = null;

        ViewerCommands.LabelAlignment eAlignment = ViewerCommands.LabelAlignment.Right;
        if (eObjectType == PointSlot.BIO_PntAndVector)
        {
            eAlignment = ViewerCommands.LabelAlignment.Left;
        }

        ViewerCommands.LabelPlacement ePlacement = ViewerCommands.LabelPlacement.Below;
        if (eObjectType == PointSlot.BIO_PntAndVector)
        {
            ePlacement = ViewerCommands.LabelPlacement.Above;
        }

        for (iLine = 0; iLine < points.GetCount(); iLine++)
        {
            pnt = GetPoint(iLine, eObjectType);
            if (pnt.IsEnabled())
            {
                ViewerCommands.AddPoint(pnt, eAlignment, ePlacement);
                if (pnt != null && pntLast != null)
                {
                    ViewerCommands.AddLine(pntLast, pnt, eAlignment, ePlacement);
                }
                pntLast = pnt;
            }
        }
    }

    /// <summary>
    /// Moves pntOut to pntFrom shifted sideways by the distance, at right angles to the line from
    /// pntFrom to pntTo. It fails on null input or on a segment shorter than 1e-8. Example: from
    /// (0,0) to (10,0) with distance 2 gives dX=10, dY=0, L=10, sinA=0, cosA=1, so pntOut becomes
    /// (0,2). A negative distance shifts to the other side.
    /// </summary>
    private static bool HelpPointFunction(GPoint pntFrom, GPoint pntTo, ref GPoint pntOut, GDistance o_distIN)
    {
        if (pntFrom == null || pntTo == null || pntOut == null)
        {
            return false;
        }

        GPoint pntBase = pntFrom.GetTypedItem();
        double dX = pntTo.GetXValue() - pntFrom.GetXValue();
        double dY = pntTo.GetYValue() - pntFrom.GetYValue();
        double dLineLength = Math.Sqrt(MathUtil.Square(dX) + MathUtil.Square(dY));
        if (MathUtil.IsWithinTolerance(dLineLength, 0d, 1e-08))
        {
            return false;
        }

        // (sinA, cosA) is the unit normal (-dY, dX)/L, which is the segment direction turned a
        // quarter turn from X toward Y.
        double sinA = -dY / dLineLength;
        double cosA = dX / dLineLength;
        pntOut.SetXValue(pntBase.GetXValue() + sinA * (double)o_distIN);
        pntOut.SetYValue(pntBase.GetYValue() + cosA * (double)o_distIN);
        return true;
    }

    /// <summary>
    /// Computes the offset point for every vertex on one side, then removes loops where the offset
    /// line crosses itself. Any failing step returns false at once, leaving earlier points already
    /// changed. The method needs at least two points, because the first vertex reads its successor;
    /// ProcessCore guarantees this.
    /// </summary>
    private bool BearingDistanceCalculation(KeyBinding2 o_grammLogic, PointSlot eObjectType, GDistance o_distIN)
    {
        // Some distances must be given.
        if (o_distIN.IsSignificant() == false)
        {
            return (false);
        }

        TraversePoint o_currObj;
        TraversePoint pntLast;
        TraversePoint pntK;
        GPoint pntCur;
        GPoint pntOut;
        GeometryOps.PointCoincidence eCoincidence;
        int c;

        for (c = 0; (c < points.GetCount()); c++)
        {
            o_currObj = points.GetEntry(c);

            pntCur = GetPoint(c, eObjectType);

            pntLast = null;
            if (c > 0)
            {
                pntLast = points.GetEntry(c - 1);
            }

            pntK = null;
            if (c < (points.GetCount() - 1))
            {
                pntK = points.GetEntry(c + 1);
            }

            // Clears marks left by an earlier run's loop removal, so every point is reconsidered.
            pntCur.RemoveTemporaryAttribute(DataObjectTemporaryAttributes.Disabled);

            // Alg. first point
            if (c < 1)
            {
                // The first vertex is shifted square to its first leg.
                if (HelpPointFunction(o_currObj.Point(), pntK.Point(), ref pntCur, o_distIN) == false)
                {
                    return false;
                }
            }
            // Alg. last point
            else if (c >= (points.GetCount() - 1))
            {
                // Reversing the direction and negating the distance cancel out, so the last vertex
                // lands on the same side as the rest. Example: current (10,0), previous (0,0),
                // distance 2 gives cosA=-1, so Y = 0 + (-1)(-2) = 2 and the point is (10,2).
                if (HelpPointFunction(o_currObj.Point(), pntLast.Point(), ref pntCur, (GDistance)(-(double)o_distIN)) == false)
                {
                    return false;
                }
            }
            else
            {
                // b1-b3 is the previous leg shifted sideways and a1-a3 is the next leg shifted
                // sideways. The two shifted lines, extended if needed, meet at the offset vertex,
                // which is written into pntCur. These four points are scratch outputs only.
                GPoint b1 = new GPoint(GDataObject.CreationOptions.NullObject);
                GPoint b3 = new GPoint(GDataObject.CreationOptions.NullObject);
                GPoint a1 = new GPoint(GDataObject.CreationOptions.NullObject);
                GPoint a3 = new GPoint(GDataObject.CreationOptions.NullObject);

                if (HelpPointFunction(pntLast.Point(), o_currObj.Point(), ref b1, o_distIN) == false)
                {
                    return false;
                }

                if (HelpPointFunction(o_currObj.Point(), pntLast.Point(), ref b3, (GDistance)(-(double)o_distIN)) == false)
                {
                    return false;
                }

                if (HelpPointFunction(o_currObj.Point(), pntK.Point(), ref a1, o_distIN) == false)
                {
                    return false;
                }

                if (HelpPointFunction(pntK.Point(), o_currObj.Point(), ref a3, (GDistance)(-(double)o_distIN)) == false)
                {
                    return false;
                }

                if (GeometryOps.TryIntersectLines(this, o_grammLogic, b1, b3, a1, a3, ref pntCur, CalcOptions.AllowExtension) == false)
                {
                    return false;
                }
            }

            dirtyFlag.SetDirty(true);
        }

        // Second pass: for each leg ending at iFrom, the legs after it are tested, farthest first
        // (iTo counts down). The first reported intersection moves vertex iFrom onto the crossing
        // and disables iFrom+1..iTo, so the longest loop is cut. A classification error aborts the
        // side.
        for (int iFrom = 1; iFrom < points.GetCount(); iFrom++)
        {
            for (int iTo = points.GetCount() - 2; (iTo > iFrom); iTo--)
            {
                pntCur = GetPoint(iFrom, eObjectType);
                pntOut = pntCur.GetTypedItem();

                eCoincidence = GeometryOps.ClassifyCoincidence(this,
                    GetPoint(iFrom - 1, eObjectType),
                    GetPoint(iFrom, eObjectType),
                    GetPoint(iTo, eObjectType),
                    GetPoint(iTo + 1, eObjectType),
                    pntOut);

                if (eCoincidence == GeometryOps.PointCoincidence.Error)
                {
                    return false;
                }

                if (eCoincidence == GeometryOps.PointCoincidence.Intersection)
                {
                    pntCur.SetXValue(pntOut.GetXValue());
                    pntCur.SetYValue(pntOut.GetYValue());
                    for (int iTmp = iFrom + 1; iTmp <= iTo; iTmp++)
                    {
                        GetPoint(iTmp, eObjectType).AddTemporaryAttribute(DataObjectTemporaryAttributes.Disabled);
                        // Each cut point keeps a disabled mark and gets an id rebuilt with
                        // GNum(0).
                        GetPoint(iTmp, eObjectType).SetPntId(new GPntId(GetPoint(iTmp, eObjectType).PntId(), new GNum(0)));
                    }
                    // After this jump the inner loop's test fails, and the outer increment resumes
                    // the scan at old iTo+2.
                    iFrom = iTo + 1;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Runs the whole calculation: reset, prefix defaults, the two offset sides, id assignment,
    /// then report and drawing. The report and drawing come last because they read the ids assigned
    /// here.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 o_grammLogic)
    {
        dirtyFlag.SetDirty(false);
        // Return if no objects in badge.
        if (points.GetSize() <= 1)
        {
            SetPhase(DrawingElement.CalcResult.NoObjects);
            return true;
        }

        // We need to resset the points temporary data.
        foreach (PointRecord5 oEntry in points.GetEntries())
        {
            TraversePoint o = oEntry as TraversePoint;
            o.startPoint = null;
            o.endPoint = null;
        }

        // With KeepIds, missing prefixes are filled in. If the primary prefix is invalid it
        // becomes 1, and an invalid secondary prefix then becomes the primary prefix plus 1, which
        // is 2 in that case.
        if ((settings.GetFlags() & PointFlags.KeepIds) != 0)
        {
            if (!settings.primaryId.GetPrefix().IsValid())
            {
                settings.primaryId = new GPntId(settings.primaryId, new GNumPrefix(1L));
            }

            if (!settings.secondaryId.GetPrefix().IsValid())
            {
                settings.secondaryId = new GPntId(settings.secondaryId, new GNumPrefix(settings.primaryId.GetPrefix().GetValue() + 1ul));
            }
        }

        // A failed side gets its distance replaced with new GDistance() and its cached offset
        // points dropped. The other side is still attempted.
        if (BearingDistanceCalculation(o_grammLogic, PointSlot.BIO_FirstBearing, settings.forwardDistance) == false)
        {
            settings.forwardDistance = new GDistance();
            foreach (PointRecord5 oEntry in points.GetEntries())
            {
                (oEntry as TraversePoint).startPoint = null;
            }
        }
        if (BearingDistanceCalculation(o_grammLogic, PointSlot.BIO_SecondBearing, settings.backwardDistance) == false)
        {
            settings.backwardDistance = new GDistance();
            foreach (PointRecord5 oEntry in points.GetEntries())
            {
                (oEntry as TraversePoint).endPoint = null;
            }
        }

        // Continue takes precedence over Fill. It uses one sequence from primaryId: all enabled
        // start points first, then the enabled end points continue it. With three entries starting
        // at id p, the start points get p, p+1, p+2 and the end points get p+3, p+4, p+5, each
        // step being one NumIncrement advance.
        if ((settings.GetFlags() & PointFlags.Continue) != 0)
        {
            foreach (PointRecord5 o_DataObj in points.GetEntries())
            {
                TraversePoint o_currData = o_DataObj as TraversePoint;
                if (o_currData.startPoint != null && o_currData.startPoint.IsEnabled())
                {
                    o_currData.startPoint.SetPntId(settings.primaryId.GetTypedItem());
                    settings.primaryId = settings.primaryId.Advance(1L, GPntId.IncrementMode.NumIncrement);
                }
            }

            foreach (PointRecord5 o_DataObj in points.GetEntries())
            {
                TraversePoint o_currData = o_DataObj as TraversePoint;
                if (o_currData.endPoint != null && o_currData.endPoint.IsEnabled())
                {
                    o_currData.endPoint.SetPntId(settings.primaryId.GetTypedItem());
                    settings.primaryId = settings.primaryId.Advance(1L, GPntId.IncrementMode.NumIncrement);
                }
            }
        }
        else if ((settings.GetFlags() & PointFlags.Fill) != 0)
        {
            // Fill also uses only primaryId but alternates per entry: the start point, then the
            // end point, then the next entry's start point.
            foreach (PointRecord5 o_DataObj in points.GetEntries())
            {
                TraversePoint o_currData = o_DataObj as TraversePoint;
                if (o_currData.startPoint != null && o_currData.startPoint.IsEnabled())
                {
                    o_currData.startPoint.SetPntId(settings.primaryId.GetTypedItem());
                    settings.primaryId = settings.primaryId.Advance(1L, GPntId.IncrementMode.NumIncrement);
                }

                if (o_currData.endPoint != null && o_currData.endPoint.IsEnabled())
                {
                    o_currData.endPoint.SetPntId(settings.primaryId.GetTypedItem());
                    settings.primaryId = settings.primaryId.Advance(1L, GPntId.IncrementMode.NumIncrement);
                }
            }
        }
        else
        {
            foreach (PointRecord5 o_DataObj in points.GetEntries())
            {
                TraversePoint o_currData = o_DataObj as TraversePoint;

                // KeepIds keeps each offset point's id and only swaps its prefix: the primary
                // prefix for start points, the secondary prefix for end points. There is no
                // IsEnabled check here, so cut points are included too.
                if ((settings.GetFlags() & PointFlags.KeepIds) != 0)
                {
                    if (o_currData.startPoint != null)
                    {
                        o_currData.startPoint.SetPntId(new GPntId(o_currData.startPoint.PntId(), settings.primaryId.GetPrefix()));
                    }

                    if (o_currData.endPoint != null)
                    {
                        o_currData.endPoint.SetPntId(new GPntId(o_currData.endPoint.PntId(), settings.secondaryId.GetPrefix()));
                    }
                }
                else
                {
                    // Without any flag, start and end points are numbered from primaryId and
                    // secondaryId as two separate sequences. Disabled points are skipped, so loops
                    // cut away leave no gaps in the numbering.
                    if (o_currData.startPoint != null && o_currData.startPoint.IsEnabled())
                    {
                        o_currData.startPoint.SetPntId(settings.primaryId.GetTypedItem());
                        settings.primaryId = settings.primaryId.Advance(1L, GPntId.IncrementMode.NumIncrement);
                    }

                    if (o_currData.endPoint != null && o_currData.endPoint.IsEnabled())
                    {
                        o_currData.endPoint.SetPntId(settings.secondaryId.GetTypedItem());
                        settings.secondaryId = settings.secondaryId.Advance(1L, GPntId.IncrementMode.NumIncrement);
                    }
                }
            }
        }

        SetPhase(DrawingElement.CalcResult.Calculated);
        BuildReport();
        DrawResult();

        return true;
    }

    /// <summary>
    /// Writes one table for the chosen slot. Each row holds a point that is not disabled. When a
    /// following point that is not disabled exists, the row also gets the leg's bearing, distance,
    /// optional height difference and, from the second row on, the horizontal angle. The method
    /// returns false as soon as a bearing cannot be computed, before the trailer is written.
    /// </summary>
    public bool FillReport(PointSlot eObjectType)
    {
        int iLine;
        GPoint pntLast;
        int q;
        GPoint pntK;
        GAngle gaOut;
        GAngle oldgaOut;

        oldgaOut = new GAngle();

        // The title row and the field kinds must be set before WriteRecords opens the table,
        // because the TraverseColumn positions map to these kinds.
        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message179(), null);
        GetReference().SetFieldKind(TraverseColumn.PntId, ColumnKind.PntId, null);
        GetReference().SetFieldKind(TraverseColumn.X, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(TraverseColumn.Y, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(TraverseColumn.Z, ColumnKind.Coord_Z, null);
        GetReference().SetFieldKind(TraverseColumn.HzAngle, ColumnKind.HzAngle, null);
        GetReference().SetFieldKind(TraverseColumn.Bearing, ColumnKind.HzAngle, null);
        GetReference().SetFieldKind(TraverseColumn.Distance, ColumnKind.Distance, null);
        GetReference().SetFieldKind(TraverseColumn.HeightDifference, ColumnKind.HeightDifference, null);

        GetReference().WriteRecords(ActionMode.Table);

        for (iLine = 0; (iLine < points.GetCount()); iLine++)
        {
            pntLast = GetPoint(iLine, eObjectType);

            if (pntLast.HasTemporaryAttribute(DataObjectTemporaryAttributes.Disabled))
            {
                continue;
            }
            // Looks ahead past disabled points, so a leg spans any stretch cut away by loop
            // removal.
            for (q = iLine + 1, pntK = null; (q < points.GetCount()); q++)
            {
                if (GetPoint(q, eObjectType).HasTemporaryAttribute(DataObjectTemporaryAttributes.Disabled))
                {
                    continue;
                }

                pntK = GetPoint(q, eObjectType);
                break;
            }

            GetReference().AddMeasurement(pntLast, SurveyTable.UpdateMode.None);
            if (pntK != null)
            {
                GDistance gdOut;
                if (GeometryOps.TryBearingAndDistance(pntLast, pntK, out gaOut, out gdOut, CalcOptions.RoundValue | CalcOptions.KeepSysOrient) == false)
                {
                    return false;
                }

                if (iLine > 0)
                {
                    // The angle at the station is the forward bearing minus the previous bearing
                    // plus π, normalized. Example: previous bearing 0 and current bearing π/2 give
                    // π/2 - 0 + π = 3π/2.
                    GAngle hzAngle = (gaOut - oldgaOut + (GAngle)Math.PI).Normalize();

                    GetReference().SetValue(TraverseColumn.HzAngle, hzAngle);
                }

                // The angle is written before this flush, and the bearing, distance and height
                // difference after it, so they go out in separate flushes.
                GetReference().FlushRecords(null);
                GetReference().SetValue(TraverseColumn.Bearing, gaOut);
                GetReference().SetValue(TraverseColumn.Distance, gdOut);
                oldgaOut = gaOut;

                // A height difference is written only when both points pass HasCoordinateC.
                if (pntLast.HasCoordinateC() && pntK.HasCoordinateC())
                {
                    GetReference().SetValue(TraverseColumn.HeightDifference, (double)pntK.GetCoordinateC() - (double)pntLast.GetCoordinateC());
                }
            }
            // The last point has no following point, so only its measurement is written.
            GetReference().FlushRecords(null);
        }

        GetReference().WriteTrailer(ActionMode.Table);

        return true;
    }

    /// <summary>
    /// Starts a new PointRecorder on every call, so each run's report replaces the previous one.
    /// The base table is always written. Each offset table comes after a blank line and a caption
    /// showing its distance, and only when that distance is ready.
    /// </summary>
    public bool BuildReport()
    {
        SetReference(new PointRecorder(this));
        GetReference().BeginRecord(Messages.Message178());
        FillReport(PointSlot.BIO_PntAndVector);

        if (settings.forwardDistance.IsReady())
        {
            GetReference().WriteBlankLines(1);
            GetReference().WriteFormatted(Messages.Message180(), new string[] { GetReference().GetTranslator().Format(settings.forwardDistance).Trim() });
            FillReport(PointSlot.BIO_FirstBearing);
        }

        if (settings.backwardDistance.IsReady())
        {
            GetReference().WriteBlankLines(1);
            GetReference().WriteFormatted(Messages.Message181(), new string[] { GetReference().GetTranslator().Format(settings.backwardDistance).Trim() });
            FillReport(PointSlot.BIO_SecondBearing);
        }

        return true;
    }

    public void DrawResult()
    {
        // All point and line commands for the base and offset polylines are issued between
        // BeginSelection and EndSelection.
        ViewerCommands.BeginSelection();

        ProcessVectorGraphicsDot(PointSlot.BIO_PntAndVector);

        if (settings.forwardDistance.IsSignificant() == true)
        {
            ProcessVectorGraphicsDot(PointSlot.BIO_FirstBearing);
        }
        if (settings.backwardDistance.IsSignificant() == true)
        {
            ProcessVectorGraphicsDot(PointSlot.BIO_SecondBearing);
        }

        ViewerCommands.EndSelection();
    }

    public void TransformPoints(PointRecorder2 recorder)
    {
        // Each base point is passed to the recorder by reference and the result is stored back on
        // its entry. Cancel stops the loop at once: entries already handled keep their new points
        // and the rest keep their old ones.
        foreach (PointRecord5 entry in points.GetEntries())
        {
            GPoint pnt = entry.Point();
            if (recorder.MatchPoint(ref pnt, null) == PointRecorder2.MatchResult.Cancel)
            {
                return;
            }
            entry.SetPoint(pnt);
        }
    }

    public sealed class PointList : EntryCollection
    {
        public PointList()
        {
        }

        /// <summary>
        /// The List indexer throws on an index out of range. An entry that is not a TraversePoint
        /// yields null.
        /// </summary>
        public TraversePoint GetEntry(int index)
        {
            return GetEntries()[index] as TraversePoint;
        }
    }

    public sealed class DirtyFlag
    {
        private bool m_bDirty;

        public DirtyFlag()
        {
        }

        public bool IsDirty()
        {
            return m_bDirty;
        }

        public void SetDirty(bool bDirty)
        {
            m_bDirty = bDirty;
        }
    }

    /// <summary>
    /// primaryId and secondaryId act as running counters: ProcessCore writes the advanced ids back
    /// here, so a later run continues from where the last one stopped.
    /// </summary>
    public sealed class TraverseSettings
    {
        private PointFlags m_flags;
        public GDistance backwardDistance;
        public GDistance forwardDistance;
        public GPntId secondaryId = new GPntId();
        public GPntId primaryId = new GPntId();

        public TraverseSettings()
        {
        }

        public PointFlags GetFlags()
        {
            return m_flags;
        }

        public void SetFlags(PointFlags flags)
        {
            m_flags = flags;
        }
    }

    /// <summary>
    /// A traverse vertex that also caches its two offset points. Both are null until GetPoint
    /// creates them, and ProcessCore clears them again at the start of each run.
    /// </summary>
    public sealed class TraversePoint : PointRecord5
    {
        public GPoint endPoint;
        public GPoint startPoint;

        public TraversePoint()
        {
        }

        public override object ReadValue(ColumnKind kind)
        {
            // Only the three id kinds are served: the base point's id, and the start and end
            // offset ids, which are null while those points are not computed. Every other kind
            // returns one fixed looked-up string.
            switch (kind)
            {
                case ColumnKind.PntId:
                    return Point().PntId();
                case ColumnKind.PntId2:
                    if (startPoint == null)
                    {
                        return null;
                    }
                    return startPoint.PntId();
                case ColumnKind.PntId3:
                    if (endPoint == null)
                    {
                        return null;
                    }
                    return endPoint.PntId();
                default:
                    return CacheDecoder.LookupString(1405707029);
            }
        }
    }

    /// <summary>
    /// Column positions of the report table, used by both SetFieldKind and SetValue in FillReport.
    /// </summary>
    private enum TraverseColumn
    {
        PntId = 0,
        X,
        Y,
        Z,
        HzAngle,
        Bearing,
        Distance,
        HeightDifference,
    }

    /// <summary>
    /// Options of the points a traverse computes.
    /// </summary>
    [System.Flags]
    public enum PointFlags
    {
        None = 0,
        Continue = 1 << 0,
        Fill = 1 << 1,
        KeepIds = 1 << 2,
        AutoNumber = 1 << 3,
        Option4 = 1 << 4,
        Option5 = 1 << 5,
    }

    /// <summary>
    /// How a traverse end is tied: by a point and a vector, by a bearing at either end, forward or backward.
    /// </summary>
    public enum PointSlot
    {
        BIO_PntAndVector,
        BIO_FirstBearing,
        BIO_SecondBearing,
        Forward,
        Backward,
    }
}
