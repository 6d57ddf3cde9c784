/*
 * Adjusts a height network by least squares: document.GetObservations() yields the point records
 * with heights and states, and document.GetCodes() yields the height-difference records between an
 * anchor point and a source anchor point. Execute drives the run in a fixed order.
 * CheckRedundancy, which calls PrepareAdjustment, counts points, unknowns and degrees of freedom,
 * and BuildSummaryTable reports them. ValidateNetwork fills missing heights and distances and
 * rejects unusable networks, then RunAdjustment solves the normal equations, writes the point and
 * observation tables and ends with WriteStatistics. The state field carries the counts from the
 * checks into the solver and the sums from the solver into the statistics.
 */
using System;
using Zalsatra.Core.BaseTypes;

internal sealed class LevelingAdjuster : ReportBuilder2 {
    /// <summary>
    /// Created once per adjuster. PrepareAdjustment, CheckRedundancy and RunAdjustment write into
    /// it, and BuildSummaryTable and WriteStatistics read from it, so the later methods depend on
    /// the earlier ones having run.
    /// </summary>
    internal LayoutSettings state = new LayoutSettings();

    public LevelingAdjuster(SurveyDataSet dataSet, ConfigLoader config, PointRecorder recorder) : base(dataSet, config, recorder) {
    }

    /// <summary>
    /// Gives heights to points that lack one by walking observations out from points that have one:
    /// the end point gets the start height plus the difference, and the start point gets the end
    /// height minus it. Example: a start at 100.000 with a difference of 1.250 gives the end
    /// 101.250. Passes repeat until a full pass sets nothing, so a chain of any length is filled
    /// whatever the observation order. Returns false at the first missing end point and keeps the
    /// heights set so far.
    /// </summary>
    internal bool PropagateHeights() {
        PointRecord4 fromPoint, toPoint;
        bool changed;
        do {
            changed = false;
            foreach (AuxiliaryObservation observation in document.GetCodes().GetEntries()) {
                fromPoint = document.FindObservation(observation.GetAnchorPoint(), LookupFlags.Find);
                if (fromPoint == null)
                    return false;
                toPoint = document.FindObservation(observation.GetSourceAnchorPoint(), LookupFlags.Find);
                if (toPoint == null)
                    return false;
                // The state test keeps HTYPE_NONE points without a height. The second test below
                // cannot also fire for the same observation, because this one requires the start
                // point to already have a height.
                if (fromPoint.Point().HasCoordinateC()
                        && !toPoint.Point().HasCoordinateC()
                        && toPoint.PointState != HeightType.HTYPE_NONE) {
                    toPoint.Point().SetZValue((double)fromPoint.GetCoordinateC() + (double)observation.GetFirstHeightDifference());
                    changed = true;
                }
                if (toPoint.Point().HasCoordinateC()
                        && !fromPoint.Point().HasCoordinateC()
                        && fromPoint.PointState != HeightType.HTYPE_NONE) {
                    fromPoint.Point().SetZValue((double)toPoint.GetCoordinateC() - (double)observation.GetFirstHeightDifference());
                    changed = true;
                }
            }
        } while (changed);
        return true;
    }

    /// <summary>
    /// Sets an observation's distance from the two point geometries only where both ends report
    /// IsFixed(). Other observations keep the distance they had, which ValidateNetwork then checks
    /// for significance. Returns false at the first missing end point, after earlier observations
    /// have already been updated.
    /// </summary>
    private bool ComputeDistances() {
        PointRecord4 fromPoint, toPoint;
        foreach (AuxiliaryObservation observation in document.GetCodes().GetEntries()) {
            fromPoint = document.FindObservation(observation.GetAnchorPoint(), LookupFlags.Find);
            if (fromPoint == null)
                return false;
            toPoint = document.FindObservation(observation.GetSourceAnchorPoint(), LookupFlags.Find);
            if (toPoint == null)
                return false;
            if (fromPoint.Point().IsFixed() && toPoint.Point().IsFixed()) {
                observation.SetDistance(GeometryOps.Distance(fromPoint.Point(), toPoint.Point()));
            }
        }
        return true;
    }

    /// <summary>
    /// Lists the counts in state after CheckRedundancy: points in the network (Level), unknowns
    /// (Margin, left out when IsFlagged()), observations (Rows) and points left as fixed (Padding).
    /// All four use one shared format string.
    /// </summary>
    private TextTable BuildSummaryTable() {
        string format, verdict;
        TextTable table = new TextTable();
        table.SetCaption(ResourceStrings3.GetResourceText088());
        format = CacheDecoder.LookupString(1405701978);
        table.AddEntry(ResourceStrings3.GetResourceText103(), string.Format(format, state.Level), DataType.Unset, CellFlags.None);
        if (!IsFlagged())
            table.AddEntry(ResourceStrings3.GetResourceText105(), string.Format(format, state.Margin), DataType.Unset, CellFlags.None);
        table.AddEntry(ResourceStrings3.GetResourceText102(), string.Format(format, state.Rows), DataType.Unset, CellFlags.None);
        table.AddEntry(ResourceStrings3.GetResourceText097(), string.Format(format, state.Padding), DataType.Unset, CellFlags.None);
        // The verdict depends on Padding and, when Padding is zero, on Count, the number of
        // HTYPE_HELMERT points. A negative Padding keeps the looked-up default text.
        verdict = CacheDecoder.LookupString(1405709008);
        if (state.Padding > 1)
            verdict = ResourceStrings3.GetResourceText046();
        else if (state.Padding == 1)
            verdict = ResourceStrings3.GetResourceText049();
        else if (state.Padding == 0 && state.Count == 0)
            verdict = ResourceStrings3.GetResourceText047();
        else if (state.Padding == 0 && state.Count != 0)
            verdict = ResourceStrings3.GetResourceText048();
        table.AddEntry(ResourceStrings3.GetResourceText042(), verdict, DataType.Unset, CellFlags.None);

        return table;
    }

    /// <summary>
    /// Runs its checks in order and returns false at the first failure. Most failures write a
    /// titled message, but the end-point lookup checks write none here. Heights and distances are
    /// filled in after the first check, so every later check sees propagated heights and computed
    /// distances.
    /// </summary>
    private bool ValidateNetwork() {
        foreach (IPointRecord point in document.GetObservations().GetEntries()) {
            // This runs before propagation, so a fixed point whose height could be derived from a
            // neighbour is still rejected.
            if (point.PointState() == HeightType.HTYPE_FIXED && !point.Reference().HasCoordinateC()) {
                string pointName = writer.GetTranslator().Format(point.PointId(), ValueFormatter.FormatOptions.Short).Trim();
                string message = string.Format(ErrorMessages.nqf(), pointName);
                WriteTitle(message);
                return false;
            }
        }

        // Their return values are ignored; a missing end point is also caught by the FindOrReport
        // loop below.
        PropagateHeights();
        ComputeDistances();
        foreach (IPointRecord point in document.GetObservations().GetEntries()) {
            // A point that takes part and still has no height is either not linked by observations
            // to a point with a height, or propagation stopped early on a missing end point.
            if (point.PointState() != HeightType.HTYPE_NONE && !point.Reference().HasCoordinateC()) {
                string pointName = writer.GetTranslator().Format(point.PointId(), ValueFormatter.FormatOptions.Short).Trim();
                string message = string.Format(ErrorMessages.nqk(), pointName);
                WriteTitle(message);
                return false;
            }
        }

        foreach (AuxiliaryObservation observation in document.GetCodes().GetEntries()) {
            if (document.FindObservationIndex(observation.GetAnchorPoint(), LookupFlags.FindOrReport) < 0)
                return false;

            if (document.FindObservationIndex(observation.GetSourceAnchorPoint(), LookupFlags.FindOrReport) < 0)
                return false;
        }

        foreach (IPointRecord point in document.GetObservations().GetEntries()) {
            // Each network point must be the end of at least one observation. An unknown point
            // with no observation would leave an empty column in the design matrix.
            if (point.IsFixed()) {
                bool connected = false;
                foreach (AuxiliaryObservation observation in document.GetCodes().GetEntries()) {
                    if (GPntId.AreEqual(point.PointId(), observation.GetAnchorPoint())
                            || GPntId.AreEqual(point.PointId(), observation.GetSourceAnchorPoint())) {
                        connected = true;
                        break;
                    }
                }

                if (!connected) {
                    string pointName = writer.GetTranslator().Format(point.PointId(), ValueFormatter.FormatOptions.Short).Trim();
                    string message = string.Format(ErrorMessages.nqj(), pointName);
                    WriteTitle(message);
                    return false;
                }
            }
        }

        foreach (AuxiliaryObservation observation in document.GetCodes().GetEntries()) {
            // A distance that is not significant would put a zero or near-zero divisor into the
            // weights formed in BuildDesignMatrices.
            if (!observation.GetDistance().IsSignificant()) {
                string fromName = writer.GetTranslator().Format(observation.GetAnchorPoint(), ValueFormatter.FormatOptions.Short).Trim();
                string toName = writer.GetTranslator().Format(observation.GetSourceAnchorPoint(), ValueFormatter.FormatOptions.Short).Trim();
                string message = string.Format(ErrorMessages.nqi(), fromName, toName);
                WriteTitle(message);
                return false;
            }
        }

        string firstName, secondName, duplicateMessage;
        // Each unordered pair is compared once because second starts after first, so n
        // observations take n(n−1)/2 comparisons. A pair is rejected when each observation's
        // anchor equals the other's Point() id, and the message names both anchors.
        for (int first = 0; first < document.CountCodes(); first++)
        for (int second = first + 1; second < document.CountCodes(); second++)
            if (GPntId.AreEqual(document.GetCodes()[first].GetAnchorPoint(), document.GetCodes()[second].Point().PntId()) &&
                GPntId.AreEqual(document.GetCodes()[second].GetAnchorPoint(), document.GetCodes()[first].Point().PntId())) {
                firstName = writer.GetTranslator().Format(document.GetCodes()[first].GetAnchorPoint(), ValueFormatter.FormatOptions.Short).Trim();
                secondName = writer.GetTranslator().Format(document.GetCodes()[second].GetAnchorPoint(), ValueFormatter.FormatOptions.Short).Trim();
                duplicateMessage = string.Format(ErrorMessages.npu(), firstName, secondName);
                WriteTitle(duplicateMessage);
                return false;
            }

        return true;
    }

    /// <summary>
    /// Maps a point position to its column among the unknowns. It counts the points up to and
    /// including that position whose state compares greater than HTYPE_FIXED, then subtracts one.
    /// Example: if only positions 1 and 3 have such states, position 1 gives 0, position 3 gives 1
    /// and position 0 gives −1. BuildDesignMatrices uses the result only when the point itself is
    /// an unknown.
    /// </summary>
    private int UnknownIndex(int position) {
        int count = 0;
        for (int i = 0; i <= position; i++)
            if (document.GetObservationsView()[i].PointState > HeightType.HTYPE_FIXED)
                count++;

        return count - 1;
    }

    /// <summary>
    /// Resets per-point Rank and Index, counts network points into state and stores their mean
    /// height as the geometry of state. It runs inside CheckRedundancy, before ValidateNetwork
    /// propagates heights, so the mean uses only the heights present at that time.
    /// </summary>
    internal bool PrepareAdjustment() {
        // auxDistanceB is the inverse normal value for Alpha with a second argument of 2. auxDistanceA adds the value
        // for Beta with an argument of 1 to it. auxDistanceB is later used as the limit for the test value
        // of each observation.
        GetDataSet().GetOptions().auxDistanceB = Matrix.InverseNormalCdf(GetDataSet()
                .GetOptions().Alpha, 2);
        GetDataSet().GetOptions().auxDistanceA = GetDataSet().GetOptions().auxDistanceB + Matrix.InverseNormalCdf(GetDataSet().GetOptions().Beta,
                    1);
        // An OriginX of zero (within 1e-8) is replaced by 0.5. The value is copied to state.Scale,
        // which RunAdjustment later overwrites with the a priori or a posteriori value.
        if (MathUtil.IsWithinTolerance(document.OriginX, 0.0, 1E-8))
            document.OriginX = 0.5;
        state.Scale = document.OriginX;
        state.Level = 0;
        // Level counts the points with IsFixed set, and Padding, Spacing and Count tally
        // HTYPE_FIXED, HTYPE_FREE and HTYPE_HELMERT among them. CheckRedundancy overwrites Padding
        // right after this method returns.
        foreach (PointRecord4 point in document.GetObservations().GetEntries()) {
            if (point.IsFixed) {
                state.Level++;
                if (point.PointState == HeightType.HTYPE_FIXED)
                    state.Padding++;
                if (point.PointState == HeightType.HTYPE_FREE)
                    state.Spacing++;

                if (point.PointState == HeightType.HTYPE_HELMERT)
                    state.Count++;
            }

            point.Rank = 0;
            point.Index = 0;
        }

        state.SetGeometry(new GPntGeometry(GPntGeometry.CreationFlags.Empty));
        {
            // Each height is divided by Level before it is summed, which gives the mean. Example:
            // heights 100.0 and 102.0 with Level 2 give 50.0 + 51.0 = 101.0. With Level zero the
            // geometry stays empty.
            double mean = 0.0;
            foreach (PointRecord4 point in document.GetObservations().GetEntries())
                if (state.Level > 0 && point.IsFixed)
                    mean += (double)point.GetCoordinateC() / state.Level;

            if (state.Level > 0)
                state.GetGeometry().SetCoordinateC(new GCoordinate(GCoordinate.CoordinateType.TypeZ,
                        mean));
            return true;
        }
    }

    /// <summary>
    /// Derives the system size: Rows is the number of observations and Margin the number of
    /// unknowns. Padding is the network points minus the unknowns, and Columns = Rows − Margin is
    /// the degrees of freedom.
    /// </summary>
    private bool CheckRedundancy() {
        PrepareAdjustment();
        state.Rows = document.CountCodes();
        state.Margin = UnknownIndex(document.CountObservations() - 1) + 1;
        state.Padding = state.Level - state.Margin;
        state.Columns = state.Rows - state.Margin;
        // With no point left as fixed, the network is free. Visible marks that RunAdjustment will
        // add a constraint row, and that extra equation raises the degrees of freedom by one.
        // Example: 5 observations and 4 unknowns give Columns 1, which becomes 2.
        if (state.Padding <= 0) {
            state.Visible = true;
            state.Columns++;
        }

        if (state.Margin < 1) {
            WriteTitle(ErrorMessages.nqt());
            return false;
        }

        // The message reports the shortfall plus one. Example: with a fixed point present, 2
        // observations and 4 unknowns give Columns −2 and the number 3.
        if (state.Columns < 0) {
            WriteTitle(string.Format(ErrorMessages.nrg(),
                        Math.Abs(state.Columns) + 1));
            return false;
        }

        // Zero is rejected as well, because WriteStatistics and RunAdjustment divide by Columns.
        if (state.Columns == 0) {
            WriteTitle(ErrorMessages.nqr());
            return false;
        }

        return true;
    }

    /// <summary>
    /// Fills one row per observation. The design row holds -1 at the start point and +1 at the end
    /// point, or is left empty where the point is fixed. Weights and cofactors are diagonal and the
    /// misclosure is the observed difference minus the difference of the provisional heights.
    /// Returns false if an end point is missing or a misclosure is larger than HeightErrFrame.
    /// </summary>
    private bool BuildDesignMatrices(out Matrix design, out Matrix misclosures, out Matrix weights, out Matrix cofactors) {
        // The design matrix is Rows × Margin, the misclosure vector is Rows × 1, and the weights
        // and cofactors are two Rows × Rows diagonal matrices. Row i stands for the i-th entry of
        // GetCodes() throughout RunAdjustment.
        design = new Matrix(state.Rows, state.Margin, CacheDecoder.LookupString(1405701806));
        misclosures = new Matrix(state.Rows, 1, CacheDecoder.LookupString(1405701792));
        weights = new Matrix(state.Rows, state.Rows, CacheDecoder.LookupString(1405701818));
        cofactors = new Matrix(state.Rows, state.Rows, CacheDecoder.LookupString(1405701772));

        for (int row = 0; row < document.CountCodes(); row++) {
            AuxiliaryObservation observation = document.GetCodes()[row];
            int fromIndex = document.FindObservationIndex(observation.GetAnchorPoint(), LookupFlags.Find);
            if (fromIndex < 0)
                return false;

            int toIndex = document.FindObservationIndex(observation.GetSourceAnchorPoint(), LookupFlags.Find);
            if (toIndex < 0)
                return false;

            // Under the standard deviation model the weight is StdErrHeight squared divided by fgd
            // squared, times 1000. Otherwise it is 1000 divided by fgd, so an fgd of 2000 gives
            // 0.5 and a cofactor of 2. Under both models the cofactor is the reciprocal of the
            // weight.
            if (GetDataSet().GetOptions().WeightType == WeightModel.StandardDeviation) {
                weights[row, row] = MathUtil.Square(GetDataSet().GetOptions().StdErrHeight) / MathUtil.Square((double)observation.GetDistance()) *
                                                           1000.0;
                cofactors[row, row] = 1.0 / weights[row, row];
            } else {
                weights[row, row] = 1.0 / (double)observation.GetDistance() * 1000.0;
                cofactors[row, row] = (double)observation.GetDistance() / 1000.0;
            }

            // A column is computed for both ends but written only where that end is an unknown. A
            // fixed end therefore adds nothing to the row, and its height enters through the
            // misclosure alone.
            int column = UnknownIndex(fromIndex);
            if (document.GetObservationsView()[fromIndex].PointState > HeightType.HTYPE_FIXED)
                design[row, column] = -1.0;
            column = UnknownIndex(toIndex);
            if (document.GetObservationsView()[toIndex].PointState > HeightType.HTYPE_FIXED)
                design[row, column] = 1.0;
            // Example: a difference of 1.250 with heights 100.000 at the start and 101.240 at the
            // end gives 1.250 − 101.240 + 100.000 = 0.010.
            misclosures[row, 0] = (double)observation.GetFirstHeightDifference() - (double)document.GetObservationsView()[toIndex].GetCoordinateC() + (double)document.GetObservationsView()[fromIndex].GetCoordinateC();
            double misclosure = misclosures[row, 0];
            // The limit is compared with the absolute value, so −0.010 fails against a limit of
            // 0.005 just as +0.010 does. Rows before the failing one are already filled when false
            // is returned.
            if (Math.Abs(misclosure) > (double)GetDataSet().GetOptions().HeightErrFrame) {
                string fromName = writer.GetTranslator().Format(observation.GetAnchorPoint(), ValueFormatter.FormatOptions.Short).Trim();
                string toName = writer.GetTranslator().Format(observation.GetSourceAnchorPoint(), ValueFormatter.FormatOptions.Short).Trim();
                string misclosureText = writer.GetTranslator().Format(new GHeight(misclosure));
                string limitText = writer.GetTranslator().Format(new GHeight((double)GetDataSet().GetOptions().HeightErrFrame));
                string message = string.Format(ErrorMessages.nqh(), fromName, toName, misclosureText, limitText);
                WriteTitle(message);
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// Builds one 1 × Margin row for the free network. The column advances only over points that
    /// have IsFixed set and a state above HTYPE_FIXED. A column gets 1 for HTYPE_HELMERT points
    /// when any exist (Count &gt; 0), otherwise for HTYPE_FREE points, and 0 for the rest. Example:
    /// three unknown columns in states FREE, HELMERT, FREE give 0 1 0, or 1 0 1 when there is no
    /// Helmert point.
    /// </summary>
    private Matrix BuildConstraintRow() {
        Matrix constraint = new Matrix(1, state.Margin, null);
        int column = 0;
        for (int i = 0; i < document.CountObservations(); i++) {
            PointRecord4 point = document.GetObservationsView()[i];
            if (point.IsFixed
                    && point.PointState > HeightType.HTYPE_FIXED) {
                if (state.Count > 0 && point.PointState == HeightType.HTYPE_HELMERT)
                    constraint[0, column] = 1.0;
                else if (state.Count == 0 && point.PointState == HeightType.HTYPE_FREE)
                    constraint[0, column] = 1.0;
                else
                    constraint[0, column] = 0.0;
                column++;
            }
        }

        return constraint;
    }

    /// <summary>
    /// Writes the global test table from the values RunAdjustment left in state, adds warnings
    /// where values disagree, and returns true in every case.
    /// </summary>
    private bool WriteStatistics() {
        TextTable table;
        double maxDeviation, value, minimum;
        int width = 8;
        writer.WriteWithFlags(ResourceStrings3.GetResourceText116(), ActionMode.Heading);
        table = new TextTable();

        table.AddEntry(ResourceStrings3.GetResourceText128(), state.Columns.ToString(), DataType.Unset, CellFlags.None);
        if (!IsFlagged()) {
            // Width is the weighted sum of squared residuals. Height is the weighted sum of
            // squared misclosures minus the solution term. Both are multiplied by 1,000,000 to go
            // from square metres to square millimetres.
            value = state.Width * 1000.0 * 1000.0;
            table.AddEntry(ResourceStrings3.GetResourceText129(), value.ToString(CacheDecoder.LookupString(1405701953)), DataType.Unset, CellFlags.None);
            value = state.Height * 1000.0 * 1000.0;
            table.AddEntry(ResourceStrings3.GetResourceText130(), value.ToString(CacheDecoder.LookupString(1405701953)), DataType.Unset, CellFlags.None);
        }

        double maximum;
        minimum = maximum = state.Width;
        minimum = Math.Min(state.Height, minimum);
        maximum = Math.Max(state.Height, maximum);
        // The two sums are compared relative to the smaller one, and the test is skipped when that
        // one is near zero to avoid dividing by it. Example: 4.0e-6 and 4.5e-6 differ by 12.5 %
        // and raise the warning.
        if (!MathUtil.IsNearZero(minimum, 1E-8) && Math.Abs((maximum - minimum) / minimum) > 0.1) {
            WriteTitle(ErrorMessages.nre());
            writer.WriteBlankLines(1);
        }

        value = document.OriginY * 1000.0;
        double range;
        string aprioriText = value.ToString(CacheDecoder.LookupString(1405707371))
                .PadLeft(width);
        table.AddEntry(ResourceStrings3.GetResourceText126(), aprioriText, CellFlags.Numeric, AdjustmentRunner2.LookupKeyThree);
        table.AddEntry(ResourceStrings3.GetResourceText125(), (state.Scale * 1000.0).ToString(CacheDecoder.LookupString(1405707371))
                .PadLeft(width), CellFlags.Numeric, AdjustmentRunner2.LookupKeyThree);
        // The interval for the ratio is 1 ± sqrt(2 / Columns). Example: Columns 8 gives 0.5 to
        // 1.5. Columns 1 gives a lower bound of about −0.41, which is clamped to 0.
        range = Math.Sqrt(2.0 / state.Columns);
        state.GetAttributes().SetUpperBound(1.0 + range);
        state.GetAttributes().SetLowerBound(1.0 - range);
        if (state.GetAttributes().GetLowerBound() < 0.0)
            state.GetAttributes().SetLowerBound(0.0);
        if (state.GetAttributes().GetUpperBound() < 0.0)
            state.GetAttributes().SetUpperBound(0.0);
        // The ratio of Scale to the a priori OriginY is reported only when a height standard error
        // is set. When the ratio lies outside the interval, a warning message is shown as well as
        // the table line.
        if (!MathUtil.IsNearZero(GetDataSet().GetOptions().StdErrHeight, 1E-8)) {
            double ratio = state.Scale / document.OriginY;
            state.GetAttributes().SetRatio(ratio);
            table.AddEntry(ResourceStrings3.GetResourceText127(), state.GetAttributes().FormatRatio(), DataType.Unset, CellFlags.None);
            if (state.GetAttributes().IsOutside()) {
                string message = string.Format(ErrorMessages.nqx(), state.GetAttributes().FormatRatio(),
                        state.GetAttributes().FormatInterval());
                AppHost.ShowErrorMessage(LogLevel3.Warning, message, null, null, MessageOptions.None);
            }
        }

        table.AddEntry(ResourceStrings3.GetResourceText121(), state.GetAttributes().FormatInterval(), DataType.Unset, CellFlags.None);
        if (!IsFlagged()) {
            // Opacity, the sum of the per-observation terms from RunAdjustment, is shown next to
            // Rows − Columns for comparison. Rows − Columns equals Margin, or Margin − 1 in a free
            // network; for example, 5 rows with 4 unknowns in a free network give 3.
            value = state.Rows - state.Columns;
            table.AddEntry(ResourceStrings3.GetResourceText122(), state.Opacity.ToString(CacheDecoder.LookupString(1405701953)) + CacheDecoder.LookupString(1405707080) +
                                                      string.Format(ResourceStrings3.GetResourceText028(),
                                                                  value.ToString(CacheDecoder.LookupString(1405701953))),
                    DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText031(), string.Format(CacheDecoder.LookupString(1405701766), state.Tolerance) +
                                                    CacheDecoder.LookupString(1405707080) +
                                                    ResourceStrings3.GetResourceText029(),
                    DataType.Unset, CellFlags.None);
        }

        table.AddEntry(ResourceStrings3.GetResourceText021(), (state.OffsetX * 1000.0).ToString(CacheDecoder.LookupString(1405707371))
                .PadLeft(width), CellFlags.Numeric, AdjustmentRunner2.LookupKeyThree);
        table.AddEntry(ResourceStrings3.GetResourceText022(), (state.OffsetY * 1000.0).ToString(CacheDecoder.LookupString(1405707371))
                .PadLeft(width), CellFlags.Numeric, AdjustmentRunner2.LookupKeyThree);
        // maxDeviation takes the largest absolute value from the matrix statistics, which
        // RunAdjustment switched on before the inversion. In a free network it also considers the
        // constraint value Angle. Above 0.0001 a further message is written.
        maxDeviation = 0.0;
        if (Matrix.GetStatistics().GetIsRunning()) {
            table.AddEntry(ResourceStrings3.GetResourceText035(), string.Format(CacheDecoder.LookupString(1405701766), Matrix.GetStatistics().GetMinValue()) +
                                                      CacheDecoder.LookupString(1405707080) +
                                                      ResourceStrings3.GetResourceText029(),
                    DataType.Unset, CellFlags.None);
            table.AddEntry(ResourceStrings3.GetResourceText036(), string.Format(CacheDecoder.LookupString(1405701766), Matrix.GetStatistics().GetMaxValue()) +
                                                      CacheDecoder.LookupString(1405707080) +
                                                      ResourceStrings3.GetResourceText029(),
                    DataType.Unset, CellFlags.None);
            if (Math.Abs(Matrix.GetStatistics().GetMinValue()) > maxDeviation)
                maxDeviation = Math.Abs(Matrix.GetStatistics().GetMinValue());
            if (Math.Abs(Matrix.GetStatistics().GetMaxValue()) > maxDeviation)
                maxDeviation = Math.Abs(Matrix.GetStatistics().GetMaxValue());
        }

        if (state.Visible) {
            if (!IsFlagged())
                table.AddEntry(ResourceStrings3.GetResourceText033(),
                        string.Format(CacheDecoder.LookupString(1405701766), state.Angle) +
                                CacheDecoder.LookupString(1405707080) +
                                ResourceStrings3.GetResourceText029(),
                        DataType.Unset, CellFlags.None);
            if (Math.Abs(state.Angle) > maxDeviation)
                maxDeviation = Math.Abs(state.Angle);
        }

        writer.ApplyLayout(table, FormatOptions.Default);
        writer.WriteBlankLines(1);
        if (maxDeviation > 0.0001)
            WriteTitle(ErrorMessages.nqu());

        return true;
    }

    /// <summary>
    /// Solves the adjustment with the matrices from BuildDesignMatrices and writes the point table
    /// and the optional observation table. It then fills the remaining state sums and calls
    /// WriteStatistics. It relies on CheckRedundancy having set Rows, Margin and Visible, and on
    /// ValidateNetwork having given every observation end a height and a usable distance.
    /// </summary>
    internal bool RunAdjustment(ProgressDialog progress) {
        progress.Step(); progress.SetKey(ErrorMessages.nrt());
        int codeIndex, fromIndex, toIndex;
        double adjustedHeight, redundancy;
        PointRecord4 point;
        AuxiliaryObservation observation;
        Matrix design, misclosures, weights, cofactors, constraint, solution, residuals, transposed;
        int row, column, termIndex, unknown;
        double correction, closure;
        int pointIndex, index;
        if (!BuildDesignMatrices(out design, out misclosures,
                    out weights, out cofactors))
            return false;

        ReportBuilder2.AddMessage(design, CacheDecoder.LookupString(1405701782));
        ReportBuilder2.AddMessage(misclosures, CacheDecoder.LookupString(1405701860));
        ReportBuilder2.AddMessage(weights, CacheDecoder.LookupString(1405701882));
        ReportBuilder2.AddMessage(cofactors, CacheDecoder.LookupString(1405701832));

        // Combines the design and weights into the normal matrix. Later calls reuse the variables
        // normal, transposed and weighted for other products, so their names do not tell their
        // content.
        Matrix.TransformSymmetric(design, weights, out Matrix normal);
        progress.Step(); progress.SetKey(ErrorMessages.nru());
        constraint = null;

        // With every end an unknown, each design row sums to zero, which makes the normal matrix
        // singular. Adding the Gram product of the constraint row sets the datum so the inversion
        // can succeed.
        if (state.Visible) {
            constraint = BuildConstraintRow();
            if (constraint == null)
                return false;
            ReportBuilder2.AddMessage(constraint, CacheDecoder.LookupString(1405701854));
            Matrix.GramOut(constraint, out Matrix constraintGram);
            Matrix.Add(normal, constraintGram, normal);
        }

        progress.Step(); progress.SetKey(ErrorMessages.nsb());
        // Statistics are switched on before the inversion so that WriteStatistics can report their
        // minimum and maximum afterwards.
        Matrix.GetStatistics().SetIsRunning(true);
        Matrix inverse = normal.Invert(null);
        if (inverse == null)
            return false;
        transposed = design.Transposed();
        transposed.SetName(CacheDecoder.LookupString(1405701676));
        // In the steps that follow, A is design, P is weights, l is misclosures and N⁻¹ is
        // inverse. weighted becomes Aᵀ·P, normal becomes Aᵀ·P·l, transposed becomes N⁻¹·Aᵀ·P, and
        // finally weighted becomes N⁻¹·Aᵀ·P·l, the height corrections used as solution.
        Matrix.MultiplyInto(transposed, weights, out Matrix weighted);

        weighted.SetName(CacheDecoder.LookupString(1405701671));
        Matrix.MultiplyInto(weighted, misclosures, out normal);
        normal.SetName(CacheDecoder.LookupString(1405701691));
        Matrix.MultiplyInto(inverse, weighted, out transposed);
        transposed.SetName(CacheDecoder.LookupString(1405701640));
        Matrix.MultiplyInto(transposed, misclosures, out weighted);
        ReportBuilder2.AddMessage(weighted, CacheDecoder.LookupString(1405701653));
        weighted.SetName(CacheDecoder.LookupString(1405701739));
        solution = weighted;
        residuals = new Matrix(state.Rows, 1, CacheDecoder.LookupString(1405701711));
        // Residuals are first A·x, and l is subtracted in the next loop. state.Width serves only
        // as a row accumulator here and is reset below.
        for (row = 0; row < state.Rows; row++) {
            state.Width = 0.0;
            for (column = 0; column < state.Margin; column++) state.Width += design[row, column] * solution[column, 0];
            residuals[row, 0] = state.Width;
        }

        state.Height = state.Width = 0.0;
        // Width becomes the weighted sum of squared residuals. Height becomes the weighted sum of
        // squared misclosures, from which the product of the solution with Aᵀ·P·l is subtracted
        // next.
        for (row = 0; row < state.Rows; row++) {
            residuals[row, 0] = residuals[row, 0] - misclosures[row, 0];
            state.Width += MathUtil.Square(residuals[row, 0]) * weights[row, row];
            state.Height += MathUtil.Square(misclosures[row, 0]) * weights[row, row];
        }

        ReportBuilder2.AddMessage(residuals, CacheDecoder.LookupString(1405701697));
        // Angle is the constraint row applied to the solution, which is the sum of the chosen
        // corrections. It is added to, not assigned.
        if (state.Visible)
            for (termIndex = 0; termIndex < state.Margin; termIndex++)
                state.Angle += constraint[0, termIndex] * solution[termIndex, 0];

        Matrix.Dot(solution, normal, out double projection);
        state.Height -= projection;
        // normal now receives transposed · residuals, that is N⁻¹·Aᵀ·P·v, and Tolerance receives
        // its squared length. A negative value is logged and ends the run before the square root
        // is taken.
        Matrix.Product(transposed, residuals, normal);
        Matrix.Dot(normal, normal, out state.Tolerance);
        if (state.Tolerance < 0.0) {
            Logger.Log(CacheDecoder.LookupString(1405701719), state.Tolerance,
                    null, Logger.LogOptions.None);
            return false;
        }

        state.Tolerance = Math.Sqrt(state.Tolerance);
        // If GetAutoApply() (the a priori sigma switch) is set, the a priori value OriginY is used as the scale. Otherwise the scale is
        // the square root of the residual sum of squares over the degrees of freedom.
        if (GetDataSet().GetOptions().GetAutoApply())
            state.Scale = document.OriginY;
        else
            state.Scale = Math.Sqrt(state.Width / state.Columns);

        // Only in a free network, transposed and the observation cofactors are applied to inverse
        // before its diagonal is read below for the point standard deviations.
        if (state.Visible) {
            Matrix.CongruenceTransform(transposed, cofactors, inverse);
        }

        writer.WriteWithFlags(ResourceStrings3.GetResourceText020(), ActionMode.Heading);
        writer.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText023(), null);
        writer.HasField(ResourceStrings3.GetResourceText024(), null);
        writer.SetFieldKind(PointReportColumn.PointId, ColumnKind.PntId, null);
        writer.SetFieldKind(PointReportColumn.HeightMeas, ColumnKind.HeightDifference, null);
        ReportBuilder2.WriteTypedCell(writer, PointReportColumn.HeightV, ColumnKind.Text);
        writer.SetFieldKind(PointReportColumn.HeightAdjusted, ColumnKind.HeightDifference, null);
        ReportBuilder2.WriteTypedCell(writer, PointReportColumn.HeightM, ColumnKind.Text);

        writer.WriteRecords(ActionMode.Table);
        // corrections is indexed by point position, not by unknown, so the observation loop can
        // look up both ends directly. Fixed points and points outside the network keep 0.
        Matrix corrections = new Matrix(document.CountObservations(), 1, null);
        progress.Step(); progress.SetKey(ErrorMessages.nrx());
        // unknown advances only for network points not in state HTYPE_FIXED, taking solution rows
        // in point order.
        unknown = 0;
        for (pointIndex = 0; pointIndex < document.CountObservations(); pointIndex++) {
            point = document.GetObservationsView()[pointIndex];
            correction = 0.0;
            if (point.IsFixed) {
                adjustedHeight = (double)point.GetCoordinateC();
                if (point.PointState == HeightType.HTYPE_FIXED) {
                    document.GetObservationsView()[pointIndex].Position3 = new GCoordinate(GCoordinate
							.CoordinateType
							.TypeZ);
                    document.GetObservationsView()[pointIndex].NextPosition = new GCoordinate(GCoordinate
							.CoordinateType
							.TypeZ);
                    corrections[pointIndex, 0] = 0.0;
                } else {
                    correction = solution[unknown, 0];
                    adjustedHeight += correction;
                    corrections[pointIndex, 0] = correction;
                    // The standard deviation is Scale · sqrt(|inverse diagonal|). Example: Scale
                    // 0.002 and a diagonal of 0.25 give 0.001 m, which is stored and printed as
                    // 1.0 mm. The largest value seen is kept as the state distance.
                    double deviation = state.Scale *
                            Math.Sqrt(Math.Abs(inverse[unknown, unknown]));
                    unknown++;
                    double deviationMm = deviation * 1000.0;
                    document.GetObservationsView()[pointIndex].Position3 = new GCoordinate(GCoordinate
							.CoordinateType
							.TypeZ,
                            correction);
                    document.GetObservationsView()[pointIndex].NextPosition = new GCoordinate(GCoordinate
							.CoordinateType
							.TypeZ,
                            deviationMm);
                    if ((double)point.NextPosition > state.GetDistance())
                        state.SetDistance((double)point.NextPosition);
                    ReportBuilder2.WriteNumberCell(writer, PointReportColumn.HeightV, correction * 1000.0);
                    ReportBuilder2.WriteNumberCell(writer, PointReportColumn.HeightM, deviationMm);
                }

                // The adjusted height goes into the point geometry; only network points are
                // written to the table.
                point.Geometry.SetCoordinateC(new GCoordinate(GCoordinate
						.CoordinateType
						.TypeZ, adjustedHeight));
                writer.SetValue(PointReportColumn.PointId, point.PointId);
                writer.SetValue(PointReportColumn.HeightMeas, point.GetCoordinateC());
                writer.SetValue(PointReportColumn.HeightAdjusted,
                        point.Geometry.GetCoordinateC());
                writer.FlushRecords(null);
            }
        }

        writer.WriteTrailer(ActionMode.Table);
        if (GetDataSet().GetOptions().useDistanceError)
            writer.WriteRaw(ResourceStrings3.GetResourceText099(), ActionMode.None);
        else
            writer.WriteRaw(ResourceStrings3.GetResourceText098(), ActionMode.None);
        writer.WriteBlankLines(1);

        progress.Step(); progress.SetKey(ErrorMessages.nrw());
        // The observation table is optional, but the loop below runs in any case, because it also
        // sums Opacity and OffsetY for the statistics.
        if (GetDataSet().GetContext().AdjustedDists) {
            writer.WriteWithFlags(ResourceStrings3.GetResourceText017(), ActionMode.Heading);
            writer.TryWriteRow((ColumnDescriptor)ResourceStrings3.GetResourceText018(), null);
            writer.HasField(ResourceStrings3.GetResourceText019(), null);

            writer.SetFieldKind(LoopReportColumn.FirstPointId, ColumnKind.PntId, null);
            writer.SetFieldKind(LoopReportColumn.SecondPointId, ColumnKind.PntId, null);
            writer.SetFieldKind(LoopReportColumn.DhMeas, ColumnKind.HeightDifference, null);
            writer.SetFieldKind(LoopReportColumn.DhAdjusted, ColumnKind.HeightDifference, null);
            writer.SetFieldKind(LoopReportColumn.IsUnique, ColumnKind.Text, null);
            writer.SetFieldOrder(LoopReportColumn.IsUnique, 1, null);
            ReportBuilder2.WriteTypedCell(writer, LoopReportColumn.DifferenceMeters, ColumnKind.Text);

            writer.SetFieldKind(LoopReportColumn.DistKm, ColumnKind.Text, null);
            writer.SetFieldAlign(LoopReportColumn.DistKm, ColumnFormat2.Right, null);
            ReportBuilder2.WriteTypedCell(writer, LoopReportColumn.DhWeight, ColumnKind.Text);
            ReportBuilder2.WriteTypedCell(writer, LoopReportColumn.DhCorr_Eq, ColumnKind.Text);
            ReportBuilder2.WriteTypedCell(writer, LoopReportColumn.DhCorr, ColumnKind.Text);
            ReportBuilder2.WriteTypedCell(writer, LoopReportColumn.TTest, ColumnKind.Text);
            ReportBuilder2.WriteTypedCell(writer, LoopReportColumn.Redundancy, ColumnKind.Text);
            ReportBuilder2.WriteTypedCell(writer, LoopReportColumn.Limit, ColumnKind.Text);
            ReportBuilder2.WriteTypedCell(writer, LoopReportColumn.Epsilon, ColumnKind.Text);
            writer.WriteRecords(ActionMode.Table);
        }

        for (codeIndex = 0; codeIndex < document.CountCodes(); codeIndex++) {
            observation = document.GetCodesView()[codeIndex];
            fromIndex = document.FindObservationIndex(observation.GetAnchorPoint(), LookupFlags.FindOrReport);
            if (fromIndex < 0)
                return false;

            toIndex = document.FindObservationIndex(observation.GetSourceAnchorPoint(), LookupFlags.FindOrReport);
            if (toIndex < 0)
                return false;

            double residual = residuals[codeIndex, 0];
            double adjustedDifference = (double)(document.GetCodesView()[codeIndex].GetFirstHeightDifference() + (GHeight)residual);
            // closure is the adjusted difference between the end heights minus the observed one,
            // using heights from GetCoordinateC plus each end's correction. Example: heights
            // 100.000 and 101.240, an observation of 1.250, and corrections −0.002 and +0.004 give
            // −0.010 + 0.006 = −0.004.
            closure = (double)((GHeight)((double)document.GetObservationsView()[toIndex].GetCoordinateC() - (double)document.GetObservationsView()[fromIndex].GetCoordinateC()) -
                        observation.GetFirstHeightDifference());
            closure += corrections[toIndex, 0] - corrections[fromIndex, 0];
            redundancy = 0.0;
            // redundancy first holds row i of A times column i of N⁻¹·Aᵀ·P, the hat-matrix
            // diagonal term for this observation. The raw value goes into Opacity before it is
            // clamped to 0..1.
            for (index = 0; index < state.Margin; index++) redundancy += design[codeIndex, index] * transposed[index, codeIndex];

            state.Opacity += redundancy;
            if (redundancy < 0.0)
                redundancy = 0.0;
            if (redundancy > 1.0)
                redundancy = 1.0;
            // adjustedDeviation uses the clamped term, and residualDeviation uses its complement 1
            // − r; both are scaled by Scale and the cofactor. A complement below 0.00005 marks the
            // observation as unique.
            double adjustedDeviation = state.Scale * Math.Sqrt(redundancy * cofactors[codeIndex, codeIndex]);
            redundancy = 1.0 - redundancy;
            bool unique = false;
            if (redundancy < 0.00005)
                unique = true;
            double residualDeviation = state.Scale * Math.Sqrt(redundancy * cofactors[codeIndex, codeIndex]);
            // A near-zero residual deviation is replaced by 0.00001 so the test value stays
            // finite. Example: a closure of −0.004 over 0.002 gives a test value of 2.0.
            if (MathUtil.IsNearZero(residualDeviation, 1E-8))
                residualDeviation = 0.00001;
            double testValue = Math.Abs(closure / residualDeviation);

            state.OffsetY += MathUtil.Square(adjustedDeviation);
            // Columns are filled by what the code assigns, not by their names. Redundancy receives
            // the misclosure in millimetres and Limit the complement 1 − r. DifferenceMeters
            // receives the adjusted deviation, DhCorr_Eq the residual and DhCorr the closure, all
            // in millimetres.
            if (GetDataSet().GetContext().AdjustedDists) {
                writer.SetValue(LoopReportColumn.FirstPointId, observation.GetAnchorPoint());
                writer.SetValue(LoopReportColumn.SecondPointId, observation.GetSourceAnchorPoint());
                writer.SetValue(LoopReportColumn.DhMeas, observation.GetFirstHeightDifference());
                writer.SetValue(LoopReportColumn.DhAdjusted, adjustedDifference);
                if (unique)
                    writer.SetValue(LoopReportColumn.IsUnique, CacheDecoder.LookupString(1405699399));
                ReportBuilder2.WriteNumberCell(writer, LoopReportColumn.DifferenceMeters, adjustedDeviation * 1000.0);
                GDistance distance = observation.GetDistance();
                if (distance.IsReady()) {
                    double kilometres = observation.GetDistance().GetValue() / 1000.0;
                    writer.SetValue(LoopReportColumn.DistKm, kilometres.ToString(CacheDecoder.LookupString(1405707371)));
                }

                ReportBuilder2.WriteNumberCell(writer, LoopReportColumn.DhWeight, weights[codeIndex, codeIndex]);
                ReportBuilder2.WriteNumberCell(writer, LoopReportColumn.DhCorr_Eq, residual * 1000.0);
                ReportBuilder2.WriteNumberCell(writer, LoopReportColumn.DhCorr, closure * 1000.0);
                ReportBuilder2.WriteNumberCell(writer, LoopReportColumn.TTest, testValue);
                ReportBuilder2.WriteNumberCell(writer, LoopReportColumn.Redundancy, misclosures[codeIndex, 0] * 1000.0);
                ReportBuilder2.WriteNumberCell(writer, LoopReportColumn.Limit, redundancy);
                // Epsilon is written only when the test value exceeds auxDistanceB and the
                // adjusted deviation is not near zero, which also keeps the division defined.
                if (testValue > GetDataSet().GetOptions().auxDistanceB && !MathUtil.IsNearZero(adjustedDeviation, 1E-8)) {
                    double epsilon = closure / adjustedDeviation;
                    ReportBuilder2.WriteNumberCell(writer, LoopReportColumn.Epsilon, epsilon);
                }

                writer.FlushRecords(null);
            }
        }

        if (GetDataSet().GetContext().AdjustedDists) {
            writer.WriteTrailer(ActionMode.Table);
            writer.WriteBlankLines(1);
        }

        // OffsetX becomes Scale · sqrt(trace / Margin), the mean standard deviation of the
        // unknowns. OffsetY becomes the root mean square of the adjusted deviations over all
        // observations.
        state.OffsetX = inverse.Trace();
        state.OffsetX = state.Scale * Math.Sqrt(state.OffsetX / state.Margin);
        state.OffsetY = Math.Sqrt(state.OffsetY / state.Rows);
        WriteStatistics();
        GetDataSet().SetDeletable(true);
        return true;
    }

    /// <summary>
    /// Needs at least two observations; with fewer it returns false without writing anything. The
    /// progress dialog lasts for the whole run and is disposed in finally, so early returns from
    /// the checks also close it.
    /// </summary>
    internal bool Execute() {
        bool success = false;
        if (document.CountCodes() > 1) {
            ProgressDialog progress = new ProgressDialog(ProgressDialog.DialogKind.DialogBox);
            try {
                progress.SetMaximum(7L);
                progress.SetTitle(ErrorMessages.nri());
                progress.SetKey(ErrorMessages.nsa());
                progress.SetPosition(1L);
                progress.SetStatusKind(StatusTypes.StatusKind.Generic);
                if (GetDataSet().GetEditable())
                    writer.WriteBlankLines(1);
                if (GetDataSet().GetOptions().GetAutoApply())
                    writer.WriteWithFlags(ResourceStrings3.GetResourceText134(), ActionMode.Heading);
                else
                    writer.WriteWithFlags(ResourceStrings3.GetResourceText133(), ActionMode.Heading);
                if (!GetDataSet().GetEditable())
                    WriteResultSummary();
                // This must come before the summary and before RunAdjustment, because both read
                // the counts it stores in state.
                if (!CheckRedundancy())
                    return false;
                progress.Step(); progress.SetKey(ErrorMessages.nsc());
                if (!IsFlagged()) {
                    TextTable summary = BuildSummaryTable();
                    writer.ApplyLayout(summary, FormatOptions.Default);
                    writer.WriteBlankLines(1);
                    if (!GetDataSet().GetOptions().GetAutoApply()) {
                        WriteDetails();
                        writer.WriteBlankLines(1);
                    }
                }

                progress.Step(); progress.SetKey(ErrorMessages.nrz());
                // RunAdjustment runs only when every network check has passed.
                success = ValidateNetwork();
                if (success)
                    success = RunAdjustment(progress);
            } finally {
                progress.Dispose();
            }
        }

        return success;
    }

    /// <summary>
    /// Column keys for the observation table that RunAdjustment sets up and fills. In that setup,
    /// IsUnique is given a field order of 1.
    /// </summary>
    private enum LoopReportColumn {
        FirstPointId,
        SecondPointId,
        DhMeas,
        DhAdjusted,
        IsUnique,
        DifferenceMeters,
        DistKm,
        DhWeight,
        DhCorr_Eq,
        DhCorr,
        TTest,
        Redundancy,
        Limit,
        Epsilon
    }

    /// <summary>
    /// Column keys for the point table. HeightV and HeightM receive the correction and its standard
    /// deviation in millimetres.
    /// </summary>
    private enum PointReportColumn {
        PointId,
        HeightMeas,
        HeightV,
        HeightAdjusted,
        HeightM
    }
}
