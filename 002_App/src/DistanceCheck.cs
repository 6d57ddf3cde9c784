/*
 * Compares distances computed from point coordinates with measured distances and writes the
 * results as protocol tables, a tolerance summary and viewer highlights. In chain mode each row's
 * point is measured against the previous row's point. In pair mode each row's start and end points
 * are compared. The tolerance comes from the looser of the two point precisions, which custom or
 * default precision settings can replace. Rows are built from key/value lines by CreateRow, which
 * AddRow and LoadFile use, and SaveFile writes them back under the same header and section.
 * ProcessCore must run after the rows are filled, and each check creates a fresh PointRecorder
 * before it writes.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using System;
using System.Collections.Generic;

/// <summary>
/// A drawing element that owns the distance rows and the calculation settings, and runs one of two
/// checks when processed.
/// </summary>
internal sealed class DistanceCheck : DrawingElement
{
    /// <summary>
    /// ProcessCore runs the pair check only for TwoPointDistance; any other value, Distances
    /// included, runs the chain check.
    /// </summary>
    public enum CheckMode
    {
        Distances,
        TwoPointDistance
    }

    /// <summary>
    /// Column order of the chain protocol table: each member is the column index passed to
    /// SetFieldKind and SetValue in CheckChain.
    /// </summary>
    private enum ChainColumn
    {
        PointId,
        ChainX,
        ChainY,
        Prec,
        DistanceFromCoordinates,
        DistanceMeasured,
        DistanceError,
        DistanceTol,
        Code
    }

    /// <summary>
    /// One input line: the inherited point is the start (or chain) point, EndPoint is the second
    /// point in pair mode, and the distance fields hold the results of the last check run.
    /// </summary>
    public sealed class DistanceRow : PointRecord5
    {
        /// <summary>
        /// Stays null until CreateRow or GetSegments sets it; ReadValue for the second point id and
        /// the pair check dereference it without a null test.
        /// </summary>
        public GPoint EndPoint = null;

        /// <summary>
        /// Any value that is not significant is replaced with an empty GDistance, so IsReady() on
        /// this field is what decides whether a row is compared at all.
        /// </summary>
        public GDistance MeasuredDistance;

        public GDistance CalculatedDistance;

        /// <summary>
        /// Calculated minus measured, so a positive value means the coordinates give the longer
        /// distance: calculated 50.12 and measured 50.10 give 0.02.
        /// </summary>
        public GDistance DistanceError2;

        /// <summary>
        /// Allowed deviation; an empty GDistance when no tolerance could be derived, and then the
        /// tolerance column is left blank.
        /// </summary>
        public GDistance Tolerance;

        /// <summary>
        /// In pair mode, true makes Kind choose the precision used for the tolerance. CheckChain
        /// overwrites both fields on every row from Settings, so values loaded from a file do not
        /// survive a chain run.
        /// </summary>
        public bool HasDirection = false;

        public SelectionState Kind;

        public DistanceRow()
        {
        }

        /// <summary>
        /// MemberwiseClone copies the point references as they are, so both points are replaced
        /// with the objects returned by GetTypedItem instead of being shared with the source row.
        /// </summary>
        public DistanceCheck.DistanceRow Clone()
        {
            DistanceCheck.DistanceRow copy = (DistanceCheck.DistanceRow)base.MemberwiseClone();
            if (base.Point() != null)
            {
                copy.SetPoint(base.Point().GetTypedItem());
            }
            if (this.EndPoint != null)
            {
                copy.EndPoint = this.EndPoint.GetTypedItem();
            }
            return copy;
        }

        /// <summary>
        /// Maps a protocol column kind to a field of this row: Distance is the calculated value and
        /// Distance2 the measured one. The first point must be set for the id kinds and EndPoint
        /// for the second-id kinds.
        /// </summary>
        public override object ReadValue(ColumnKind kind)
        {
            object obj;
            switch (kind)
            {
                case ColumnKind.PntId:
                case ColumnKind.CompletePntId:
                    {
                        obj = base.Point().PntId();
                        break;
                    }
                case ColumnKind.PntId2:
                case ColumnKind.CompletePntId2:
                    {
                        obj = this.EndPoint.PntId();
                        break;
                    }
                case ColumnKind.Distance:
                    {
                        obj = this.CalculatedDistance;
                        break;
                    }
                case ColumnKind.Distance2:
                    {
                        obj = this.MeasuredDistance;
                        break;
                    }
                case ColumnKind.DistanceError:
                    {
                        obj = this.DistanceError2;
                        break;
                    }
                case ColumnKind.DistanceTol:
                    {
                        obj = this.Tolerance;
                        break;
                    }
                // Unknown kinds are logged together with the kind value, and a looked-up string is
                // returned instead of throwing.
                default:
                    {
                        Logger.Log(CacheDecoder.LookupString(1405699255), kind, null, Logger.LogOptions.None);
                        obj = CacheDecoder.LookupString(1405707029);
                        break;
                    }
            }
            return obj;
        }
    }

    /// <summary>
    /// Column order of the pair protocol table, used as column indices in CheckPointPairs; the
    /// coordinate columns and the tolerance column can be hidden by user settings.
    /// </summary>
    private enum TwoPointColumn
    {
        Point1Id,
        Point2Id,
        DistCalculated,
        DistMeasured,
        DistDifference,
        DistToleration,
        X1,
        Y1,
        Prec1,
        X2,
        Y2,
        Prec2,
        Note
    }

    /// <summary>
    /// Returned by GetIndex and fixed for every instance.
    /// </summary>
    private readonly int index = 9;

    /// <summary>
    /// Title text, read once when the instance is built.
    /// </summary>
    private readonly string text = Messages.Message043();

    public DistanceCheck.CheckMode Mode;

    /// <summary>
    /// Precision choices shared by all rows; CheckChain applies them to every row, while
    /// CheckPointPairs uses only UseDefaultPrecision from here.
    /// </summary>
    public DistanceCheck.CalcSettings Settings = new DistanceCheck.CalcSettings();

    public DistanceCheck.DistanceRowList Rows = new DistanceCheck.DistanceRowList();

    /// <summary>
    /// Shared by all instances and filled once by GetTemplates; the open and save dialogs take
    /// their file filter from it.
    /// </summary>
    public static List<FieldDescriptor> Templates;

    public DistanceCheck()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetIndex()
    {
        return this.index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetText()
    {
        return this.text;
    }

    /// <summary>
    /// Builds the list on the first call, with one descriptor holding one file extension and a
    /// prefix text. Later calls return the same list object.
    /// </summary>
    public List<FieldDescriptor> GetTemplates()
    {
        if (DistanceCheck.Templates == null)
        {
            DistanceCheck.Templates = new List<FieldDescriptor>();
            FieldDescriptor descriptor = new FieldDescriptor();
            descriptor.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405699216) });
            descriptor.SetPrefix(ResourceStrings.ResourceText004());
            DistanceCheck.Templates.Add(descriptor);
        }
        return DistanceCheck.Templates;
    }

    /// <summary>
    /// Clears only the rows; Settings and Mode keep their values.
    /// </summary>
    public override void ClearInput()
    {
        this.Rows.ClearEntries();
    }

    /// <summary>
    /// Dispatches on Mode. Both checks set the phase themselves and always return true.
    /// </summary>
    protected override bool ProcessCore(KeyBinding2 binding)
    {
        bool flag;
        flag = (this.Mode != DistanceCheck.CheckMode.TwoPointDistance ? this.CheckChain() : this.CheckPointPairs());
        return flag;
    }

    /// <summary>
    /// Treats the rows as a traverse: row i is compared with row i-1, so row 0 only anchors the
    /// chain. With fewer than two rows nothing is written, but the phase is still set and true is
    /// returned.
    /// </summary>
    private bool CheckChain()
    {
        if (this.Rows.GetCount() > 1)
        {
            this.SetReference(new PointRecorder(this));
            this.GetReference().BeginRecord(Messages.Message043());
            this.GetReference().TryWriteRow((ColumnDescriptor)Messages.Message044(), null);
            this.GetReference().SetFieldKind(DistanceCheck.ChainColumn.PointId, ColumnKind.PntId, null);
            this.GetReference().SetFieldKind(DistanceCheck.ChainColumn.ChainX, ColumnKind.Coord_X, null);
            this.GetReference().SetFieldKind(DistanceCheck.ChainColumn.ChainY, ColumnKind.Coord_Y, null);
            this.GetReference().SetFieldKind(DistanceCheck.ChainColumn.Prec, ColumnKind.Prec, null);
            this.GetReference().SetFieldKind(DistanceCheck.ChainColumn.DistanceFromCoordinates, ColumnKind.Distance, null);
            this.GetReference().SetFieldKind(DistanceCheck.ChainColumn.DistanceMeasured, ColumnKind.Distance, null);
            this.GetReference().SetFieldKind(DistanceCheck.ChainColumn.DistanceError, ColumnKind.Distance, null);
            this.GetReference().SetFieldKind(DistanceCheck.ChainColumn.DistanceTol, ColumnKind.Distance, null);
            this.GetReference().SetFieldKind(DistanceCheck.ChainColumn.Code, ColumnKind.Code, null);
            // When tolerance checking is off, the tolerance column is flagged and its values are
            // not filled in below.
            if (!AppHost.GetUserSettings().GetToleranceCheckSettings().CheckTolerances)
            {
                this.GetReference().SetFieldFlag(DistanceCheck.ChainColumn.DistanceTol, true, null);
            }
            // Header columns must be defined before WriteRecords; every row then fills values and
            // is emitted by FlushRecords.
            this.GetReference().WriteRecords((ActionMode)1);
            this.Rows.GetRow(0).CalculatedDistance = new GDistance();
            if (!AppHost.GetUserSettings().GetToleranceCheckSettings().CheckTolerances)
            {
                ItemUpdater.ReportError(ErrorIds.lfv());
            }
            // Collects one rule item per compared segment; it is attached to the element and
            // handed to the host after the table is complete.
            RuleSet rules = new RuleSet();
            for (int i = 0; i < this.Rows.GetCount(); i++)
            {
                // Settings are copied onto every row here, including row 0, so SaveFile later
                // writes the chain run's precision choice for each row.
                this.Rows.GetRow(i).HasDirection = this.Settings.UseCustomPrecision();
                this.Rows.GetRow(i).Kind = this.Settings.CustomPrecision();
                // Row 0 has no predecessor, so all four distances are set to empty values and only
                // its point is written.
                if (i <= 0)
                {
                    this.Rows.GetRow(i).MeasuredDistance = new GDistance();
                    this.Rows.GetRow(i).CalculatedDistance = new GDistance();
                    this.Rows.GetRow(i).DistanceError2 = new GDistance();
                    this.Rows.GetRow(i).Tolerance = new GDistance();
                }
                else
                {
                    // Distance from the previous row's point to this row's point, not to EndPoint.
                    this.Rows.GetRow(i).CalculatedDistance = GeometryOps.Distance(this.Rows.GetRow(i - 1).Point(), this.Rows.GetRow(i).Point());
                    // Insignificant measurements become empty so that the IsReady tests below
                    // treat them as missing.
                    if (!this.Rows.GetRow(i).MeasuredDistance.IsSignificant())
                    {
                        this.Rows.GetRow(i).MeasuredDistance = new GDistance();
                    }
                    if (this.Rows.GetRow(i).MeasuredDistance.IsReady())
                    {
                        this.Rows.GetRow(i).DistanceError2 = this.Rows.GetRow(i).CalculatedDistance - this.Rows.GetRow(i).MeasuredDistance;
                    }
                    else
                    {
                        this.Rows.GetRow(0).DistanceError2 = new GDistance();
                    }
                    this.Rows.GetRow(i).Tolerance = new GDistance();
                    // Tolerance is based on the longer of the two distances: measured 100.00 and
                    // calculated 100.03 give 100.03.
                    if (this.Rows.GetRow(i).MeasuredDistance.IsReady())
                    {
                        GDistance maxDistance = (GDistance)Math.Max((double)this.Rows.GetRow(i).MeasuredDistance, (double)this.Rows.GetRow(i).CalculatedDistance);
                        if (AppHost.GetUserSettings().GetToleranceCheckSettings().CheckTolerances)
                        {
                            GPntPrec gPntPrec = this.Rows.GetRow(i).Point().GetPrecision();
                            // Starts from this point's precision but switches to the previous
                            // point's when that one maps to the larger tolerance. For example,
                            // 0.05 against 0.02 picks the previous point, so the looser of the two
                            // is used.
                            if (ValidationRules.GetPrecisionTolerance(this.Rows.GetRow(i - 1).Point().GetPrecision()) > ValidationRules.GetPrecisionTolerance(this.Rows.GetRow(i).Point().GetPrecision()))
                            {
                                gPntPrec = this.Rows.GetRow(i - 1).Point().GetPrecision();
                            }
                            // Custom precision replaces the point-based choice, and default
                            // precision is checked afterwards, so when both flags are set the
                            // default wins.
                            if (this.Settings.UseCustomPrecision())
                            {
                                gPntPrec = ValidationRules.PrecisionForMode(this.Settings.CustomPrecision());
                            }
                            if (this.Settings.UseDefaultPrecision())
                            {
                                gPntPrec = ValidationRules.ResolvePrecision(AppHost.GetUserSettings().GetReductionSettings().DefaultPrecision);
                            }
                            this.Rows.GetRow(i).Tolerance = ValidationRules.ComputeDistanceTolerance(maxDistance, gPntPrec);
                            // Wraps the error and its tolerance in a rule item. When its
                            // comparison reports true, the item's display name is printed in the
                            // protocol after a blank line.
                            PointObject pointObject = new PointObject((DimensionKind)1, (ItemId)2);
                            pointObject.SetDataType(DataType.Distance);
                            pointObject.SetFirstValue((double)this.Rows.GetRow(i).DistanceError2);
                            pointObject.SetSecondValue((double)this.Rows.GetRow(i).Tolerance);
                            pointObject.SetText(ErrorMessages2.GetMessage01());
                            PointObject item = pointObject;
                            rules.AddItem(item);
                            if (item.ComparePrimaryMagnitude())
                            {
                                this.GetReference().WriteBlankLines(1);
                                this.GetReference().WriteRaw(item.GetDisplayName(), 0);
                            }
                        }
                    }
                }
                // Every row, row 0 included, gets a point line with its coordinates and precision.
                this.GetReference().AddMeasurement(this.Rows.GetRow(i).Point(), 0);
                if (i > 0)
                {
                    this.GetReference().SetValue(DistanceCheck.ChainColumn.DistanceFromCoordinates, this.Rows.GetRow(i).CalculatedDistance);
                    if (this.Rows.GetRow(i).MeasuredDistance.IsReady())
                    {
                        // The measured column kind is set on each row because an earlier row may
                        // have switched it to Text for a missing measurement.
                        this.GetReference().SetFieldKind(DistanceCheck.ChainColumn.DistanceMeasured, ColumnKind.Distance, null);
                        this.GetReference().SetValue(DistanceCheck.ChainColumn.DistanceMeasured, this.Rows.GetRow(i).MeasuredDistance);
                        this.GetReference().SetValue(DistanceCheck.ChainColumn.DistanceError, this.Rows.GetRow(i).DistanceError2);
                    }
                    else
                    {
                        // Without a measurement, the column shows a message text instead of a
                        // distance, and the error column is left empty.
                        this.GetReference().SetFieldKind(DistanceCheck.ChainColumn.DistanceMeasured, ColumnKind.Text, null);
                        this.GetReference().SetFieldInt(DistanceCheck.ChainColumn.DistanceMeasured, 2, null);
                        this.GetReference().SetValue(DistanceCheck.ChainColumn.DistanceMeasured, Messages.Message045());
                    }
                    // Only a significant tolerance is printed; row 0 and rows without a
                    // measurement keep the empty value set above.
                    if (this.Rows.GetRow(i).Tolerance.IsSignificant())
                    {
                        this.GetReference().SetValue(DistanceCheck.ChainColumn.DistanceTol, this.Rows.GetRow(i).Tolerance);
                    }
                }
                // Emits the current row before the next iteration starts filling values.
                this.GetReference().FlushRecords(null);
            }
            this.GetReference().WriteTrailer((ActionMode)1);
            // Rule items are attached to the element in any case, but they are passed to the host
            // only when HasMatching reports a hit.
            this.AddItems(rules);
            if (rules.HasMatching(0, 0))
            {
                AppHost.ProcessRequest(this, rules);
            }
            // With tolerance checking off, a note is appended after the table.
            if (!AppHost.GetUserSettings().GetToleranceCheckSettings().CheckTolerances)
            {
                this.GetReference().WriteRaw(Messages.Message052(), 0);
            }
            // Selects the chain as one polyline through all rows in list order.
            ViewerCommands.BeginSelection();
            ViewerCommands.AddPolyline(Rows, 0, 0);
            ViewerCommands.EndSelection();
            if (AppHost.GetUserSettings().GetToleranceCheckSettings().CheckTolerances)
            {
                // Only with tolerance checking on: a note states the default precision if it was
                // used, then annotations are created from the collected rules.
                if (this.Settings.UseDefaultPrecision())
                {
                    GPntPrec defaultPrecision = ValidationRules.ResolvePrecision(AppHost.GetUserSettings().GetReductionSettings().DefaultPrecision);
                    this.GetReference().WriteFormatted(Messages.Message046(), new string[] { defaultPrecision.ToString() });
                }
                this.ApplyAnnotations(rules, (DimensionKind)1, 0);
            }
        }
        this.SetPhase((DrawingElement.CalcResult)1);
        return true;
    }

    /// <summary>
    /// Reports, through an error message, rows whose point pair repeats a pair in a later row in
    /// the same or reversed order, for example A-B and B-A. The list is not changed and the method
    /// always returns true; rows with a null EndPoint are not expected here.
    /// </summary>
    private bool ReportDuplicatePairs()
    {
        for (int i = 0; i < this.Rows.GetCount(); i++)
        {
            bool flag = false;
            for (int j = i + 1; j < this.Rows.GetCount(); j++)
            {
                if (GPntId.AreEqual(this.Rows.GetRow(i).Point().PntId(), this.Rows.GetRow(j).Point().PntId()) && GPntId.AreEqual(this.Rows.GetRow(i).EndPoint.PntId(), this.Rows.GetRow(j).EndPoint.PntId()))
                {
                    flag = true;
                }
                if (GPntId.AreEqual(this.Rows.GetRow(i).Point().PntId(), this.Rows.GetRow(j).EndPoint.PntId()) && GPntId.AreEqual(this.Rows.GetRow(i).EndPoint.PntId(), this.Rows.GetRow(j).Point().PntId()))
                {
                    flag = true;
                }
                if (flag)
                {
                    string str = string.Format(Messages.Message049(), this.GetReference().GetTranslator().Format(this.Rows.GetRow(i).Point().PntId(), (ValueFormatter.FormatOptions)1).Trim(), this.GetReference().GetTranslator().Format(this.Rows.GetRow(i).EndPoint.PntId(), (ValueFormatter.FormatOptions)1).Trim());
                    AppHost.ShowErrorMessage((LogLevel3)4, str, null, null, 0);
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Checks each row's start point against its EndPoint independently of the other rows. It
    /// writes one table line per row, then a summary that counts how each difference relates to its
    /// tolerance, and then highlights each pair in the viewer.
    /// </summary>
    private bool CheckPointPairs()
    {
        this.SetReference(new PointRecorder(this));
        this.GetReference().TryWriteRow((ColumnDescriptor)Messages.Message048(), null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.Point1Id, ColumnKind.PntId, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.Point2Id, ColumnKind.PntId, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.DistCalculated, ColumnKind.Distance, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.DistMeasured, ColumnKind.Distance, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.DistDifference, ColumnKind.Distance, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.DistToleration, ColumnKind.Distance, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.X1, ColumnKind.Coord_X, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.Y1, ColumnKind.Coord_Y, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.Prec1, ColumnKind.Prec, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.X2, ColumnKind.Coord_X, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.Y2, ColumnKind.Coord_Y, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.Prec2, ColumnKind.Prec, null);
        this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.Note, ColumnKind.Text, null);
        // The four coordinate columns are hidden unless the user's protocol settings ask to show
        // pair coordinates.
        if (!AppHost.GetUserSettings().GetProtocolColumns().ShowPairCoordinates)
        {
            this.GetReference().SetFieldFlag(DistanceCheck.TwoPointColumn.X1, true, null);
            this.GetReference().SetFieldFlag(DistanceCheck.TwoPointColumn.Y1, true, null);
            this.GetReference().SetFieldFlag(DistanceCheck.TwoPointColumn.X2, true, null);
            this.GetReference().SetFieldFlag(DistanceCheck.TwoPointColumn.Y2, true, null);
        }
        if (!AppHost.GetUserSettings().GetToleranceCheckSettings().CheckTolerances)
        {
            this.GetReference().SetFieldFlag(DistanceCheck.TwoPointColumn.DistToleration, true, null);
        }
        // With no rows, the phase is set to a different result code and no table body or summary
        // is written.
        if (this.Rows.GetCount() <= 0)
        {
            this.SetPhase((DrawingElement.CalcResult)9);
            return true;
        }
        this.Rows.GetRow(0).CalculatedDistance = new GDistance();
        this.ReportDuplicatePairs();
        if (this.Rows.GetCount() > 0)
        {
            int evaluated = 0;
            int outOfTolerance = 0;
            int nearTolerance = 0;
            int withinHalf = 0;
            GDistance maxDifference = (GDistance)0.0;
            // When this element flag bit is set, no record title is started; the table header is
            // still written.
            if ((this.GetFlags() & (ElementFlags)4194304) == 0)
            {
                this.GetReference().BeginRecord(Messages.Message047());
            }
            this.GetReference().WriteRecords((ActionMode)1);
            if (!AppHost.GetUserSettings().GetToleranceCheckSettings().CheckTolerances)
            {
                ItemUpdater.ReportError(ErrorIds.lfv());
            }
            foreach (DistanceCheck.DistanceRow row in this.Rows.GetEntries())
            {
                bool nearLimit = false;
                bool overLimit = false;
                // -1 marks that no tolerance was found. It stays -1 when there is no measurement
                // or no source supplies a value, and then the row is left out of the counts.
                double tolerance = -1;
                // Recomputed on every run from the current coordinates, so distances left from a
                // previous run are overwritten.
                row.CalculatedDistance = GeometryOps.Distance(row.Point(), row.EndPoint);
                if (!row.MeasuredDistance.IsSignificant())
                {
                    row.MeasuredDistance = new GDistance();
                }
                if (row.MeasuredDistance.IsReady())
                {
                    row.DistanceError2 = row.CalculatedDistance - row.MeasuredDistance;
                    GDistance maxDistance = (GDistance)Math.Max((double)row.CalculatedDistance, (double)row.MeasuredDistance);
                    // When the constraint applies, it supplies a tolerance from the error and the
                    // calculated distance. With tolerance checking on, that value is replaced
                    // below by the precision-based one.
                    ToleranceConstraint constraint = new ToleranceConstraint(ToleranceKind.TOL_DIST);
                    if (constraint.IsApplicable())
                    {
                        constraint.AddFlags((DimensionFlags)16384);
                        if (AppHost.GetUserSettings().GetToleranceCheckSettings().CheckTolerances)
                        {
                            constraint.AddFlags((DimensionFlags)8192);
                        }
                        constraint.SetValue((double)row.DistanceError2);
                        constraint.SetValueAt(0, (double)row.CalculatedDistance);
                        constraint.SetStyle(this);
                        constraint.Run(this);
                        tolerance = constraint.GetValue();
                    }
                    if (AppHost.GetUserSettings().GetToleranceCheckSettings().CheckTolerances)
                    {
                        GPntPrec gPntPrec = row.Point().GetPrecision();
                        // Picks the looser of the two point precisions, then the row's own Kind if
                        // HasDirection is set, and finally the default precision, which is applied
                        // last and so overrides the rest.
                        if (ValidationRules.GetPrecisionTolerance(row.EndPoint.GetPrecision()) > ValidationRules.GetPrecisionTolerance(row.Point().GetPrecision()))
                        {
                            gPntPrec = row.EndPoint.GetPrecision();
                        }
                        if (row.HasDirection)
                        {
                            gPntPrec = ValidationRules.PrecisionForMode(row.Kind);
                        }
                        if (this.Settings.UseDefaultPrecision())
                        {
                            gPntPrec = ValidationRules.ResolvePrecision(AppHost.GetUserSettings().GetReductionSettings().DefaultPrecision);
                        }
                        tolerance = (double)ValidationRules.ComputeDistanceTolerance(maxDistance, gPntPrec);
                    }
                    // A negative tolerance is stored as empty, so the tolerance column and the
                    // saved file leave it out.
                    if (tolerance < 0)
                    {
                        row.Tolerance = new GDistance();
                    }
                    else
                    {
                        row.Tolerance = (GDistance)tolerance;
                    }
                    // Classification with tolerance 0.10: |error| 0.04 counts as within half (at
                    // most 0.05), 0.07 is near the limit, and 0.12 is out of tolerance. Only rows
                    // with a positive tolerance are counted or can raise maxDifference.
                    if (tolerance > 0)
                    {
                        if (Math.Abs((double)row.DistanceError2) > (double)maxDifference)
                        {
                            maxDifference = (GDistance)Math.Abs((double)row.DistanceError2);
                        }
                        if (Math.Abs((double)row.DistanceError2) <= tolerance / 2)
                        {
                            withinHalf++;
                        }
                        else if (Math.Abs((double)row.DistanceError2) <= tolerance && Math.Abs((double)row.DistanceError2) > tolerance / 2)
                        {
                            nearLimit = true;
                            nearTolerance++;
                        }
                        else
                        {
                            overLimit = true;
                            outOfTolerance++;
                        }
                        evaluated++;
                    }
                }
                // Values for all columns are set even when hidden; the column flags decide what
                // appears in the output.
                this.GetReference().SetValue(DistanceCheck.TwoPointColumn.Point1Id, row.Point().PntId());
                this.GetReference().SetValue(DistanceCheck.TwoPointColumn.Point2Id, row.EndPoint.PntId());
                this.GetReference().SetValue(DistanceCheck.TwoPointColumn.DistCalculated, row.CalculatedDistance);
                if (row.MeasuredDistance.IsReady())
                {
                    this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.DistMeasured, ColumnKind.Distance, null);
                    this.GetReference().SetValue(DistanceCheck.TwoPointColumn.DistMeasured, row.MeasuredDistance);
                    this.GetReference().SetValue(DistanceCheck.TwoPointColumn.DistDifference, row.DistanceError2);
                }
                else
                {
                    this.GetReference().SetFieldKind(DistanceCheck.TwoPointColumn.DistMeasured, ColumnKind.Text, null);
                    this.GetReference().SetFieldInt(DistanceCheck.TwoPointColumn.DistMeasured, 2, null);
                    this.GetReference().SetValue(DistanceCheck.TwoPointColumn.DistMeasured, Messages.Message045());
                }
                if (row.Tolerance.IsReady())
                {
                    this.GetReference().SetValue(DistanceCheck.TwoPointColumn.DistToleration, row.Tolerance);
                }
                this.GetReference().SetValue(DistanceCheck.TwoPointColumn.X1, row.Point().GetCoordinateA());
                this.GetReference().SetValue(DistanceCheck.TwoPointColumn.Y1, row.Point().GetCoordinateB());
                this.GetReference().SetValue(DistanceCheck.TwoPointColumn.Prec1, row.Point().GetPrecision());
                this.GetReference().SetValue(DistanceCheck.TwoPointColumn.X2, row.EndPoint.GetCoordinateA());
                this.GetReference().SetValue(DistanceCheck.TwoPointColumn.Y2, row.EndPoint.GetCoordinateB());
                this.GetReference().SetValue(DistanceCheck.TwoPointColumn.Prec2, row.EndPoint.GetPrecision());
                // The note column is written only for rows over or near the limit; rows within
                // half of the tolerance leave it empty.
                if (overLimit)
                {
                    this.GetReference().SetValue(DistanceCheck.TwoPointColumn.Note, CacheDecoder.LookupString(1405699307));
                }
                else if (nearLimit)
                {
                    this.GetReference().SetValue(DistanceCheck.TwoPointColumn.Note, CacheDecoder.LookupString(1405699327));
                }
                this.GetReference().FlushRecords(null);
            }
            // The table is closed before the summary so that the summary follows as its own block.
            this.GetReference().WriteTrailer((ActionMode)1);
            this.GetReference().WriteBlankLines(1);
            if (!AppHost.GetUserSettings().GetToleranceCheckSettings().CheckTolerances)
            {
                this.GetReference().WriteRaw(Messages.Message052(), 0);
            }
            else
            {
                // Unevaluated rows are the total minus evaluated, so they include rows without a
                // measurement and rows with no positive tolerance.
                TextTable summary = new TextTable(Messages.Message059());
                summary.AddEntry(Messages.Message056(), evaluated.ToString(), DataType.Unset, 0);
                summary.AddEntry(Messages.Message058(), (this.Rows.GetCount() - evaluated).ToString(), DataType.Unset, 0);
                // The percentage lines need at least one evaluated row to avoid dividing by zero;
                // 3 within half out of 4 evaluated gives 75.
                if (evaluated > 0)
                {
                    string str = string.Format(CacheDecoder.LookupString(1405699315), withinHalf, 100d * withinHalf / evaluated);
                    summary.AddEntry(Messages.Message053(), str, DataType.Unset, 0);
                    string str1 = string.Format(CacheDecoder.LookupString(1405699290) + Messages.Message051(), nearTolerance, 100d * nearTolerance / evaluated);
                    summary.AddEntry(Messages.Message055(), str1, DataType.Unset, 0);
                    string str2 = string.Format(CacheDecoder.LookupString(1405699290) + Messages.Message050(), outOfTolerance, 100d * outOfTolerance / evaluated);
                    summary.AddEntry(Messages.Message054(), str2, DataType.Unset, 0);
                }
                // The largest absolute difference among evaluated rows, or 0.0 when none was
                // evaluated.
                summary.AddEntry(Messages.Message057(), this.GetReference().GetTranslator().Format(maxDifference), DataType.Distance, (CellFlags)2);
                this.GetReference().ApplyLayout(summary, 0);
                this.GetReference().WriteBlankLines(1);
                if (this.Settings.UseDefaultPrecision())
                {
                    this.GetReference().WriteFormatted(Messages.Message046(), new string[] { (AppHost.GetMeasurementConverter().NormalizePrecision(AppHost.GetUserSettings().GetReductionSettings().DefaultPrecision)).ToString() });
                }
            }
            // Every entry is cast to DistanceRow to reach EndPoint, so the list must hold only
            // DistanceRow objects.
            ViewerCommands.BeginSelection();
            foreach (PointRecord5 entry in this.Rows.GetEntries())
            {
                ViewerCommands.AddPoint(entry.Point(), 0, 0);
                ViewerCommands.AddPoint(((DistanceCheck.DistanceRow)entry).EndPoint, 0, 0);
                ViewerCommands.AddLine(entry.Point(), ((DistanceRow)entry).EndPoint, 0, 0);
            }
            ViewerCommands.EndSelection();
        }
        this.SetPhase((DrawingElement.CalcResult)1);
        return true;
    }

    /// <summary>
    /// Parses one key/value line into a row. Each key is compared against a fixed set of looked-up
    /// names; keys that match none are ignored, and a repeated key overwrites the earlier value.
    /// Returns null unless both points have a ready id and are fixed.
    /// </summary>
    private DistanceCheck.DistanceRow CreateRow(string line)
    {
        DistanceCheck.DistanceRow row = new DistanceCheck.DistanceRow();
        // Both points start as new GPoint(0) objects so that the setters below can run in any key
        // order.
        row.SetPoint(new GPoint(0));
        row.EndPoint = new GPoint(0);
        ParameterBag values = IniFile.ParseRow(line, null);
        for (int i = 0; i < values.GetCount(); i++)
        {
            if (values.GetKey(i) == CacheDecoder.LookupString(1405699106))
            {
                row.Point().SetPntId(GeometryFactory.GetFormatter().ParsePointId(values.GetValue(i), (ValueFormatter.ParseOptions)61440));
            }
            else if (values.GetKey(i) == CacheDecoder.LookupString(1405699125))
            {
                row.Point().SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, values.GetValue(i), (ValueFormatter.ParseOptions)61440));
            }
            else if (values.GetKey(i) == CacheDecoder.LookupString(1405699086))
            {
                row.Point().SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, values.GetValue(i), (ValueFormatter.ParseOptions)61440));
            }
            else if (values.GetKey(i) == CacheDecoder.LookupString(1405699079))
            {
                row.Point().SetPrecision(GeometryFactory.GetFormatter().ParsePrecision(values.GetValue(i), (ValueFormatter.ParseOptions)61440));
            }
            else if (values.GetKey(i) == CacheDecoder.LookupString(1405699099))
            {
                row.EndPoint.SetPntId(GeometryFactory.GetFormatter().ParsePointId(values.GetValue(i), (ValueFormatter.ParseOptions)61440));
            }
            else if (values.GetKey(i) == CacheDecoder.LookupString(1405699182))
            {
                row.EndPoint.SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, values.GetValue(i), (ValueFormatter.ParseOptions)61440));
            }
            else if (values.GetKey(i) == CacheDecoder.LookupString(1405699175))
            {
                row.EndPoint.SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, values.GetValue(i), (ValueFormatter.ParseOptions)61440));
            }
            else if (values.GetKey(i) == CacheDecoder.LookupString(1405699192))
            {
                row.EndPoint.SetPrecision(GeometryFactory.GetFormatter().ParsePrecision(values.GetValue(i), (ValueFormatter.ParseOptions)61440));
            }
            else if (values.GetKey(i) == CacheDecoder.LookupString(1405699601))
            {
                // An insignificant parsed distance is stored as empty, matching the rule the
                // checks apply later.
                row.MeasuredDistance = GeometryFactory.GetFormatter().ParseDistance(values.GetValue(i), (ValueFormatter.ParseOptions)61440);
                if (!row.MeasuredDistance.IsSignificant())
                {
                    row.MeasuredDistance = new GDistance();
                }
            }
            else if (values.GetKey(i) == CacheDecoder.LookupString(1405699148))
            {
                // The flag is true only for one exact value string; any other value turns it off.
                if (values.GetValue(i) != CacheDecoder.LookupString(1405699136))
                {
                    row.HasDirection = false;
                }
                else
                {
                    row.HasDirection = true;
                }
            }
            else if (values.GetKey(i) == CacheDecoder.LookupString(1405699160))
            {
                // Known value strings map to kinds 2 to 7; any other value falls back to kind 1.
                if (values.GetValue(i) == CacheDecoder.LookupString(1405701036))
                {
                    row.Kind = (SelectionState)3;
                }
                else if (values.GetValue(i) == CacheDecoder.LookupString(1405701031))
                {
                    row.Kind = (SelectionState)4;
                }
                else if (values.GetValue(i) == CacheDecoder.LookupString(1405701050))
                {
                    row.Kind = (SelectionState)5;
                }
                else if (values.GetValue(i) == CacheDecoder.LookupString(1405701005))
                {
                    row.Kind = (SelectionState)7;
                }
                else if (values.GetValue(i) == CacheDecoder.LookupString(1405700992))
                {
                    row.Kind = (SelectionState)2;
                }
                else if (values.GetValue(i) == CacheDecoder.LookupString(1405701019))
                {
                    row.Kind = (SelectionState)6;
                }
                else
                {
                    row.Kind = (SelectionState)1;
                }
            }
        }
        // Both ids must be ready and both points fixed; otherwise the caller receives null and
        // treats the line as invalid.
        if (row.Point().PntId().IsReady() && row.Point().IsFixed() && row.EndPoint.PntId().IsReady() && row.EndPoint.IsFixed())
        {
            return row;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns false without changing the list when CreateRow rejects the line; otherwise the row
    /// is passed to InsertEntry with position -1.
    /// </summary>
    public bool AddRow(string line)
    {
        DistanceCheck.DistanceRow row = this.CreateRow(line);
        if (row == null)
        {
            return false;
        }
        this.Rows.InsertEntry(row, -1);
        return true;
    }

    /// <summary>
    /// An invalid path opens a file dialog, and cancelling it returns false.
    /// </summary>
    public bool LoadFile(GPathName path)
    {
        if (!GPathCommonBase.IsValid(path))
        {
            FileOpenTool openTool = new FileOpenTool(DialogBase.DialogKind.CalculationFile);
            openTool.SetTitle(ResourceStrings.ResourceText069());
            if (!openTool.ShowOpenDialog(new CodeGroup(this.GetTemplates()), null))
            {
                return false;
            }
            path = openTool.GetFileName();
        }
        using (FileHandle handle = new FileHandle(path))
        {
            // The file must carry the same type and version strings that SaveFile writes. Rows are
            // cleared only after this check passes, so a rejected file leaves the current rows
            // untouched.
            if (FileOpenDialogs.IsMatchingRecord(handle, CacheDecoder.LookupString(1405701102), CacheDecoder.LookupString(1405701119)))
            {
                this.Rows.ClearEntries();
                using (IniFile iniFile = new IniFile(path))
                {
                    if (iniFile.HasSection(CacheDecoder.LookupString(1405699517)))
                    {
                        string str = iniFile.ReadNextLine();
                        while (str != null)
                        {
                            // Reading stops at the first line that AddRow rejects. Rows read
                            // before it are kept and the load still returns true.
                            if (!this.AddRow(str))
                            {
                                break;
                            }
                            str = iniFile.ReadNextLine();
                        }
                    }
                }
                // The source path is recorded only for a file that passed the header check.
                this.SetSourcePath(path);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes the header, an empty line and the section name, then one line per row. Returns false
    /// when the dialog is cancelled, the file cannot be created or opened, or the header cannot be
    /// written.
    /// </summary>
    public bool SaveFile(GPathName path)
    {
        bool flag;
        if (!GPathCommonBase.IsValid(path))
        {
            SaveDialogHandler saveDialog = new SaveDialogHandler(DialogBase.DialogKind.CalculationFile);
            saveDialog.SetTitle(ResourceStrings.ResourceText076());
            if (!saveDialog.SaveFile(new ContentDocument(this.GetTemplates())))
            {
                return false;
            }
            path = saveDialog.GetFileName();
        }
        using (FileHandle handle = new FileHandle(path))
        {
            if (!PathUtil.CanCreateFile(handle, (FileHandle.AccessKind)2))
            {
                flag = false;
            }
            else
            {
                using (IniFile iniFile = new IniFile(path))
                {
                    if (!iniFile.Open(System.IO.FileAccess.Write))
                    {
                        flag = false;
                    }
                    else
                    {
                        // Type and version here are the same pair that LoadFile requires.
                        FileHeader header = new FileHeader();
                        header.SetFileType(CacheDecoder.LookupString(1405701102));
                        header.SetFileVersion(CacheDecoder.LookupString(1405701119));
                        if (!RecordFormat.WriteRecordHeader(iniFile, header))
                        {
                            flag = false;
                        }
                        else
                        {
                            iniFile.WriteLine(string.Empty);
                            iniFile.WriteSection(CacheDecoder.LookupString(1405699517));
                            for (int i = 0; i < this.Rows.GetCount(); i++)
                            {
                                DistanceCheck.DistanceRow row = this.Rows.GetEntries()[i] as DistanceCheck.DistanceRow;
                                // Each line is built from the start point part, the end point part
                                // and the distance part. A precision is appended to a point part
                                // only when it is set.
                                string s = string.Format(CacheDecoder.LookupString(1405701071), new object[] { GeometryFactory.GetFormatter().Format(row.Point().PntId(), (ValueFormatter.FormatOptions)1), GeometryFactory.GetFormatter().Format(row.Point().GetCoordinateA()), GeometryFactory.GetFormatter().Format(row.Point().GetCoordinateB()) });
                                if (ValidationRules.IsPrecisionSet(row.Point().GetPrecision()))
                                {
                                    s = string.Concat(s, string.Format(CacheDecoder.LookupString(1405700908), row.Point().GetPrecision()));
                                }
                                string str = string.Format(CacheDecoder.LookupString(1405700925), new object[] { GeometryFactory.GetFormatter().Format(row.EndPoint.PntId(), (ValueFormatter.FormatOptions)1), GeometryFactory.GetFormatter().Format(row.EndPoint.GetCoordinateA()), GeometryFactory.GetFormatter().Format(row.EndPoint.GetCoordinateB()) });
                                if (ValidationRules.IsPrecisionSet(row.EndPoint.GetPrecision()))
                                {
                                    str = string.Concat(str, string.Format(CacheDecoder.LookupString(1405700867), row.EndPoint.GetPrecision()));
                                }
                                // Saves the calculated distance from the last check run. Measured
                                // distance and error are appended only when a measurement is
                                // ready.
                                string str1 = string.Format(CacheDecoder.LookupString(1405700972), GeometryFactory.GetFormatter().Format(row.CalculatedDistance));
                                if (row.MeasuredDistance.IsReady())
                                {
                                    str1 = string.Concat(str1, string.Format(CacheDecoder.LookupString(1405700984), GeometryFactory.GetFormatter().Format(row.MeasuredDistance), GeometryFactory.GetFormatter().Format(row.DistanceError2)));
                                }
                                // Direction and kind are written only when HasDirection is true;
                                // kind 3 and unknown kinds produce the same appended string.
                                if (row.HasDirection)
                                {
                                    string str2 = string.Format(CacheDecoder.LookupString(1405700929), Array.Empty<object>());
                                    if (row.Kind == (SelectionState)3)
                                    {
                                        str2 = string.Concat(str2, CacheDecoder.LookupString(1405700783));
                                    }
                                    else if (row.Kind == (SelectionState)2)
                                    {
                                        str2 = string.Concat(str2, CacheDecoder.LookupString(1405700992));
                                    }
                                    else if (row.Kind == (SelectionState)4)
                                    {
                                        str2 = string.Concat(str2, CacheDecoder.LookupString(1405701031));
                                    }
                                    else if (row.Kind == (SelectionState)5)
                                    {
                                        str2 = string.Concat(str2, CacheDecoder.LookupString(1405701050));
                                    }
                                    else if (row.Kind == (SelectionState)7)
                                    {
                                        str2 = string.Concat(str2, CacheDecoder.LookupString(1405701005));
                                    }
                                    else if (row.Kind == (SelectionState)6)
                                    {
                                        str2 = string.Concat(str2, CacheDecoder.LookupString(1405701019));
                                    }
                                    else
                                    {
                                        str2 = string.Concat(str2, CacheDecoder.LookupString(1405700783));
                                    }
                                    str1 = string.Concat(str1, str2);
                                }
                                // The tolerance is written only when it is ready, so a row whose
                                // tolerance was stored as empty has none in the file.
                                if (row.Tolerance.IsReady())
                                {
                                    str1 = string.Concat(str1, string.Format(CacheDecoder.LookupString(1405700770), GeometryFactory.GetFormatter().Format(row.Tolerance)));
                                }
                                iniFile.WriteLine(s + str + str1);
                            }
                            this.SetSourcePath(path);
                            flag = true;
                        }
                    }
                }
            }
        }
        return flag;
    }

    /// <summary>
    /// Passes every row's points through the recorder's point matching. The start point is matched
    /// through a local and written back; EndPoint is matched in place by reference, and only when
    /// it is set and fixed.
    /// </summary>
    public void SnapPoints(PointRecorder2 recorder)
    {
        // Adds flag bit 2 to the recorder's existing flags before any point is matched.
        recorder.SetFlags(recorder.GetFlags4() | (PointRecorder2.RecordFlags)2);
        foreach (PointRecord5 entry in this.Rows.GetEntries())
        {
            DistanceCheck.DistanceRow row = entry as DistanceCheck.DistanceRow;
            GPoint gPoint = entry.Point();
            // Match result 5 ends the whole loop at once, before this start point is written back,
            // so the rows after it are not processed.
            if (recorder.MatchPoint(ref gPoint, null) == (PointRecorder2.MatchResult)5)
            {
                break;
            }
            entry.SetPoint(gPoint);
            if (row.EndPoint != null && row.EndPoint.IsFixed() && recorder.MatchPoint(ref row.EndPoint, null) == (PointRecorder2.MatchResult)5)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Typed access to the entry list; GetRow casts the entry, so it returns null for an entry that
    /// is not a DistanceRow.
    /// </summary>
    [System.Reflection.DefaultMember("Item")]
    public sealed class DistanceRowList : EntryCollection
    {
        public DistanceRow GetRow(int index)
        {
            return this.GetEntries()[index] as DistanceCheck.DistanceRow;
        }

        /// <summary>
        /// Turns n chain rows into n-1 segment rows: segment i-1 is a clone of row i whose start is
        /// row i-1's point and whose end is row i's point. An empty list or a single row gives no
        /// segments.
        /// </summary>
        public List<DistanceCheck.DistanceRow> GetSegments()
        {
            List<DistanceCheck.DistanceRow> segments = new List<DistanceCheck.DistanceRow>();
            for (int i = 1; i < this.GetSize(); i++)
            {
                DistanceCheck.DistanceRow segment = this.GetRow(i).Clone();
                segment.SetPoint(this.GetRow(i - 1).Point().GetTypedItem());
                segment.EndPoint = this.GetRow(i).Point().GetTypedItem();
                segments.Add(segment);
            }
            return segments;
        }
    }


    /// <summary>
    /// Precision options for the check: a default precision from the user's reduction settings, or
    /// a custom precision given as a SelectionState.
    /// </summary>
    public sealed class CalcSettings
    {
        /// <summary>
        /// When set, the default precision overrides every other precision choice in both checks.
        /// </summary>
        private bool useDefaultPrecision;

        /// <summary>
        /// Applies customPrecision in chain mode; CheckChain also copies it onto each row's
        /// HasDirection.
        /// </summary>
        private bool useCustomPrecision;

        private SelectionState customPrecision;

        public GPoint ReferencePoint = new GPoint(0);

        public CalcSettings()
        {
        }

        public bool UseDefaultPrecision()
        {
            return this.useDefaultPrecision;
        }

        public void SetUseDefaultPrecision(bool value)
        {
            this.useDefaultPrecision = value;
        }

        public bool UseCustomPrecision()
        {
            return this.useCustomPrecision;
        }

        public void SetUseCustomPrecision(bool value)
        {
            this.useCustomPrecision = value;
        }

        public SelectionState CustomPrecision()
        {
            return this.customPrecision;
        }

        public void SetCustomPrecision(SelectionState value)
        {
            this.customPrecision = value;
        }
    }
}
