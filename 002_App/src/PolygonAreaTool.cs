/*
 * Computes the area and perimeter of a closed outline whose flagged points make the outline follow
 * a circular arc. It then reports and draws the result, and reads and writes the outline as a
 * sectioned IniFile. The Points list is the shared state: LoadFrom fills it, ProcessCore reads it
 * and stores each segment's length on the point that ends the segment, and WriteReport and SaveTo
 * write those lengths out. ProcessCore starts from the signed polygon area of all points. For each
 * flagged point, it swaps the triangle that point forms with its two neighbours for the circular
 * segment through those three points.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

/// <summary>
/// Calculation of areas of irregular shapes.
/// </summary>
internal sealed class PolygonAreaTool : DrawingElement
{
    /// <summary>
    /// List of file types.
    /// </summary>
    static public List<FieldDescriptor> Descriptors;

    /// <summary>
    /// Number and text returned by GetIndex and GetText; the text also heads the report record.
    /// </summary>
    private readonly int mc_MetaNumber = 95;
    private readonly string mc_MetaName = Messages.Message001();

    /// <summary>
    /// Title and subtitle are loaded and saved with the file and appear in the report, the default
    /// save name and the view.
    /// </summary>
    public ReportInfo Report = new ReportInfo();
    public ResultTotals Totals = new ResultTotals();
    public MeasuredPointList Points = new MeasuredPointList();

    public PolygonAreaTool()
    {
    }

    public override int GetIndex()  { return mc_MetaNumber; }
    public override string GetText()  { return mc_MetaName; }

    static public List<FieldDescriptor> GetDescriptors()
    {
        // Built on first use and kept in a static list that all instances share; its single file
        // type is used by both the open and the save dialog.
        if (Descriptors == null)
        {
            Descriptors = new();
            FieldDescriptor fileType = new();
            fileType.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405699616) });
            fileType.SetPrefix(ResourceStrings.ResourceText002());
            Descriptors.Add(fileType);
        }
        return Descriptors;
    }

    /// <summary>
    /// Clears the internal state of object.
    /// </summary>
    public override void ClearInput()
    {
        // Only the points are removed; Report and Totals keep their values until the next load or
        // calculation.
        Points.ClearEntries();
    }

    #region Private methods

    /// <summary>
    /// Shoelace area: half the sum of (x1 - x2)(y1 + y2) over every edge, with the last point
    /// joining the first. For (0,0), (1,0), (1,1), (0,1) the terms are 0, 0, 2 and 0, so the area
    /// is 1; the same points in the opposite order give -1, so the sign follows the direction of
    /// travel. Fewer than three points return false with area 0.
    /// </summary>
    private bool PolygonArea(MeasuredPointList p_Data, ref double p_Area)
    {
        p_Area = 0;

        if (p_Data.GetCount() < 3)
            return false;

        // Goes along the points and compute total area. Initial points is added to the end of the path.
        for (int i = 0; i < p_Data.GetCount(); i++)
        {
            MeasuredPoint t_Pnt1 = p_Data.GetPoint(i);
            MeasuredPoint t_Pnt2;

            if (i == p_Data.GetCount() - 1)
                t_Pnt2 = p_Data.GetPoint(0);
            else
                t_Pnt2 = p_Data.GetPoint(i + 1);

            p_Area = p_Area + ((t_Pnt1.Point().GetXValue() - t_Pnt2.Point().GetXValue()) *
                (t_Pnt1.Point().GetYValue() + t_Pnt2.Point().GetYValue()));
        }

        p_Area = p_Area / 2;

        return true;
    }

    /// <summary>
    /// Computation of areas different from 3 adjacently length points.
    /// </summary>
    private bool CircleArea(KeyBinding2 p_Binding, MeasuredPointList p_Data, ref double p_Area, ref double p_Length)
    {
        p_Area = 0;
        p_Length = 0;

        GPoint t_Center;
        GDistance t_Radius;
        // The first three points of p_Data define the circle; when TryCircumcenter finds none, the
        // method fails with area and length 0.
        if (GeometryOps.TryCircumcenter(this, p_Binding, p_Data.GetPoint(0).Point(), p_Data.GetPoint(1).Point(), p_Data.GetPoint(2).Point(),
            out t_Center, out t_Radius) == false)
            return false;

        GAngle t_Angle1;
        GAngle t_Angle2;
        GAngle t_Angle3;

        t_Angle1 = GeometryOps.Bearing(t_Center, p_Data.GetPoint(0).Point(), CalcOptions.None);
        t_Angle2 = GeometryOps.Bearing(t_Center, p_Data.GetPoint(1).Point(), CalcOptions.None);
        t_Angle3 = GeometryOps.Bearing(t_Center, p_Data.GetPoint(2).Point(), CalcOptions.None);

        if (!t_Angle1.IsDefined() || !t_Angle2.IsDefined() || !t_Angle3.IsDefined())
            return false;

        // Orders the bearings so the arc runs upward from t_Angle1 to t_Angle3 and passes
        // t_Angle2. Bearings are used as radians here, since their difference goes into Math.Sin
        // and 2π is added to wrap around.
        if (t_Angle1 > t_Angle3)
        {
            // Area get by the other side, switched values are corrected.
            GAngle t_TmpAngle = t_Angle1;
            t_Angle1 = t_Angle3;
            t_Angle3 = t_TmpAngle;
        }

        // If the middle bearing lies outside that range, the arc runs the other way. Example:
        // bearings 0.5, 6.0 and 1.0 give t_Angle1 0.5 and t_Angle3 1.0, and 6.0 lies outside, so
        // the arc goes from 1.0 to 0.5 + 2π ≈ 6.78 and spans ≈ 5.78.
        if (t_Angle2 < t_Angle1 || t_Angle2 > t_Angle3)
        {
            // Area get by the other side, switched values are corrected.
            GAngle t_TmpAngle = t_Angle1;
            t_Angle1 = t_Angle3;
            t_Angle3 = t_TmpAngle + (GAngle)(2 * Math.PI);
        }

        GAngle t_AngleDif = t_Angle3 - t_Angle1;

        // Circular segment between chord and arc: r²/2 · (θ − sin θ), with arc length θ·r. For r =
        // 1 and a half circle (θ = π), the area is π/2 and the length π.
        p_Area = MathUtil.Square((double)t_Radius) / 2 * ((double)t_AngleDif - Math.Sin((double)t_AngleDif));
        p_Length = ((double)t_AngleDif) * ((double)t_Radius);

        return true;
    }
    #endregion

    protected override bool ProcessCore(KeyBinding2 p_Binding)
    {
        // Totals are reset first, so a failed run leaves zero area and distance rather than the
        // previous result.
        Totals.SetArea((GArea)0d);
        Totals.SetDistance((GDistance)0d);

        if (Points.GetCount() < 3)
        {
            SetPhase(CalcResult.InsufficientData);
            return false;
        }

        // A flagged first point is rejected with an error message and the Error phase.
        if (Points.GetPoint(0).IsFlagged())
        {
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString004(), null, null, MessageOptions.None);
            SetPhase(CalcResult.Error);
            return false;
        }

        int i;
        MeasuredPoint t_Pnt;
        MeasuredPoint t_Pnt2;

        double t_Sum = 0;
        double t_TotalLength = 0;

        // Computes area that belongs to a multi-segment.
        PolygonArea(Points, ref t_Sum);

        // Computation of total length and also total length of multisegments.
        for (i = 0; i < Points.GetCount(); i++)
        {
            t_Pnt = Points.GetPoint(i);

            if (i == Points.GetCount() - 1)
                t_Pnt2 = Points.GetPoint(0);
            else
                t_Pnt2 = Points.GetPoint(i + 1);

            // Straight length from point i to the next, with the last point joining point 0.
            double t_Length = Math.Sqrt(
                MathUtil.Square(t_Pnt2.Point().GetXValue() - t_Pnt.Point().GetXValue()) +
                MathUtil.Square(t_Pnt2.Point().GetYValue() - t_Pnt.Point().GetYValue()));

            // Straight lengths count only when neither end is flagged; a segment touching a
            // flagged point is covered by the arc length added below. The length is stored on the
            // point that ends the segment, so point 0 receives the closing segment's length.
            if (!t_Pnt.IsFlagged() && !t_Pnt2.IsFlagged())
            {
                t_TotalLength = t_TotalLength + t_Length;
                t_Pnt2.SegmentDistance = (GDistance)t_Length;
            }

            // Two consecutive flagged points stop the calculation with an error message.
            if (t_Pnt.IsFlagged() && t_Pnt2.IsFlagged())
            {
                AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString005(), null, null, MessageOptions.None);
                SetPhase(CalcResult.Error);
                return false;
            }

            // Procesed only for curved segments.
            if (Points.GetPoint(i).IsFlagged())
            {
                // Prepare matrix with three members.
                MeasuredPointList t_TmpData = new MeasuredPointList();

                // Collects the neighbours i-1, i and i+1, wrapping at both ends: with five points,
                // i = 0 gives 4, 0, 1 and i = 4 gives 3, 4, 0.
                for (int j = 0; j < 3; j++)
                {
                    // Detection bypass with check of transition.
                    if (i + j - 1 < 0)
                        t_TmpData.InsertEntry(Points.GetPoint(Points.GetCount() - 1), -1);
                    else
                        t_TmpData.InsertEntry(Points.GetPoint((i + j - 1) % Points.GetCount()), -1);
                }

                // Signed area of the triangle i-1, i, i+1, with the same sign convention as t_Sum.
                // Subtracting it leaves the outline's area with the chord from i-1 to i+1 in place
                // of the two edges through i.
                double t_CurveAreaSigned = 0;

                // For the curved segment it is necessary to find area spanned between the multi-segment and the curve.
                if (PolygonArea(t_TmpData, ref t_CurveAreaSigned) == false)
                {
                    SetPhase(CalcResult.Error);
                    return false;
                }

                double t_CurveArea = 0;
                double t_CurveLength = 0;

                if (CircleArea(p_Binding, t_TmpData, ref t_CurveArea, ref t_CurveLength) == false)
                {
                    SetPhase(CalcResult.Error);
                    return false;
                }
                else
                {
                    // The segment area gets the triangle's sign, so it is added on the same side
                    // from which the triangle was removed.
                    t_CurveArea = Math.Abs(t_CurveArea) * Math.Sign(t_CurveAreaSigned);

                    // Computes the area as if it was multi-segment (larger or smaller area).
                    t_Sum = t_Sum - t_CurveAreaSigned + t_CurveArea;
                    // The arc length stands in for the two straight edges skipped above and is
                    // stored on point i + 1, where the arc ends.
                    t_TotalLength = t_TotalLength + t_CurveLength;

                    Points.GetPoint((i + 1) % Points.GetCount()).SegmentDistance = (GDistance)t_CurveLength;
                }
            }
        }

        // Taking the absolute value makes the result the same whether the points run clockwise or
        // counter-clockwise.
        Totals.SetArea((GArea)Math.Abs(t_Sum));
        Totals.SetDistance((GDistance)t_TotalLength);

        SetPhase(CalcResult.Success);

        // The report and the view are produced only after a successful calculation.
        WriteReport();
        DisplayResults();

        return true;
    }

    private bool WriteReport()
    {
        SetReference(new PointRecorder(this));
        GetReference().BeginRecord(GetText());

        string t_Title = string.Format(Messages.Message005(), Report.GetTitle());
        if (!string.IsNullOrEmpty(Report.GetSubtitle()))
            t_Title = t_Title + CacheDecoder.LookupString(1405699643) + string.Format(Messages.Message006(), Report.GetSubtitle());

        GetReference().WriteRaw(t_Title, ActionMode.Normal);
        GetReference().TryWriteRow((ColumnDescriptor)Messages.Message004(), null);
        GetReference().SetFieldKind(ColumnKind.PointId, global::ColumnKind.PntId, null);
        GetReference().SetFieldKind(ColumnKind.CoordX, global::ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(ColumnKind.CoordY, global::ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(ColumnKind.Prec, global::ColumnKind.Prec, null);
        GetReference().SetFieldKind(ColumnKind.Distance, global::ColumnKind.Distance, null);
        GetReference().SetFieldKind(ColumnKind.Text, global::ColumnKind.Text, null);
        GetReference().SetFieldOrder(5, 10, null);
        GetReference().WriteRecords(ActionMode.Normal);

        // The first point closes the outline at the end.
        for (int i = 0; i <= Points.GetCount(); i++)
        {
            MeasuredPoint t_Pnt;
            // The loop runs Count + 1 times, so point 0 appears again as the last row and closes
            // the outline.
            if (i < Points.GetCount())
                t_Pnt = Points.GetPoint(i);
            else
                t_Pnt = Points.GetPoint(0);

            GetReference().AddMeasurement(t_Pnt.Point(), SurveyTable.UpdateMode.Default);
            // The first row has no distance; every later row shows the length of the segment
            // ending at that point, and the repeated point 0 shows the closing segment's length.
            if (i > 0)
                GetReference().SetValue(ColumnKind.Distance, t_Pnt.SegmentDistance);
            if (t_Pnt.IsFlagged())
                GetReference().SetValue(ColumnKind.Text, Messages.Message002());

            GetReference().FlushRecords(null);
        }

        GetReference().WriteTrailer(ActionMode.Normal);

        TextTable t_Table = new TextTable();
        // Area and distance come from Totals as set by ProcessCore and are formatted with the
        // recorder's translator.
        t_Table.AddEntry(Messages.Message003(), GetReference().GetTranslator().Format(Totals.GetArea()), DataType.Area, CellFlags.Highlighted);
        t_Table.AddEntry(Messages.Message007(), GetReference().GetTranslator().Format(Totals.GetDistance()), DataType.Distance, CellFlags.Highlighted);
        GetReference().ApplyLayout(t_Table, FormatOptions.None);

        return true;
    }

    private void DisplayResults()
    {
        ViewerCommands.BeginSelection();
        ViewerCommands.AddTextLabel(Report.GetTitle(), ViewerCommands.LabelAlignment.Default);
        ViewerCommands.AddTextLabel(Report.GetSubtitle(), ViewerCommands.LabelAlignment.Default);

        ViewerCommands.LabelAlignment t_Alignment = ViewerCommands.LabelAlignment.Default;
        for (int i = 0; i < Points.GetCount(); i++)
        {
            ViewerCommands.AddPoint(Points.GetPoint(i).Point(), t_Alignment, ViewerCommands.LabelPlacement.Default);
            if (i > 0)
                ViewerCommands.AddLine(Points.GetPoint(i - 1).Point(), Points.GetPoint(i).Point(), t_Alignment, ViewerCommands.LabelPlacement.Default);
        }

        // Called only after ProcessCore has found at least three points; this line closes the
        // outline from the last point back to the first.
        ViewerCommands.AddLine(Points.GetPoint(Points.GetCount() - 1).Point(), Points.GetPoint(0).Point(), t_Alignment, ViewerCommands.LabelPlacement.Default);
        ViewerCommands.EndSelection();
    }

    private static MeasuredPoint ParsePoint(string p_Line)
    {
        // Each key of the parsed row selects which value is parsed: id, X, Y, precision or segment
        // distance. Unknown keys are ignored.
        MeasuredPoint t_Pnt = new MeasuredPoint();
        t_Pnt.SetPoint(new GPoint(GDataObject.CreationOptions.Default));

        ParameterBag t_Params = IniFile.ParseRow(p_Line, null);
        for (int i = 0; i < t_Params.GetCount(); i++)
        {
            if (t_Params.GetKey(i) == CacheDecoder.LookupString(1405699596))
                t_Pnt.Point().SetPntId(GeometryFactory.GetFormatter().ParsePointId(t_Params.GetValue(i), ValueFormatter.ParseOptions.Lenient));
            else if (t_Params.GetKey(i) == CacheDecoder.LookupString(1405707203))
                t_Pnt.Point().SetX(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeX, t_Params.GetValue(i), ValueFormatter.ParseOptions.Lenient));
            else if (t_Params.GetKey(i) == CacheDecoder.LookupString(1405699590))
                t_Pnt.Point().SetY(GeometryFactory.GetFormatter().ParseCoordinate(GCoordinate.CoordinateType.TypeY, t_Params.GetValue(i), ValueFormatter.ParseOptions.Lenient));
            else if (t_Params.GetKey(i) == CacheDecoder.LookupString(1405699614))
                t_Pnt.Point().SetPrecision(GeometryFactory.GetFormatter().ParsePrecision(t_Params.GetValue(i), ValueFormatter.ParseOptions.Lenient));
            else if (t_Params.GetKey(i) == CacheDecoder.LookupString(1405699601))
                t_Pnt.SegmentDistance = GeometryFactory.GetFormatter().ParseDistance(t_Params.GetValue(i), ValueFormatter.ParseOptions.Lenient);
        }

        // A point counts only with a ready id and a fixed position; otherwise null is returned,
        // which ends reading in LoadFrom.
        if (t_Pnt.Point().PntId().IsReady() && t_Pnt.Point().IsFixed())
            return t_Pnt;

        return null;
    }

    /// <summary>
    /// Loading data from a file.
    /// </summary>
    [MarkerAttribute(2)]
    public bool LoadFrom(GPathName p_Name)
    {
        // Shows a dialog for reading a file with data.
        if (!GPathCommonBase.CommonUpdatePath(p_Name))
        {
            // The user is asked for a file only when CommonUpdatePath rejects p_Name; cancelling
            // returns false with the points unchanged.
            FileOpenTool t_PromptForReadData = new FileOpenTool(DialogBase.DialogKind.CalculationFile);
            t_PromptForReadData.SetTitle(ResourceStrings.ResourceText067());
            CodeGroup t_FileTypes = new CodeGroup(GetDescriptors());
            if (!t_PromptForReadData.ShowOpenDialog(t_FileTypes, null))
                return false;
            p_Name = t_PromptForReadData.GetFileName();
        }

        using (FileHandle t_File = new FileHandle(p_Name))
        {
            // The file's header must match the expected type and version; otherwise false is
            // returned, and the current points, title and source path are kept.
            if (FileOpenDialogs.IsMatchingRecord(t_File, CacheDecoder.LookupString(1405699684), CacheDecoder.LookupString(1405699707)))
            {
                // Deleting of previous points.
                Points.ClearEntries();

                using (IniFile t_Doc = new IniFile(p_Name))
                {
                    Report.SetTitle(t_Doc.FindValue(CacheDecoder.LookupString(1405699652), CacheDecoder.LookupString(1405699675), string.Empty));
                    Report.SetSubtitle(t_Doc.FindValue(CacheDecoder.LookupString(1405699652), CacheDecoder.LookupString(1405699502), string.Empty));
                    if (t_Doc.HasSection(CacheDecoder.LookupString(1405699517)))
                    {
                        string t_FoundString;
                        while ((t_FoundString = t_Doc.ReadNextLine()) != null)
                        {
                            MeasuredPoint t_Pnt = ParsePoint(t_FoundString);
                            // Reading stops at the first line that is not a usable point; the
                            // points read before it are kept.
                            if (t_Pnt == null)
                                break;

                            // The row is parsed again to look for the flag key and value, both
                            // compared in upper case; ProcessCore treats a flagged point as the
                            // middle of an arc.
                            ParameterBag t_StringsList = IniFile.ParseRow(t_FoundString, null);
                            for (int i = 0; i < t_StringsList.GetCount(); i++)
                            {
                                if (t_StringsList.GetKey(i).ToUpper() == CacheDecoder.LookupString(1405699504) &&
                                    t_StringsList.GetValue(i).ToUpper() == CacheDecoder.LookupString(1405699467))
                                    t_Pnt.SetFlagged(true);
                            }

                            Points.InsertEntry(t_Pnt, -1);
                        }
                    }
                }

                // The loaded path becomes the default for a later SaveTo.
                SetSourcePath(p_Name);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Saving data into files.
    /// </summary>
    [MarkerAttribute(2)]
    public bool SaveTo(GPathName p_Name, ContentBox p_SaveMode)
    {
        // A p_Name that CommonUpdatePath rejects falls back to the path last loaded or saved.
        if (!GPathCommonBase.CommonUpdatePath(p_Name))
            p_Name = GetSourcePath();

        // Without the Silent bit the save dialog is always shown; it proposes the title joined
        // with the subtitle when there is still no usable path.
        if ((p_SaveMode & ContentBox.Silent) == 0)
        {
            // Shows a dialog for writing a file with data.
            if (!GPathCommonBase.CommonUpdatePath(p_Name))
            {
                string t_DefaultName = Report.GetTitle();
                if (!string.IsNullOrEmpty(Report.GetSubtitle()))
                    t_DefaultName = t_DefaultName + CacheDecoder.LookupString(1405699485) + Report.GetSubtitle();
                p_Name = new GPathName(t_DefaultName);
            }

            SaveDialogHandler t_PromptForWriteData = new SaveDialogHandler(DialogBase.DialogKind.CalculationFile);
            t_PromptForWriteData.SetTitle(ResourceStrings.ResourceText074());
            t_PromptForWriteData.SetFileName(p_Name);
            if (!t_PromptForWriteData.SaveFile(new ContentDocument(GetDescriptors())))
                return false;
            p_Name = t_PromptForWriteData.GetFileName();
        }

        using (FileHandle t_File = new FileHandle(p_Name))
        {
            // With the Overwrite bit the file must already exist; otherwise it must be creatable
            // for writing. Either failure returns false before anything is written.
            if ((p_SaveMode & ContentBox.Overwrite) != 0)
            {
                if (!t_File.Exists())
                    return false;
            }
            else if (!PathUtil.CanCreateFile(t_File, FileHandle.AccessKind.Write))
                return false;

            // Writing itself.
            using (IniFile t_Doc = new IniFile(p_Name))
            {
                if (!t_Doc.Open(FileAccess.Write))
                    return false;

                FileHeader t_Header = new FileHeader();
                t_Header.SetFileType(CacheDecoder.LookupString(1405699684));
                t_Header.SetFileVersion(CacheDecoder.LookupString(1405699707));
                if (!RecordFormat.WriteRecordHeader(t_Doc, t_Header))
                    return false;

                // Writing of basic definition.
                t_Doc.WriteLine(string.Empty);
                t_Doc.WriteSection(CacheDecoder.LookupString(1405699652));
                t_Doc.WriteLine(CacheDecoder.LookupString(1405699675), Report.GetTitle());
                t_Doc.WriteLine(CacheDecoder.LookupString(1405699502), Report.GetSubtitle());
                t_Doc.WriteLine(string.Empty);

                // Storing points of the border.
                t_Doc.WriteSection(CacheDecoder.LookupString(1405699517));
                for (int i = 0; i < Points.GetCount(); i++)
                {
                    MeasuredPoint t_Pnt = Points.GetPoint(i);
                    string t_Line = RecordFormat.FormatPoint(t_Pnt.Point());
                    // A segment distance is written only when it is ready, and flagged points get
                    // a flag marker, so LoadFrom can restore both.
                    if (t_Pnt.SegmentDistance.IsReady())
                        t_Line += string.Format(CacheDecoder.LookupString(1405699477), GeometryFactory.GetFormatter().Format(t_Pnt.SegmentDistance));
                    if (t_Pnt.IsFlagged())
                        t_Line += string.Format(CacheDecoder.LookupString(1405699557));

                    t_Doc.WriteLine(t_Line);
                }
            }

            SetSourcePath(p_Name);
            return true;
        }
    }

    public void ProcessPoints(PointRecorder2 p_Mx)
    {
        // Adds the Z coordinate flag to the recorder's current flags before matching.
        p_Mx.SetFlags(p_Mx.GetFlags4() | PointRecorder2.RecordFlags.ZCoordinate);

        foreach (PointRecord5 t_Pnt in Points.GetEntries())
        {
            GPoint t_Point = t_Pnt.Point();
            // On AllPointsOutsideArea the method stops: that point and the rest keep their old
            // geometry, while earlier points keep the matched one.
            if (p_Mx.MatchPoint(ref t_Point, null) == PointRecorder2.MatchResult.AllPointsOutsideArea)
                return;
            t_Pnt.SetPoint(t_Point);
        }
    }

    public sealed class ResultTotals
    {
        private GArea mv_Area;
        private GDistance mv_Distance;

        public ResultTotals()
        {
        }

        public GArea GetArea()
        {
            return mv_Area;
        }

        public void SetArea(GArea p_Area)
        {
            mv_Area = p_Area;
        }

        public GDistance GetDistance()
        {
            return mv_Distance;
        }

        public void SetDistance(GDistance p_Distance)
        {
            mv_Distance = p_Distance;
        }
    }

    public sealed class MeasuredPoint : PointRecord5
    {
        private bool mv_Flagged;
        /// <summary>
        /// Length of the segment that ends at this point, straight or arc. ProcessCore sets it, and
        /// it is also read from and written to the file.
        /// </summary>
        public GDistance SegmentDistance;

        public MeasuredPoint()
        {
        }

        public bool IsFlagged()
        {
            return mv_Flagged;
        }

        public void SetFlagged(bool p_Flagged)
        {
            mv_Flagged = p_Flagged;
        }
    }

    public sealed class MeasuredPointList : EntryCollection
    {
        public MeasuredPointList()
        {
        }

        public MeasuredPoint GetPoint(int p_Index)
        {
            // The cast throws InvalidCastException when an entry is not a MeasuredPoint.
            return (MeasuredPoint)GetEntries()[p_Index];
        }
    }

    public sealed class ReportInfo
    {
        private string mv_Title;
        private string mv_Subtitle;

        public ReportInfo()
        {
        }

        public string GetTitle()
        {
            return mv_Title;
        }

        public void SetTitle(string p_Title)
        {
            mv_Title = p_Title;
        }

        public string GetSubtitle()
        {
            return mv_Subtitle;
        }

        public void SetSubtitle(string p_Subtitle)
        {
            mv_Subtitle = p_Subtitle;
        }
    }

    /// <summary>
    /// Column indices for the report fields bound in WriteReport.
    /// </summary>
    private enum ColumnKind : int
    {
        PointId = 0,
        CoordX = 1,
        CoordY = 2,
        Prec = 3,
        Distance = 4,
        Text = 5,
    }
}
