/*
 * Compares point positions with reference positions and sorts each difference into tolerance
 * classes. EvaluateLeg does the arithmetic for one pair, filling a LegResult and bumping counters
 * on a shared ChartLabelBuilder. ApplyTolerance must run first, because it writes that pair's
 * tolerance into GraphOptions. ProcessTraverse labels the visible points of a calibration
 * transform, CalculateLeg checks one pair and writes a leg report, and RunClosureReport walks a
 * data source, matches each point by id or against its own swapped geometry, and writes a filtered
 * comparison table with an average row. GraphOptions flags and tolerance are changed along the
 * way.
 */
using System;
using System.Linq;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed partial class TraverseProcessor : SourceSearchBase
{
    public TraverseProcessor()
    {
    }

    /// <summary>
    /// Two ratio values; 2.5 equals the fallback ratio EvaluateLeg starts from. Readonly fixes only
    /// the array reference, not its elements.
    /// </summary>
    public static readonly double[] DefaultRatios = new double[] { 2.0, 2.5 };

    /// <summary>
    /// Fills result with the horizontal bearing and distance, the end-minus-start deltas, the
    /// normalised errors and a class, and returns that class, which is also kept in result. Each
    /// call that gets past the variance check raises the running maximum and one of three counters
    /// on stats, so a caller that shares stats across legs gets totals for all of them. The
    /// tolerance must already be in options, which ApplyTolerance provides.
    /// </summary>
    private static LegOutcome EvaluateLeg(IFullPointRecord start, IFullPointRecord end, GraphOptions options, ChartLabelBuilder stats, LegResult result)
    {
        double sxy;
        double ratio;
        GDistance distance;
        double sx, sy;
        GAngle bearing;

        GeometryOps.TryBearingAndDistance(start, end, out bearing, out distance, CalcOptions.Horizontal);
        // When the points are less than 0.001 apart, the bearing is replaced by the default angle;
        // the distance is kept as computed.
        if (distance < 0.001)
            bearing = default(GAngle);
        result.SetDistance(distance);
        result.SetBearing(bearing);

        // Deltas run from start to end, so callers passing (tested, reference) get reference minus
        // tested; e.g. start X 100.00 and end X 100.03 give DeltaX 0.03.
        result.SetDeltaX(new GCoordinate(GCoordinate.CoordinateType.TypeX, end.GetCoordinateA() - start.GetCoordinateA()));
        result.SetDeltaY(new GCoordinate(GCoordinate.CoordinateType.TypeY, end.GetCoordinateB() - start.GetCoordinateB()));
        // The Z delta is computed only when both points have a third coordinate; otherwise a TypeZ
        // coordinate built without a value is stored.
        if (start.HasCoordinateC() && end.HasCoordinateC())
        {
            result.SetDeltaZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ, end.GetCoordinateC() - start.GetCoordinateC()));
        }
        else
        {
            result.SetDeltaZ(new GCoordinate(GCoordinate.CoordinateType.TypeZ));
        }

        // Starts as LocateNormal, which stands when sxy ends up under the tolerance.
        result.SetOutcome(LegOutcome.LocateNormal);
        // The fallback ratio 2.5 is replaced by the ratio from options.
        ratio = 2.5;
        if (options is not null)
            ratio = options.GetRatio();

        // A variance within 1e-8 of zero would make the divisions below blow up. The leg is
        // therefore reported and returned as VarianceTooSmall, with no corrections, no closure
        // error and no counter changes.
        if (MathUtil.IsNearZero(options.GetVariance(), 0.00000001))
        {
            ItemUpdater.ReportError(ErrorIds.ZeroVariance());
            result.SetOutcome(LegOutcome.VarianceTooSmall);
            return result.GetOutcome();
        }

        // Each error is a squared delta divided by the variance, under a root; sxy takes the mean
        // of the two squared deltas. With dx 0.03, dy 0.04 and variance 1: sx 0.03, sy 0.04, sxy =
        // sqrt(0.5 × 0.0025) ≈ 0.0354.
        sx = Math.Sqrt(MathUtil.Square(result.GetDeltaX()) / options.GetVariance());
        sy = Math.Sqrt(MathUtil.Square(result.GetDeltaY()) / options.GetVariance());
        sxy = Math.Sqrt(0.5 * (MathUtil.Square(result.GetDeltaX()) +
                               MathUtil.Square(result.GetDeltaY())) / options.GetVariance());

        // BaseX keeps the largest sxy seen over every leg evaluated with this stats object.
        if (sxy > stats.GetBaseX())
        {
            stats.SetBaseX(sxy);
        }

        // There are three classes, with tolerance t and ratio r. sxy < t stays LocateNormal
        // (HighCount), t ≤ sxy < r·t is AboveTolerance (MediumCount), and anything else is
        // ExcludedPoint (LowCount). With t 0.02 and r 2.5 the bounds are 0.02 and 0.05, so sxy
        // 0.0354 is AboveTolerance.
        if (sxy < options.GetTolerance())
        {
            stats.SetHighCount(stats.GetHighCount() + 1);
        }
        else if (sxy >= options.GetTolerance() && sxy < ratio * options.GetTolerance())
        {
            result.SetOutcome(LegOutcome.AboveTolerance);
            stats.SetMediumCount(stats.GetMediumCount() + 1);
        }
        else
        {
            result.SetOutcome(LegOutcome.ExcludedPoint);
            stats.SetLowCount(stats.GetLowCount() + 1);
        }

        // ClosureError stores sxy as an X-typed coordinate; CorrectionZ is not set here.
        result.SetCorrectionX(new GCoordinate(GCoordinate.CoordinateType.TypeX, sx));
        result.SetCorrectionY(new GCoordinate(GCoordinate.CoordinateType.TypeY, sy));
        result.SetClosureError(new GCoordinate(GCoordinate.CoordinateType.TypeX, sxy));
        return result.GetOutcome();
    }

    /// <summary>
    /// Sets the tolerance in options for one point from the comparison settings and always returns
    /// true. Tolerance mode takes the configured precision, falling back to the default precision
    /// when it is not a precision digit. AverageTolerance takes the point's own precision, then the
    /// reference's, then the default. Any other mode uses the fixed configured tolerance. The value
    /// stays in options until the next call, so later readers such as the DesiredMxy column see the
    /// last point's tolerance.
    /// </summary>
    private static bool ApplyTolerance(GraphOptions options, IFullPointRecord point, IFullPointRecord reference)
    {
        if (AppHost.GetUserSettings().GetComparisonSettings().ToleranceMode == TestMode.Tolerance)
        {
            GPntPrec precision = AppHost.GetUserSettings().GetComparisonSettings().Precision;
            if (!precision.IsPrecisionDigit())
                precision = AppHost.GetUserSettings().GetCoordinateOptions().DefaultPrecision;
            options.SetTolerance(ValidationRules.GetPrecisionTolerance(precision));
        }
        else if (AppHost.GetUserSettings().GetComparisonSettings().ToleranceMode == TestMode.AverageTolerance)
        {
            GPntPrec precision = point.GetPrecision();
            if (!precision.IsPrecisionDigit())
            {
                // reference may be null; the chain then goes straight to the default precision.
                if (reference is not null)
                    precision = reference.GetPrecision();
                if (!precision.IsPrecisionDigit())
                    precision = AppHost.GetUserSettings().GetCoordinateOptions().DefaultPrecision;
            }
            options.SetTolerance(ValidationRules.GetPrecisionTolerance(precision));
        }
        else
        {
            options.SetTolerance(AppHost.GetUserSettings().GetComparisonSettings().Tolerance);
        }

        return true;
    }

    /// <summary>
    /// Evaluates each visible point of the transform against its reference point and sets a label
    /// on the point by class. stats.TotalCount is reset first and then counts the visible points;
    /// other stats counters are added to, not reset. Always returns true.
    /// </summary>
    internal bool ProcessTraverse(CalibrationTransform transform, GraphOptions options, ChartLabelBuilder stats)
    {
        // Starting tolerance only; ApplyTolerance replaces it for each point in the loop.
        options.SetTolerance(AppHost.GetUserSettings().GetComparisonSettings().Tolerance);
        stats.SetTotalCount(0);

        // The UseLocateNormal bit is only ever added, never cleared, so it stays set on options
        // after a run where the setting was on.
        if (AppHost.GetUserSettings().GetComparisonSettings().UseLocateNormal)
            options.SetFlags(options.GetFlags() | LabelFlags.UseLocateNormal);

        for (int i = 0; i < transform.points.GetCount(); i++)
        {
            if (transform.points[i].AllVisible)
            {
                GPoint point = transform.points[i].Point();
                var count = stats.GetTotalCount() + 1;
                stats.SetTotalCount(count);

                // These sums are of the point's own X and Y values, not of the deltas that
                // RunClosureReport sums into the same fields.
                stats.SetSumSquareX(stats.GetSumSquareX() + MathUtil.Square(point.GetXValue()));
                stats.SetSumSquareY(stats.GetSumSquareY() + MathUtil.Square(point.GetYValue()));

                // Must come before EvaluateLeg, which reads the tolerance just set.
                ApplyTolerance(options, point, transform.points[i].ReferencePoint);

                LegResult legResult = new LegResult();

                LegOutcome outcome = EvaluateLeg(transform.points[i].Point(), transform.points[i].ReferencePoint, options, stats, legResult);

                // AboveTolerance and ExcludedPoint each get a label from the lookup table;
                // LocateNormal and VarianceTooSmall clear any label left from an earlier run.
                if (outcome == LegOutcome.AboveTolerance)
                    point.SetLabel(CacheDecoder.LookupString(1405699327));
                else if (outcome == LegOutcome.ExcludedPoint)
                    point.SetLabel(CacheDecoder.LookupString(1405699307));
                else
                    point.SetLabel(null);
            }
        }
        return true;
    }

    /// <summary>
    /// Appends one key-value entry whose text lists the X, Y and closure-error values with their
    /// axis names, plus Z when present. All values are formatted by the recorder's translator,
    /// trimmed and right-aligned to one shared width.
    /// </summary>
    public static void WriteTraverseRow(PointRecorder recorder, TextTable table, string label, string axisNames, GCoordinate correctionX, GCoordinate correctionY, GCoordinate closureError, GCoordinate correctionZ)
    {
        TextParser parser = new TextParser();
        parser.SetWhitespace(CacheDecoder.LookupString(1405698156));

        // The width is the larger of the X and distance total digits, plus 4; e.g. 10 and 8 give
        // 14 characters per value.
        int width = Math.Max(recorder.GetTranslator().GetDisplaySettings().GetTotalDigits(DataType.X), recorder.GetTranslator().GetDisplaySettings().GetTotalDigits(DataType.Distance)) + 4;

        string text;
        string xText = recorder.GetTranslator().Format(correctionX).Trim().PadLeft(width);
        string yText = recorder.GetTranslator().Format(correctionY).Trim().PadLeft(width);
        string errorText = recorder.GetTranslator().Format(closureError).Trim().PadLeft(width);

        // axisNames must split into at least three fields (four when correctionZ has a value): the
        // X name, the Y name, the closure-error name and the Z name.
        parser.SplitFields(axisNames);
        // When AppState.IsLicensed() is true, the first two name/value pairs are swapped, so Y
        // (field 1, yText) is written before X (field 0, xText). The closure-error pair always
        // comes third.
        text = string.Format(CacheDecoder.LookupString(1405770684),
                             AppState.IsLicensed() ? parser.GetFields()[1] : parser.GetFields()[0],
                             AppState.IsLicensed() ? yText : xText,
                             AppState.IsLicensed() ? parser.GetFields()[0] : parser.GetFields()[1],
                             AppState.IsLicensed() ? xText : yText,
                             parser.GetFields()[2],
                             errorText);
        // The Z part is appended only when correctionZ has a value.
        if (correctionZ.HasValue())
        {
            string zText = recorder.GetTranslator().Format(correctionZ).Trim().PadLeft(width);
            text += string.Format(CacheDecoder.LookupString(1405770654), parser.GetFields()[3], zText);
        }

        table.AddEntry(label, text, DataType.Unset, CellFlags.Normal);
    }

    /// <summary>
    /// Writes the report for one leg: a table holding the start point, the end point and a
    /// synthetic closure point, then a key-value block with the method, tolerance and closure row.
    /// It follows the same sequence as RunClosureReport: begin record, column header, field kinds,
    /// WriteRecords, rows, trailer.
    /// </summary>
    private void WriteLegReport(GraphOptions options, LegPoints pair, LegResult result)
    {
        GetReference().BeginRecord(ResourceStrings8.LegReportTitle());
        GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings8.LegReportColumns(), null);
        GetReference().SetFieldKind(PointColumn.PntId, ColumnKind.PntId, null);
        GetReference().SetFieldKind(PointColumn.X, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(PointColumn.Y, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(PointColumn.Z, ColumnKind.Coord_Z, null);
        GetReference().SetFieldKind(PointColumn.Prec, ColumnKind.Prec, null);
        GetReference().SetFieldKind(PointColumn.Code, ColumnKind.Code, null);
        GetReference().WriteRecords(ActionMode.Table);
        GetReference().WritePointData(pair.GetStartPoint());
        GetReference().WritePointData(pair.GetEndPoint());

        // The closure point carries the leg's deltas as its coordinates, so its row shows end
        // minus start.
        GPoint closurePoint = new GPoint(GDataObject.CreationOptions.None);
        closurePoint.SetPntId(new GPntId(ResourceStrings8.ClosurePointId()));
        closurePoint.SetX(result.GetDeltaX());
        closurePoint.SetY(result.GetDeltaY());
        closurePoint.SetZ(result.GetDeltaZ());

        GetReference().WritePointData(closurePoint);

        GetReference().WriteTrailer(ActionMode.Table);

        TextTable table = new TextTable();

        // The method text depends on the UseLocateNormal flag; the tolerance shown is whatever
        // ApplyTolerance left in options.
        table.AddEntry(ResourceStrings8.MethodLabel(), (options.GetFlags() & LabelFlags.UseLocateNormal) != 0 ? ResourceStrings8.LocateNormalMethod() : ResourceStrings8.StandardMethod(), DataType.Unset, CellFlags.Normal);
        table.AddEntry(ResourceStrings8.ToleranceLabel(), GetReference().GetTranslator().Format(new GCoordinate(GCoordinate.CoordinateType.TypeX, options.GetTolerance())), DataType.Unset, CellFlags.Normal);

        WriteTraverseRow(GetReference(), table, ResourceStrings8.ClosureRowLabel(), ResourceStrings8.ClosureAxesLabel(), result.GetCorrectionX(), result.GetCorrectionY(), result.GetClosureError(), result.GetCorrectionZ());
        GetReference().ApplyLayout(table, FormatOptions.KeyValue);
    }

    /// <summary>
    /// Checks a single start/end pair, writes its leg report and returns the filled LegResult. A
    /// VarianceTooSmall outcome shows up only through result.GetOutcome().
    /// </summary>
    public LegResult CalculateLeg(GraphOptions options, LegPoints pair)
    {
        LegResult result = new LegResult();

        // Precision comes from the start point, falling back to the end point's precision in
        // AverageTolerance mode.
        ApplyTolerance(options, pair.GetStartPoint(), pair.GetEndPoint());

        // A fresh stats object keeps this one check from touching any caller's counters; it is
        // dropped after evaluation.
        ChartLabelBuilder stats = new ChartLabelBuilder();

        EvaluateLeg(pair.GetStartPoint(), pair.GetEndPoint(), options, stats, result);
        WriteLegReport(options, pair, result);

        return result;
    }

    /// <summary>
    /// True when the first or second coordinate differs by more than 1e-8; Z is not compared. E.g.
    /// A 100.0 against 100.00000002 counts as unchanged, against 100.0001 as changed.
    /// </summary>
    public bool IsPositionChanged(IFullPointRecord first, IFullPointRecord second)
    {
        if (!MathUtil.IsWithinTolerance(first.GetCoordinateA(), second.GetCoordinateA(), 0.00000001))
            return true;

        if (!MathUtil.IsWithinTolerance(first.GetCoordinateB(), second.GetCoordinateB(), 0.00000001))
            return true;

        return false;
    }

    /// <summary>
    /// Walks the primary source and matches each point in the reference. It writes one table row
    /// per point, filtered by report type, optionally selects flagged points and draws viewer
    /// marks. It then appends an average row and the stats labels, and shows the report. Returns
    /// false only when the cursor yields no point record; otherwise true.
    /// </summary>
    public bool RunClosureReport(GraphOptions options, ChartLabelBuilder stats, DataSourcePair sources)
    {
        // With CompareOwnGeometry the secondary is cleared, since each point is compared with its
        // own alternate geometry. Otherwise a missing secondary defaults to the primary, which
        // compares the source with itself.
        if ((options.GetFlags() & LabelFlags.CompareOwnGeometry) > 0)
            sources.SetSecondary(null);
        else
            if (sources.GetSecondary() is null)
                sources.SetSecondary(sources.GetPrimary());

        // SameSource is only ever added, so it stays on options afterwards; it switches the lookup
        // below to DrawFlags.Sim.
        if (ReferenceEquals(sources.GetPrimary(), sources.GetSecondary()))
            options.SetFlags(options.GetFlags() | LabelFlags.SameSource);

        // Running coordinate sums of tested and matched points, later turned into mean positions
        // for the average row.
        GPntGeometry testSum = new GPntGeometry(0, 0, 0);
        GPntGeometry referenceSum = new GPntGeometry(0, 0, 0);

        CreateDefault();

        GetReference().BeginRecord(ResourceStrings8.ComparisonTitle());
        GetReference().WriteRaw(ResourceStrings8.TestedSourceLabel() + GetReference().GetTranslator().Format(sources.GetPrimary()), ActionMode.Plain);
        if (sources.GetSecondary() is not null)
            GetReference().WriteRaw(ResourceStrings8.ReferenceSourceLabel() + GetReference().GetTranslator().Format(sources.GetSecondary()), ActionMode.Plain);
        GetReference().TryWriteRow((ColumnDescriptor)ResourceStrings8.ComparisonColumns(), null);

        GetReference().SetFieldKind(ReportColumn.PntId, ColumnKind.PntId, null);
        GetReference().SetFieldKind(ReportColumn.TestX, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(ReportColumn.TestY, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(ReportColumn.TestZ, ColumnKind.Coord_Z, null);
        GetReference().SetFieldKind(ReportColumn.TestPrec, ColumnKind.Prec, null);
        GetReference().SetFieldKind(ReportColumn.RefX, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(ReportColumn.RefY, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(ReportColumn.RefZ, ColumnKind.Coord_Z, null);
        GetReference().SetFieldKind(ReportColumn.RefPrec, ColumnKind.Prec, null);
        GetReference().SetFieldKind(ReportColumn.DiffX, ColumnKind.Coord_X, null);
        GetReference().SetFieldKind(ReportColumn.DiffY, ColumnKind.Coord_Y, null);
        GetReference().SetFieldKind(ReportColumn.DiffZ, ColumnKind.Coord_Z, null);
        GetReference().SetFieldKind(ReportColumn.DesiredMxy, ColumnKind.Distance, null);
        GetReference().SetFieldKind(ReportColumn.Sx, ColumnKind.CoordDiff_X, null);
        GetReference().SetFieldKind(ReportColumn.Sy, ColumnKind.CoordDiff_Y, null);
        GetReference().SetFieldKind(ReportColumn.Sxy, ColumnKind.Distance, null);
        GetReference().SetFieldKind(ReportColumn.DiffPos, ColumnKind.Distance, null);
        GetReference().SetFieldKind(ReportColumn.DiffBearing, ColumnKind.Angle, null);
        GetReference().SetFieldKind(ReportColumn.Note, ColumnKind.Text, null);
        GetReference().SetFieldKind(ReportColumn.Code, ColumnKind.Code, null);

        // Each column group gets its field flag when its option bit is clear. Pairs share one bit;
        // e.g. HzColumns covers the X and Y columns of both sources.
        if ((options.GetFlags() & LabelFlags.HzColumns) == 0)
        {
            GetReference().SetFieldFlag(ReportColumn.TestX, true, null);
            GetReference().SetFieldFlag(ReportColumn.TestY, true, null);
            GetReference().SetFieldFlag(ReportColumn.RefX, true, null);
            GetReference().SetFieldFlag(ReportColumn.RefY, true, null);
        }

        if ((options.GetFlags() & LabelFlags.VtColumns) == 0)
        {
            GetReference().SetFieldFlag(ReportColumn.TestZ, true, null);
            GetReference().SetFieldFlag(ReportColumn.RefZ, true, null);
        }

        if ((options.GetFlags() & LabelFlags.PrecColumns) == 0)
        {
            GetReference().SetFieldFlag(ReportColumn.TestPrec, true, null);
            GetReference().SetFieldFlag(ReportColumn.RefPrec, true, null);
        }

        if ((options.GetFlags() & LabelFlags.HDiffColumns) == 0)
        {
            GetReference().SetFieldFlag(ReportColumn.DiffX, true, null);
            GetReference().SetFieldFlag(ReportColumn.DiffY, true, null);
        }

        if ((options.GetFlags() & LabelFlags.VtDiffColumn) == 0)
        {
            GetReference().SetFieldFlag(ReportColumn.DiffZ, true, null);
        }

        if ((options.GetFlags() & LabelFlags.DesiredPrecColumn) == 0)
        {
            GetReference().SetFieldFlag(ReportColumn.DesiredMxy, true, null);
        }

        if ((options.GetFlags() & LabelFlags.SDifColumns) == 0)
        {
            GetReference().SetFieldFlag(ReportColumn.Sx, true, null);
            GetReference().SetFieldFlag(ReportColumn.Sy, true, null);
        }

        if ((options.GetFlags() & LabelFlags.SxyColumn) == 0)
        {
            GetReference().SetFieldFlag(ReportColumn.Sxy, true, null);
        }

        if ((options.GetFlags() & LabelFlags.DiffPositionColumn) == 0)
        {
            GetReference().SetFieldFlag(ReportColumn.DiffPos, true, null);
        }

        if ((options.GetFlags() & LabelFlags.DiffBearingColumn) == 0)
        {
            GetReference().SetFieldFlag(ReportColumn.DiffBearing, true, null);
        }

        if ((options.GetFlags() & LabelFlags.CodeColumn) == 0)
        {
            GetReference().SetFieldFlag(ReportColumn.Code, true, null);
        }

        // Called after every field kind and flag is set, because rows are written from here on.
        GetReference().WriteRecords(ActionMode.Table);

        double zero = 0;
        double sumDz, sumDy, sumDx;
        sumDz = sumDy = sumDx = zero;
        GDataSource reference;
        DrawFlags drawFlags;

        GDistance sumDistance = new GDistance(0d);
        LegResult legResult;

        // Only these two counters are reset here; the totals, sums and other counters updated
        // below build on whatever stats already holds.
        stats.SetRowCount(0);
        stats.SetColumnCount(0);

        IFullPointRecord point;
        string note;
        bool changed, mark, overTolerance, unmatched;
        LegOutcome outcome;
        using (new ExecutionScope())
        {
            ViewerCommands.BeginSelection();
            GDataSource primary = sources.GetPrimary();
            GDataSourceCursor cursor = new GDataSourceCursor(primary);
            cursor.AddSearchFlags(GDataSourceCursor.SearchFlags.SkipUsed);
            if ((options.GetFlags() & LabelFlags.Selected) > 0)
                cursor.AddSearchFlags(GDataSourceCursor.SearchFlags.SkipUnselected);
            reference = sources.GetSecondary();
            // Used marks from an earlier run are cleared on both sources before the loop sets new
            // ones on each tested point and each single match.
            primary.ResetTemporaryAttributes();
            reference?.ResetTemporaryAttributes();
            while (cursor.MoveNext())
            {
                // When either marking option is on, each visited point is first unselected and is
                // reselected below only if flagged, so the final selection reflects this run.
                if ((options.GetFlags() & (LabelFlags.MarkDeviations | LabelFlags.MarkUnmatched)) > 0)
                {
                    cursor.Select(GDataObject.ElementSelectionStates.Unselected, ObjectFlags.All);
                }

                point = cursor.GetCoordsObject();
                GPoint match = null;
                // A cursor entry without a point record ends the whole report with false.
                if (point is null) return false;

                cursor.SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);

                GetReference().SetValue(ReportColumn.PntId, point.GetId());
                GetReference().SetValue(ReportColumn.TestX, point.GetCoordinateA());
                GetReference().SetValue(ReportColumn.TestY, point.GetCoordinateB());
                GetReference().SetValue(ReportColumn.TestZ, point.GetCoordinateC());
                GetReference().SetValue(ReportColumn.TestPrec, point.GetPrecision());

                // Lookup mode is Sim when a source is compared with itself and Real otherwise,
                // both over all layers.
                if ((options.GetFlags() & LabelFlags.SameSource) > 0)
                    drawFlags = DrawFlags.Sim;
                else
                    drawFlags = DrawFlags.Real;
                drawFlags |= DrawFlags.AllLayers;

                var matchCount = 0;

                mark = false;
                changed = false;
                overTolerance = false;
                unmatched = false;

                // Only fixed or free points are matched. Others fall into the unmatched branch,
                // with a NotUsable note when comparing own geometry and a NotFound note otherwise.
                bool usable = point.IsFixed() || point.IsFree();

                if (!usable)
                    matchCount = 0;
                else
                    if ((options.GetFlags() & LabelFlags.CompareOwnGeometry) > 0)
                    {
                        // match is the point's typed item after SwapGeometries, so the point is
                        // compared against its other geometry; a point without one counts as
                        // unmatched.
                        if (point.HasPoint())
                        {
                            match = point.GetTypedItem();
                            match.SwapGeometries();
                            matchCount = 1;
                        }
                        else
                            matchCount = 0;
                    }
                    else
                    {
                        DataRequest request = new DataRequest(drawFlags);

                        request.SetPointId(point.GetId());
                        // Looks up the point's id in the reference. Exactly one hit sets match and
                        // marks that reference entry Used through a cursor placed on its index.
                        if (reference.FindMatches(request))
                        {
                            if (request.GetMatchCount() == 1)
                            {
                                match = request.GetMatches()[0].GetCoordsObject().GetTypedItem();
                                matchCount = 1;

                                GDataSourceCursor matchCursor = new GDataSourceCursor(reference);
                                matchCursor.TrySetCursor(request.GetMatchIndex());
                                matchCursor.SetTemporaryAttribute(DataObjectTemporaryAttributes.Used, true);
                            }
                        }

                        // The count is taken from the request in every case, so two or more hits
                        // reach the ambiguous branch with match still null.
                        matchCount = request.GetMatchCount();
                    }

                // ColumnCount counts unmatched points, and the note says why; MarkUnmatched
                // selects the point.
                if (matchCount == 0)
                {
                    unmatched = true;
                    stats.SetColumnCount(stats.GetColumnCount() + 1);

                    if ((options.GetFlags() & LabelFlags.CompareOwnGeometry) > 0)
                    {
                        if (usable)
                            note = ResourceStrings8.NoGeometryNote();
                        else
                            note = ResourceStrings8.NotUsableNote();
                    }
                    else
                        note = ResourceStrings8.NotFoundNote();

                    GetReference().SetValue(ReportColumn.Note, note);

                    if ((options.GetFlags() & LabelFlags.MarkUnmatched) > 0)
                        cursor.Select(GDataObject.ElementSelectionStates.Selected, ObjectFlags.All);
                }
                else if (matchCount > 1)
                {
                    // RowCount counts ambiguous points. They get a note but no reference or
                    // difference values, and MarkUnmatched selects them too.
                    stats.SetRowCount(stats.GetRowCount() + 1);
                    GetReference().SetValue(ReportColumn.Note, ResourceStrings8.AmbiguousNote());
                    if ((options.GetFlags() & LabelFlags.MarkUnmatched) > 0)
                        cursor.Select(GDataObject.ElementSelectionStates.Selected, ObjectFlags.All);
                }
                else
                {
                    // Reference columns are filled for any single match, fixed or not.
                    GetReference().SetValue(ReportColumn.RefX, match.GetCoordinateA());
                    GetReference().SetValue(ReportColumn.RefY, match.GetCoordinateB());
                    GetReference().SetValue(ReportColumn.RefZ, match.GetCoordinateC());
                    GetReference().SetValue(ReportColumn.RefPrec, match.GetPrecision());

                    // The horizontal evaluation and all X/Y sums run only when both points are
                    // fixed; TotalCount counts exactly these pairs.
                    if (point.IsFixed() && match.IsFixed())
                    {
                        ApplyTolerance(options, point, match);

                        legResult = new LegResult();

                        outcome = EvaluateLeg(point, match, options, stats, legResult);

                        testSum.SetXValue(testSum.GetCoordinateA() + point.GetCoordinateA());
                        testSum.SetYValue(testSum.GetCoordinateB() + point.GetCoordinateB());
                        referenceSum.SetXValue(referenceSum.GetCoordinateA() + match.GetCoordinateA());
                        referenceSum.SetYValue(referenceSum.GetCoordinateB() + match.GetCoordinateB());

                        // Here SumSquareX/Y take the squared deltas; with X deltas 0.03 and −0.01
                        // over two pairs, sumDx becomes 0.02 and SumSquareX 0.001.
                        sumDx += legResult.GetDeltaX();
                        sumDy += legResult.GetDeltaY();
                        stats.SetSumSquareX(stats.GetSumSquareX() + MathUtil.Square(legResult.GetDeltaX()));
                        stats.SetSumSquareY(stats.GetSumSquareY() + MathUtil.Square(legResult.GetDeltaY()));
                        sumDistance += legResult.GetDistance();
                        stats.SetTotalCount(stats.GetTotalCount() + 1);

                        ViewerCommands.AddPoint(point, ViewerCommands.LabelAlignment.Start, ViewerCommands.LabelPlacement.Default);
                        // The arc goes from the point along the negated delta, that is, point
                        // minus match.
                        ViewerCommands.AddArc(point,
                                              (GNumericItem)(-(double)legResult.GetDeltaX()),
                                              (GNumericItem)(-(double)legResult.GetDeltaY()),
                                              ViewerCommands.LabelAlignment.End,
                                              ViewerCommands.LabelPlacement.Default);

                        // SkippedCount counts fixed pairs whose X or Y moved by more than 1e-8;
                        // with ScattersDisplacedPoints such points are marked.
                        changed = IsPositionChanged(point, match);
                        if (changed)
                            stats.SetSkippedCount(stats.GetSkippedCount() + 1);

                        if ((options.GetFlags() & LabelFlags.ScattersDisplacedPoints) > 0)
                            mark = changed;

                        // Compares against options' ratio times the current tolerance; with
                        // tolerance 0.02 and ratio 2.5, a closure error of 0.06 sets it.
                        if (legResult.GetClosureError() > options.GetRatio() * options.GetTolerance())
                        {
                            overTolerance = true;
                        }

                        // SelectedCount counts fixed pairs whose precisions differ;
                        // PrecScattersPoints marks them.
                        if (point.GetPrecision() != match.GetPrecision())
                        {
                            stats.SetSelectedCount(stats.GetSelectedCount() + 1);
                            if ((options.GetFlags() & LabelFlags.PrecScattersPoints) > 0)
                            {
                                mark = true;
                            }
                        }

                        if (mark)
                        {
                            cursor.Select(GDataObject.ElementSelectionStates.Selected, ObjectFlags.All);
                        }

                        GetReference().SetValue(ReportColumn.DiffX, legResult.GetDeltaX());
                        GetReference().SetValue(ReportColumn.DiffY, legResult.GetDeltaY());
                        GetReference().SetValue(ReportColumn.Sx, legResult.GetCorrectionX());
                        GetReference().SetValue(ReportColumn.Sy, legResult.GetCorrectionY());
                        GetReference().SetValue(ReportColumn.Sxy, legResult.GetClosureError());
                        GetReference().SetValue(ReportColumn.DiffPos, legResult.GetDistance());
                        GetReference().SetValue(ReportColumn.DiffBearing, legResult.GetBearing());

                        // Only AboveTolerance and ExcludedPoint set a note; other outcomes leave
                        // the note column empty.
                        if (outcome == LegOutcome.AboveTolerance)
                            GetReference().SetValue(ReportColumn.Note, CacheDecoder.LookupString(1405770735));
                        else if (outcome == LegOutcome.ExcludedPoint)
                            GetReference().SetValue(ReportColumn.Note, CacheDecoder.LookupString(1405770721));
                    }

                    // Z is compared for any single match where both points have Z, fixed or not,
                    // so WarningCount (the Z-pair count) can differ from TotalCount. dz is match
                    // minus point, and MeanX accumulates dz squared.
                    if (point.HasCoordinateC() && match.HasCoordinateC())
                    {
                        double dz = (double)match.GetCoordinateC() - (double)point.GetCoordinateC();
                        sumDz += dz;
                        stats.SetMeanX(stats.GetMeanX() + MathUtil.Square(dz));
                        testSum.SetZValue(testSum.GetCoordinateC() + point.GetCoordinateC());
                        referenceSum.SetZValue(referenceSum.GetCoordinateC() + match.GetCoordinateC());
                        stats.SetWarningCount(stats.GetWarningCount() + 1);

                        GetReference().SetValue(ReportColumn.DiffZ, dz);
                    }

                    // Shows the tolerance currently in options; it belongs to this point only when
                    // the pair was fixed and ApplyTolerance ran.
                    GetReference().SetValue(ReportColumn.DesiredMxy, options.GetTolerance());

                    GetReference().SetValue(ReportColumn.Code, point.GetCode());
                }

                bool printRow = true;

                // All prints every row, Differences prints only unmatched or changed points, and
                // Overdisplaced prints only those over ratio times tolerance. Ambiguous rows
                // therefore appear only under All.
                if (options.GetReportType() != CoordsReportType.All)
                {
                    printRow = false;
                    if ((unmatched | changed) && options.GetReportType() == CoordsReportType.Differences)
                        printRow = true;

                    if (overTolerance && options.GetReportType() == CoordsReportType.Overdisplaced)
                        printRow = true;
                }

                if (printRow)
                    GetReference().FlushRecords(null);

                // Cleared after every point, printed or not, so no value carries into the next
                // row.
                GetReference().ClearFieldValues();
            }

            // The trailer is written before the average row is flushed.
            GetReference().WriteTrailer(ActionMode.Table);

            // Averages are formed only when at least one fixed pair was evaluated, which also
            // rules out dividing by zero.
            if (stats.GetTotalCount() > 0)
            {
                sumDx = sumDx / stats.GetTotalCount();
                sumDy = sumDy / stats.GetTotalCount();
                sumDistance = sumDistance / stats.GetTotalCount();

                testSum.SetXValue(testSum.GetCoordinateA() / stats.GetTotalCount());
                testSum.SetYValue(testSum.GetCoordinateB() / stats.GetTotalCount());
                referenceSum.SetXValue(referenceSum.GetCoordinateA() / stats.GetTotalCount());
                referenceSum.SetYValue(referenceSum.GetCoordinateB() / stats.GetTotalCount());

                GetReference().SetFieldKind(ReportColumn.PntId, ColumnKind.Text, null);
                GetReference().SetValue(ReportColumn.PntId, ResourceStrings8.AverageRowLabel());

                // In the average row, TestX and TestY hold the mean tested position minus the mean
                // reference position; e.g. means 100.02 and 100.00 give 0.02.
                GetReference().SetValue(ReportColumn.TestX, (double)testSum.GetCoordinateA() - (double)referenceSum.GetCoordinateA());
                GetReference().SetValue(ReportColumn.TestY, (double)testSum.GetCoordinateB() - (double)referenceSum.GetCoordinateB());
                // Z means divide by the Z-pair count instead of TotalCount.
                if (stats.GetWarningCount() > 0)
                {
                    sumDz = sumDz / stats.GetWarningCount();
                    testSum.SetZValue(testSum.GetCoordinateC() / stats.GetWarningCount());
                    referenceSum.SetZValue(referenceSum.GetCoordinateC() / stats.GetWarningCount());
                    GetReference().SetValue(ReportColumn.TestZ, (double)testSum.GetCoordinateC() - (double)referenceSum.GetCoordinateC());
                }

                // The position difference and bearing are taken between the two mean positions,
                // with the same 0.001 cutoff for the bearing as in EvaluateLeg.
                GeometryOps.TryBearingAndDistance(testSum, referenceSum, out GAngle meanBearing, out GDistance meanDistance, CalcOptions.Horizontal);
                if (meanDistance < 0.001)
                    meanBearing = default(GAngle);
                GetReference().SetValue(ReportColumn.DiffPos, meanDistance);
                GetReference().SetValue(ReportColumn.DiffBearing, meanBearing);

                // The average row is flushed whatever the report type.
                GetReference().FlushRecords(null);
            }

            // Stats labels are written even when no pair was evaluated.
            stats.WriteLabels(GetReference(), options);
        }

        // Runs after the execution scope has ended.
        ReportManager.ShowReportManagerForSource(GetReference());
        ViewerCommands.EndSelection();

        return true;
    }

    /// <summary>
    /// Per-leg values written by EvaluateLeg: deltas are end minus start, CorrectionX/Y hold sx and
    /// sy, ClosureError holds sxy, and Outcome holds the class.
    /// </summary>
    public sealed class LegResult
    {
        private GCoordinate deltaX;
        private GCoordinate deltaY;
        private GCoordinate deltaZ;
        private GDistance distance;
        private GAngle bearing;
        private GCoordinate correctionX;
        private GCoordinate correctionY;
        private GCoordinate closureError;
        private GCoordinate correctionZ;
        private LegOutcome outcome;

        public LegResult()
        {
        }

        public GCoordinate GetDeltaX() => deltaX;

        public void SetDeltaX(GCoordinate value) => deltaX = value;

        public GCoordinate GetDeltaY() => deltaY;

        public void SetDeltaY(GCoordinate value) => deltaY = value;

        public GCoordinate GetDeltaZ() => deltaZ;

        public void SetDeltaZ(GCoordinate value) => deltaZ = value;

        public GDistance GetDistance() => distance;

        public void SetDistance(GDistance value) => distance = value;

        public GAngle GetBearing() => bearing;

        public void SetBearing(GAngle value) => bearing = value;

        public GCoordinate GetCorrectionX() => correctionX;
        public void SetCorrectionX(GCoordinate value) => correctionX = value;
        public GCoordinate GetCorrectionY() => correctionY;
        public void SetCorrectionY(GCoordinate value) => correctionY = value;
        public GCoordinate GetClosureError() => closureError;
        public void SetClosureError(GCoordinate value) => closureError = value;
        public GCoordinate GetCorrectionZ() => correctionZ;
        public void SetCorrectionZ(GCoordinate value) => correctionZ = value;
        public LegOutcome GetOutcome() => outcome;
        public void SetOutcome(LegOutcome value) => outcome = value;
    }

    /// <summary>
    /// Field indices for the comparison table in RunClosureReport, passed to SetFieldKind,
    /// SetFieldFlag and SetValue.
    /// </summary>
    private enum ReportColumn
    {
        PntId = 0,
        TestX = 1,
        TestY = 2,
        TestZ = 3,
        TestPrec = 4,
        RefX = 5,
        RefY = 6,
        RefZ = 7,
        RefPrec = 8,
        DiffX = 9,
        DiffY = 10,
        DiffZ = 11,
        DesiredMxy = 12,
        Sx = 13,
        Sy = 14,
        Sxy = 15,
        DiffPos = 16,
        DiffBearing = 17,
        Note = 18,
        Code = 19
    }

    /// <summary>
    /// Field indices for the leg table in WriteLegReport.
    /// </summary>
    private enum PointColumn
    {
        PntId = 0,
        X = 1,
        Y = 2,
        Z = 3,
        Prec = 4,
        Code = 5,
        Note = 6
    }

    /// <summary>
    /// Result of the check of one leg.
    /// </summary>
    public enum LegOutcome
    {
        /// <summary>
        /// sxy below tolerance; also the starting value.
        /// </summary>
        LocateNormal,
        /// <summary>
        /// Tolerance ≤ sxy &lt; ratio × tolerance.
        /// </summary>
        AboveTolerance,
        /// <summary>
        /// sxy at or above ratio × tolerance.
        /// </summary>
        ExcludedPoint,
        /// <summary>
        /// Variance within 1e-8 of zero; no classification is done.
        /// </summary>
        VarianceTooSmall,
    }
}
