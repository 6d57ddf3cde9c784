/*
 * Adjusts a traverse that is given as a chain of points, where each point carries the signed
 * length of the leg from its predecessor. BuildLocalCoordinates lays the legs out on a
 * right-angled local grid, turning a quarter at every point according to the distance's sign. When
 * the first and last ids match, DistributeMisclosure spreads the closing error over the legs. The
 * fixed points then become control pairs for Calibration, whose transformation maps every local
 * point into the target system. ProcessCore drives these steps, writes the point table, checks leg
 * lengths and sends points and lines to the viewer. LoadFile and SaveFile read and write the point
 * list as an ini file with a header, a transform kind and one row per point.
 */
using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

internal sealed class TraverseAdjustment : ProjectionTaskBase
{
    /// <summary>
    /// Column positions for the result table written by ProcessCore.
    /// </summary>
    private enum PointColumn : int
    {
        PntId = 0,
        X = 1,
        Y = 2,
        Distance = 3
    }
    /// <summary>
    /// Closure figures filled by DistributeMisclosure for a closed traverse and cleared by OnReset.
    /// </summary>
    public sealed class AdjustmentResult
    {
        public bool IsClosed = false;
        public Zalsatra.Core.BaseTypes.GDistance ErrorX;
        public Zalsatra.Core.BaseTypes.GDistance ErrorY;
        public Zalsatra.Core.BaseTypes.GDistance ErrorTotal;
    }
    [System.Reflection.DefaultMember("Item")]
    public sealed class PointList : EntryCollection
    {
        /// <summary>
        /// Casts the stored entry, so an entry of any other type throws InvalidCastException.
        /// </summary>
        public TraverseAdjustment.TraversePoint GetPoint(int index)
        {
            return (TraverseAdjustment.TraversePoint)GetEntries()[index];
        }
    }
    /// <summary>
    /// Point() from the base holds the input point, with its id, fixed coordinates and precision,
    /// while GetPoint and SetPoint3 hold the transformed result that ProcessCore computes; the
    /// distance is the signed leg from the previous point.
    /// </summary>
    public sealed class TraversePoint : PositionErrorInfo
    {
        private bool isFlagged = false;
        private Zalsatra.Core.BaseTypes.GPoint point = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
        private Zalsatra.Core.BaseTypes.GDistance distance;

        public bool IsFlagged
        {
            get { return isFlagged; }
            set { isFlagged = value; }
        }
        public Zalsatra.Core.BaseTypes.GPoint GetPoint()
        {
            return point;
        }
        public void SetPoint3(Zalsatra.Core.BaseTypes.GPoint value)
        {
            point = value;
        }
        public Zalsatra.Core.BaseTypes.GDistance GetDistance()
        {
            return distance;
        }
        public void SetDistance(Zalsatra.Core.BaseTypes.GDistance value)
        {
            distance = value;
        }
        /// <summary>
        /// The coordinate-difference columns read the residuals in DifferencePoint, and Coord_X2
        /// and Coord_Y2 read the computed point rather than the input; every other column falls
        /// back to the base.
        /// </summary>
        public override object ReadValue(ColumnKind column)
        {
            switch (column)
            {
                case ColumnKind.CoordDiff_X:
                    {
                        return DifferencePoint.GetCoordinateA();
                    }
                case ColumnKind.CoordDiff_Y:
                    {
                        return DifferencePoint.GetCoordinateB();
                    }
                case ColumnKind.Coord_X2:
                    {
                        return GetPoint().GetCoordinateA();
                    }
                case ColumnKind.Coord_Y2:
                    {
                        return GetPoint().GetCoordinateB();
                    }
                default:
                    {
                        return base.ReadValue(column);
                    }
            }
        }
    }
    public sealed class StartPointHolder
    {
        public Zalsatra.Core.BaseTypes.GPoint Point = new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None);
    }

    /// <summary>
    /// Returned by GetIndex.
    /// </summary>
    private readonly int formatVersion = 4;
    private readonly string displayName = Messages.Message069();
    public StartPointHolder StartPoint = new StartPointHolder();
    public AdjustmentResult Result = new AdjustmentResult();
    public static System.Collections.Generic.List<FieldDescriptor> CachedCommands;
    public PointList Points = new PointList();

    public TraverseAdjustment() : base()
    {
    }


    [System.Runtime.CompilerServices.SpecialName]
    public override int GetIndex()
    {
        return formatVersion;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetText()
    {
        return displayName;
    }

    /// <summary>
    /// Built on the first call and then shared by all instances through the static field; it
    /// supplies the single file-type entry that the open and save dialogs use.
    /// </summary>
    public System.Collections.Generic.List<FieldDescriptor> GetCommands()
    {
        if (CachedCommands == null)
        {
            CachedCommands = new System.Collections.Generic.List<FieldDescriptor>();
            FieldDescriptor descriptor = new FieldDescriptor();
            descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405700666) });
            descriptor.SetPrefix(ResourceStrings.ResourceText003());
            CachedCommands.Add(descriptor);
        }
        return CachedCommands;
    }

    /// <summary>
    /// Despite the name, this counts the points whose input point is fixed, not those whose
    /// IsFlagged property is set.
    /// </summary>
    public int CountFlagged()
    {
        int count;
        int index;
        for (count = 0, index = 0; (index < Points.GetCount()); index++)
        {
            if ((Points.GetPoint(index).Point().IsFixed()))
            {
                count++;
            }
        }
        return count;
    }

    public override void ClearInput()
    {
        Points.ClearEntries();
    }

    /// <summary>
    /// A traverse counts as closed when its last point repeats the id of its first; callers reach
    /// this only after at least two fixed points were counted, so the list is never empty here.
    /// </summary>
    private bool IsClosedTraverse()
    {
        if (Zalsatra.Core.BaseTypes.GPntId.AreEqual(Points.GetPoint(0).Point().PntId(), Points.GetPoint(Points.GetCount() - 1).Point().PntId()))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Applies a per-axis proportional correction: each leg's X and Y components absorb a share of
    /// the misclosure in proportion to their absolute size. Afterwards the last point lands back on
    /// the origin where the first point was placed. It returns false and changes nothing for an
    /// open traverse.
    /// </summary>
    private bool DistributeMisclosure()
    {
        int index;
        double errorX;
        double errorY;
        double sumX;
        double sumY;
        double ratioX;
        double ratioY;
        double nextX;
        double nextY;
        if (!IsClosedTraverse())
        {
            return false;
        }
        // The first point sits at (0,0), so the closing point's local coordinates are the whole
        // misclosure, and their negation is the correction still needed.
        errorX = -Points.GetPoint(Points.GetCount() - 1).ReferencePoint.GetXValue();
        errorY = -Points.GetPoint(Points.GetCount() - 1).ReferencePoint.GetYValue();
        sumX = sumY = 0;
        // The sums of the absolute X and Y leg components are the weights the correction is shared
        // by.
        for (index = 1; index < Points.GetCount(); index++)
        {
            sumX += Math.Abs(Points.GetPoint(index).ReferencePoint.GetXValue() - Points.GetPoint(index - 1).ReferencePoint.GetXValue());
            sumY += Math.Abs(Points.GetPoint(index).ReferencePoint.GetYValue() - Points.GetPoint(index - 1).ReferencePoint.GetYValue());
        }
        // Example: legs with dX of +10.1 and -9.9 end at X 0.2, so errorX is -0.2, sumX is 20 and
        // ratioX is -0.01; the legs become 10.1-0.101=9.999 and -9.9-0.099=-9.999, which close to
        // 0.
        ratioX = errorX / sumX;
        ratioY = errorY / sumY;
        Result.IsClosed = true;
        Result.ErrorX = (Zalsatra.Core.BaseTypes.GDistance)errorX;
        Result.ErrorY = (Zalsatra.Core.BaseTypes.GDistance)errorY;
        // Example: an errorX of 0.3 and an errorY of 0.4 give an ErrorTotal of 0.5.
        Result.ErrorTotal = (Zalsatra.Core.BaseTypes.GDistance)Math.Sqrt(errorX * errorX + errorY * errorY);
        nextX = nextY = 0;
        for (index = 1; index < Points.GetCount(); index++)
        {
            double deltaX;
            double deltaY;
            // A leg's delta must come from the unadjusted coordinates. Each point is overwritten
            // below before the next iteration runs, so the following leg is measured here ahead of
            // time and carried forward in nextX and nextY. Only the first leg is read directly.
            if (index == 1)
            {
                deltaX = Points.GetPoint(index).ReferencePoint.GetXValue() - Points.GetPoint(index - 1).ReferencePoint.GetXValue();
                deltaY = Points.GetPoint(index).ReferencePoint.GetYValue() - Points.GetPoint(index - 1).ReferencePoint.GetYValue();
            }
            else
            {
                deltaX = nextX;
                deltaY = nextY;
            }
            // The last point has no following leg to pre-measure.
            if (index < Points.GetCount() - 1)
            {
                nextX = Points.GetPoint(index + 1).ReferencePoint.GetXValue() - Points.GetPoint(index).ReferencePoint.GetXValue();
                nextY = Points.GetPoint(index + 1).ReferencePoint.GetYValue() - Points.GetPoint(index).ReferencePoint.GetYValue();
            }
            // The new position is the already corrected predecessor plus the original leg and its
            // share of the correction.
            Points.GetPoint(index).ReferencePoint.SetXValue(Points.GetPoint(index - 1).ReferencePoint.GetXValue() + deltaX + ratioX * Math.Abs(deltaX));
            Points.GetPoint(index).ReferencePoint.SetYValue(Points.GetPoint(index - 1).ReferencePoint.GetYValue() + deltaY + ratioY * Math.Abs(deltaY));
        }
        GetReference().WriteRaw(string.Format(Messages.Message070(), GetReference().GetTranslator().Format(Result.ErrorTotal).Trim(), GetReference().GetTranslator().Format(Result.ErrorX).Trim(), GetReference().GetTranslator().Format(Result.ErrorY).Trim()), ActionMode.None);
        GetReference().WriteBlankLines(1);
        return true;
    }

    /// <summary>
    /// Wraps a quarter-turn counter into 0..3; for example -1 becomes 3 and 4 becomes 0.
    /// </summary>
    private void NormalizeDirection(ref int direction)
    {
        while (direction < 0)
        {
            direction = direction + 4;
        }
        while (direction >= 4)
        {
            direction = direction - 4;
        }
    }
    /// <summary>
    /// Builds local coordinates and fills Calibration's control list, returning false when fewer
    /// than two fixed points are present. Directions 0, 1, 2 and 3 mean +X, +Y, -X and -Y. A
    /// non-negative distance turns one quarter forward and a negative one turns back. Each point
    /// then moves the distance's absolute value along the new direction.
    /// </summary>
    private bool BuildLocalCoordinates()
    {
        int index;
        int direction;
        if (CountFlagged() < 2)
        {
            return false;
        }

        // The control list is rebuilt from scratch on every run so that pairs from an earlier run
        // are not mixed in.
        Calibration.ClearPoints();
        Points.GetPoint(0).ReferencePoint = Points.GetPoint(0).Point().GetTypedItem();
        Points.GetPoint(0).ReferencePoint.SetXValue(0);
        Points.GetPoint(0).ReferencePoint.SetYValue(0);
        // Starting at 3 makes the first leg run along +X for a non-negative distance and along -X
        // for a negative one. Example: distances 10, 5 and -3 give points at (10,0), (10,5) and
        // (13,5).
        direction = 3;
        for (index = 0; index < Points.GetCount(); index++)
        {
            if (index > 0)
            {
                Points.GetPoint(index).ReferencePoint = Points.GetPoint(index).Point().GetTypedItem();
                // The distance stored on point 0 is never read, since the first point has no
                // incoming leg.
                if ((double)Points.GetPoint(index).GetDistance() < 0)
                {
                    direction--;
                    NormalizeDirection(ref direction);
                }
                else
                {
                    direction++;
                    NormalizeDirection(ref direction);
                }
                if (direction == 0 || direction == 2)
                {
                    Points.GetPoint(index).ReferencePoint.SetYValue(Points.GetPoint(index - 1).ReferencePoint.GetYValue());
                    if (direction == 0)
                    {
                        Points.GetPoint(index).ReferencePoint.SetXValue(Points.GetPoint(index - 1).ReferencePoint.GetXValue() + Math.Abs((double)Points.GetPoint(index).GetDistance()));
                    }
                    else
                    {
                        Points.GetPoint(index).ReferencePoint.SetXValue(Points.GetPoint(index - 1).ReferencePoint.GetXValue() - Math.Abs((double)Points.GetPoint(index).GetDistance()));
                    }
                }
                else
                {
                    if (direction == 1)
                    {
                        Points.GetPoint(index).ReferencePoint.SetYValue(Points.GetPoint(index - 1).ReferencePoint.GetYValue() + Math.Abs((double)Points.GetPoint(index).GetDistance()));
                    }
                    else
                    {
                        Points.GetPoint(index).ReferencePoint.SetYValue(Points.GetPoint(index - 1).ReferencePoint.GetYValue() - Math.Abs((double)Points.GetPoint(index).GetDistance()));
                    }
                    Points.GetPoint(index).ReferencePoint.SetXValue(Points.GetPoint(index - 1).ReferencePoint.GetXValue());
                }
            }
        }
        // Its return value is not used; Result.IsClosed is what records whether a closure was
        // applied.
        DistributeMisclosure();
        int lastIndex;
        lastIndex = Points.GetCount() - 1;
        // In a closed traverse the last point repeats the first, so it is left out of the control
        // pairs to avoid adding the same station twice.
        if (Result.IsClosed)
        {
            lastIndex -= 1;
        }
        for (index = 0; index <= lastIndex; index++)
        {
            if ((Points.GetPoint(index).Point().IsFixed()))
            {
                // Each control pair joins the known input point with its local position, and pairs
                // are inserted in list order, which ProcessCore relies on when it reads residuals
                // back.
                PositionErrorInfo controlPoint = new PositionErrorInfo();
                controlPoint.SetPoint(Points.GetPoint(index).Point().GetTypedItem());
                controlPoint.ReferencePoint = Points.GetPoint(index).ReferencePoint.GetTypedItem();
                Calibration.points.InsertEntry(controlPoint, -1);
            }
        }
        return true;
    }

    /// <summary>
    /// Calculate runs only when local coordinates were built; on success the residual display is
    /// switched on and the calibration tables are written to the protocol.
    /// </summary>
    private bool ComputeTransformation()
    {
        if (BuildLocalCoordinates() && Calibration.Calculate(this))
        {
            Calibration.fitResult.Flags |= ElementFlags.ShowResiduals;
            Calibration.WritePointTable(GetReference());
            Calibration.WriteLabels(GetReference());
            Calibration.WriteResultsAndValidate(GetReference());
            return true;
        }
        return false;
    }

    /// <summary>
    /// When distance checks are enabled, compares each leg's length between the transformed points
    /// with the input distance through the shared rule set. FinishCheck runs whether or not the
    /// distance checks ran, and its failure sets CheckFailed.
    /// </summary>
    private bool CheckResults()
    {
        bool isValid = true;
        RuleSet rules = new RuleSet();
        if (AppHost.GetUserSettings().GetChecks().CheckDistances)
        {
            for (int index = 1; (index < Points.GetCount()); index++)
            {
                var previous = Points.GetPoint(index - 1);
                var current = Points.GetPoint(index);
                var computed = GeometryOps.Distance(previous.GetPoint(), current.GetPoint());
                // Coincident transformed points give a distance that is not significant, and such
                // a pair is skipped rather than checked.
                if (computed.IsSignificant())
                {
                    // The measured value is the signed input distance, passed on unchanged.
                    var measured = current.GetDistance();
                    if (!(ValidationRules.ValidatePointPairDistance(this, rules, previous.Point().PntId(), current.Point().PntId(), computed, measured, CalcOptions.None)))
                    {
                        isValid = false;
                    }
                }
            }
            if ((isValid) && AppHost.GetUserSettings().GetChecks().ReportSuccess())
            {
                GetReference().WriteRaw(ErrorMessages2.GetMessage28(), ActionMode.None);
            }
        }
        GetReference().WriteBlankLines(1);
        if (!(ValidationRules.FinishCheck(this, rules, ValidationFlags.PairDistances, CalcOptions.None)))
        {
            SetPhase(CalcResult.CheckFailed);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clears the precision and origin flags on every residual and result point, makes every point
    /// visible again and forgets any closure from a previous run.
    /// </summary>
    protected override void OnReset()
    {
        for (int index = 0; index < Points.GetCount(); index++)
        {
            var point = Points.GetPoint(index);
            point.DifferencePoint.ResetPrecisionFlag();
            point.DifferencePoint.ResetOriginFlag();
            point.GetPoint().ResetPrecisionFlag();
            point.GetPoint().ResetOriginFlag();
            point.AllVisible = true;
        }
        Result.IsClosed = false;
        Result.ErrorTotal = default(Zalsatra.Core.BaseTypes.GDistance);
        Result.ErrorX = default(Zalsatra.Core.BaseTypes.GDistance);
        Result.ErrorY = default(Zalsatra.Core.BaseTypes.GDistance);
    }

    /// <summary>
    /// Runs the whole adjustment and returns true only when the transformation succeeded and the
    /// checks passed, leaving each point's transformed position and residuals in place. An empty
    /// list gives NoPoints, a failed transformation gives NotSolvable and failed checks give
    /// CheckFailed.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 binding)
    {
        SetText(GetText());
        if (Points.GetCount() <= 0)
        {
            SetPhase(CalcResult.NoPoints);
            return false;
        }
        // The validity is cleared first so that a result left from an earlier run cannot pass the
        // check below when this run fails to calculate.
        Calibration.SetValidity(false);
        ComputeTransformation();
        if (!(Calibration.IsTransformValid()))
        {
            SetPhase(CalcResult.NotSolvable);
            return false;
        }
        int fixedIndex;
        int index;
        if (Calibration.IsTransformValid())
        {
            // fixedIndex walks Calibration.points in step with fixed stations, relying on them being
            // inserted in the same order.
            for (fixedIndex = 0, index = 0; index < Points.GetCount(); index++)
            {
                Zalsatra.Core.BaseTypes.GPoint transformed;
                // Every point is transformed, fixed or not, and the result becomes the point's
                // computed position.
                Calibration.TransformPoint(Points.GetPoint(index).ReferencePoint, out transformed, CalcOptions.None);
                Points.GetPoint(index).SetPoint3(transformed);
                if ((Points.GetPoint(index).Point().IsFixed()))
                {
                    // The closing point of a closed traverse has no control pair of its own, so it
                    // is hidden and shows the residual of the first control pair; fixedIndex does
                    // not advance for it.
                    if (((Result.IsClosed) && index == Points.GetCount() - 1))
                    {
                        Points.GetPoint(index).AllVisible = false;
                        Points.GetPoint(index).DifferencePoint.SetXValue((double)Calibration.points[0].DifferencePoint.GetCoordinateA());
                        Points.GetPoint(index).DifferencePoint.SetYValue((double)Calibration.points[0].DifferencePoint.GetCoordinateB());
                        Points.GetPoint(index).DifferencePoint.ResetPrecisionFlag();
                        Points.GetPoint(index).DifferencePoint.ResetOriginFlag();
                    }
                    else
                    {
                        Points.GetPoint(index).DifferencePoint.SetXValue((double)Calibration.points[fixedIndex].DifferencePoint.GetCoordinateA());
                        Points.GetPoint(index).DifferencePoint.SetYValue((double)Calibration.points[fixedIndex].DifferencePoint.GetCoordinateB());
                        fixedIndex++;
                    }
                }
                else
                {
                    // Points without a control pair have no residual, so only the flags on their
                    // difference point are reset.
                    Points.GetPoint(index).DifferencePoint.ResetPrecisionFlag();
                    Points.GetPoint(index).DifferencePoint.ResetOriginFlag();
                }
            }
        }
        // One row per point follows, taken from the computed positions, with the signed input
        // distance in the last column.
        GetReference().WriteRaw(Messages.Message068(), ActionMode.None);
        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message072(), null);
        GetReference().SetFieldKind(PointColumn.PntId, ColumnKind.PntId, null);
        GetReference().SetFieldKind(PointColumn.X, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(PointColumn.Y, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(PointColumn.Distance, ColumnKind.Distance, null);
        GetReference().WriteRecords(ActionMode.Table);
        for (index = 0; (index < Points.GetCount()); index++)
        {
            Zalsatra.Core.BaseTypes.GPoint point = Points.GetPoint(index).GetPoint();
            GetReference().AddMeasurement(point, SurveyTable.UpdateMode.None);
            GetReference().SetValue(PointColumn.Distance, Points.GetPoint(index).GetDistance());
            GetReference().FlushRecords(null);
        }
        GetReference().WriteTrailer(ActionMode.Table);
        // On a failed check every computed position is replaced by an empty point so that no
        // rejected result stays attached to the stations.
        if (!(CheckResults()))
        {
            SetPhase(CalcResult.CheckFailed);
            foreach (PointRecord5 entry in Points.GetEntries())
            {
                (entry as TraversePoint).SetPoint3(new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None));
            }
            return false;
        }
        // Fixed points are labelled as primary and the others as secondary, and each point after
        // the first gets a line back to its predecessor.
        ViewerCommands.BeginSelection();
        for (index = 0; index < Points.GetCount(); index++)
        {
            ViewerCommands.LabelAlignment alignment;
            if (Points.GetPoint(index).Point().IsFixed())
            {
                alignment = ViewerCommands.LabelAlignment.Primary;
            }
            else
            {
                alignment = ViewerCommands.LabelAlignment.Secondary;
            }
            ViewerCommands.AddPoint(Points.GetPoint(index).GetPoint(), alignment, ViewerCommands.LabelPlacement.Default);
            if (index > 0)
            {
                ViewerCommands.AddLine(Points.GetPoint(index - 1).GetPoint(), Points.GetPoint(index).GetPoint(), ViewerCommands.LabelAlignment.Secondary, ViewerCommands.LabelPlacement.Default);
            }
        }
        // The extra line from the last point back to the first draws the closing leg of a closed
        // traverse.
        if (Result.IsClosed)
        {
            ViewerCommands.AddLine(Points.GetPoint(Points.GetCount() - 1).GetPoint(), Points.GetPoint(0).GetPoint(), ViewerCommands.LabelAlignment.Secondary, ViewerCommands.LabelPlacement.Default);
        }
        ViewerCommands.EndSelection();
        SetPhase(CalcResult.Done);

        return true;
    }

    /// <summary>
    /// Returns null for a row without a distance or without a point id, which ends
    /// loading in LoadFile.
    /// </summary>
    private PositionErrorInfo ParsePoint(string line)
    {
        // Starts from an empty input point so that fields missing from the row stay unset.
        TraversePoint point = new TraversePoint();
        point.SetPoint(new Zalsatra.Core.BaseTypes.GPoint(Zalsatra.Core.BaseTypes.GDataObject.CreationOptions.None));
        ParameterBag values = IniFile.ParseRow(line, null);
        // Keys are compared with ordinal string equality and unknown keys are ignored; when a key
        // repeats, its later value replaces the earlier one.
        for (int index = 0; index < values.GetCount(); index++)
        {
            if (values.GetKey(index) == CacheDecoder.LookupString(1405699596))
            {
                point.Point().SetPntId(GeometryFactory.GetFormatter().ParsePointId(values.GetValue(index), ValueFormatter.ParseOptions.KeepAll));
            }
            else
            {
                if (values.GetKey(index) == CacheDecoder.LookupString(1405707203))
                {
                    point.Point().SetX(GeometryFactory.GetFormatter().ParseCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeX, values.GetValue(index), ValueFormatter.ParseOptions.KeepAll));
                }
                else
                {
                    if (values.GetKey(index) == CacheDecoder.LookupString(1405699590))
                    {
                        point.Point().SetY(GeometryFactory.GetFormatter().ParseCoordinate(Zalsatra.Core.BaseTypes.GCoordinate.CoordinateType.TypeY, values.GetValue(index), ValueFormatter.ParseOptions.KeepAll));
                    }
                    else
                    {
                        if (values.GetKey(index) == CacheDecoder.LookupString(1405699614))
                        {
                            point.Point().SetPrecision(GeometryFactory.GetFormatter().ParsePrecision(values.GetValue(index), ValueFormatter.ParseOptions.KeepAll));
                        }
                        else
                        {
                            if (values.GetKey(index) == CacheDecoder.LookupString(1405699601))
                            {
                                point.SetDistance(GeometryFactory.GetFormatter().ParseDistance(values.GetValue(index), ValueFormatter.ParseOptions.KeepAll));
                            }
                        }
                    }
                }
            }
        }
        // Only rows with an id and a ready distance are accepted as points.
        if (point.Point().PntId().IsNumberAssigned())
        {
            if (point.GetDistance().IsReady())
            {
                return point;
            }
        }
        return null;
    }

    /// <summary>
    /// Loads the traverse from an ini file and asks the user for a file when the given path is not
    /// valid. It returns false on a cancelled dialog or on a file of the wrong type, and true
    /// otherwise, even when no points were read.
    /// </summary>
    [Marker(2)]
    public bool LoadFile(GPathName path)
    {
        if (!(GPathCommonBase.IsValid(path)))
        {
            var dialog = new FileOpenTool(DialogBase.DialogKind.CalculationFile);
            dialog.SetTitle(ResourceStrings.ResourceText069());
            if (!(dialog.ShowOpenDialog(new CodeGroup(GetCommands()), null)))
            {
                return false;
            }
            path = dialog.GetFileName();
        }
        using (FileHandle file = new FileHandle(path))
        {
            // The type and version check comes before the list is cleared, so a file that does not
            // match leaves the current points untouched.
            if (FileOpenDialogs.IsMatchingRecord(file, CacheDecoder.LookupString(1405700621), CacheDecoder.LookupString(1405700639)))
            {
                Points.ClearEntries();
                using (IniFile ini = new IniFile(path))
                {
                    // The third argument is the value used when the key is absent.
                    string kind = ini.FindValue(CacheDecoder.LookupString(1405700709), CacheDecoder.LookupString(1405700730), CacheDecoder.LookupString(1405707029));
                    Calibration.transformKind = CalibrationTransform.ParseTransformKind(kind);
                    if (ini.HasSection(CacheDecoder.LookupString(1405699517)))
                    {
                        string line;
                        // Rows are read until the first one that ParsePoint rejects; any rows
                        // after it are not loaded.
                        while ((line = ini.ReadNextLine()) != null)
                        {
                            PositionErrorInfo point = ParsePoint(line);
                            if (point == null)
                            {
                                break;
                            }
                            Points.InsertEntry(point, -1);
                        }
                    }
                }
                // The path is remembered so that a later SaveFile with an invalid path writes back
                // to this file.
                SetSourcePath(path);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes the traverse in the format LoadFile reads. An invalid path falls back to the
    /// remembered source path, and unless Silent is set the save dialog can replace it. It returns
    /// false on a cancel, a refused overwrite, an unwritable file or a failed header.
    /// </summary>
    [Marker(2)]
    public bool SaveFile(GPathName path, ContentBox options)
    {
        if (!(GPathCommonBase.IsValid(path)))
        {
            path = GetSourcePath();
        }
        if ((options & ContentBox.Silent) == 0)
        {
            var dialog = new SaveDialogHandler(DialogBase.DialogKind.CalculationFile);
            dialog.SetTitle(ResourceStrings.ResourceText076());
            if (!(dialog.SaveFile(new ContentDocument(GetCommands()))))
            {
                return false;
            }
            path = dialog.GetFileName();
        }
        using (FileHandle file = new FileHandle(path))
        {
            // With AskOverwrite the user confirms any overwrite; without it the file only has to
            // be creatable for writing.
            if ((options & ContentBox.AskOverwrite) != 0)
            {
                if (!(file.ConfirmOverwrite()))
                {
                    return false;
                }
            }
            else
            {
                if (!(PathUtil.CanCreateFile(file, FileHandle.AccessKind.Write)))
                {
                    return false;
                }
            }

            using (IniFile ini = new IniFile(path))
            {
                if (!(ini.Open(System.IO.FileAccess.Write)))
                {
                    return false;
                }
                // The same type and version strings that LoadFile checks are written here, which
                // lets a saved file be loaded again.
                FileHeader header = new FileHeader();
                header.SetFileType(CacheDecoder.LookupString(1405700621));
                header.SetFileVersion(CacheDecoder.LookupString(1405700639));
                if (!RecordFormat.WriteRecordHeader(ini, header))
                {
                    return false;
                }
                ini.WriteLine(CacheDecoder.LookupString(1405700730), CalibrationTransform.FormatTransformKind(Calibration.transformKind));
                ini.WriteLine(String.Empty);
                ini.WriteSection(CacheDecoder.LookupString(1405699517));
                for (int index = 0; index < Points.GetCount(); index++)
                {
                    var record = Points.GetPoint(index);
                    // Every row starts with the point id; the remaining fields are appended only
                    // when they hold a value.
                    string row = string.Format(CacheDecoder.LookupString(1405700675), GeometryFactory.GetFormatter().Format(record.Point().PntId(), ValueFormatter.FormatOptions.ForceXYZ));
                    // Coordinates are written only for fixed points, so loose points reload with
                    // no coordinates.
                    if (record.Point().IsFixed())
                    {
                        row += string.Format(CacheDecoder.LookupString(1405700689), GeometryFactory.GetFormatter().Format(record.Point().GetCoordinateA()), GeometryFactory.GetFormatter().Format(record.Point().GetCoordinateB()));
                    }
                    if (ValidationRules.IsPrecisionSet(record.Point().GetPrecision()))
                    {
                        row += string.Format(CacheDecoder.LookupString(1405700540), record.Point().GetPrecision());
                    }
                    // A row is written without a distance when none is ready, and ParsePoint
                    // rejects such a row, so loading stops at that point.
                    if ((record.GetDistance().IsReady()))
                    {
                        row += string.Format(CacheDecoder.LookupString(1405699477), GeometryFactory.GetFormatter().Format(record.GetDistance()));
                    }
                    ini.WriteLine(row);
                }
            }

            SetSourcePath(path);
            return true;
        }
    }

    /// <summary>
    /// Marks the recorder for updating and lets it match each input point in list order, keeping
    /// whatever point it returns through the ref argument.
    /// </summary>
    public void UpdatePoints(PointRecorder2 recorder)
    {
        recorder.SetFlags(recorder.GetFlags4() | PointRecorder2.RecordFlags.Update);
        foreach(PointRecord5 entry in Points.GetEntries())
        {
            Zalsatra.Core.BaseTypes.GPoint point = entry.Point();
            // Cancel stops at once: points already matched keep their new values and the remaining
            // points are left untouched.
            if(recorder.MatchPoint(ref point, null) == PointRecorder2.MatchResult.Cancel)
            {
                return;
            }
            entry.SetPoint(point);
        }
    }
}
