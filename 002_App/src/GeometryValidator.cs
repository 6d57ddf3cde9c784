/*
 * Merges a measured survey point into an existing one and writes text reports through a
 * PointRecorder. ApplyAdjustment first lets MergePoints take attributes from whichever point the
 * PointGroupState ranks first. Then, band by band, it applies the rules in state.GetPoints() whose
 * min index (position) or max index (height) matches the band, either replacing coordinates or
 * averaging them by weight. Every changed band goes to WriteAdjustmentBlock, which writes a
 * four-row table of original, adjusted, difference and result, one row per WriteRow call.
 * ReportAdjustments writes the same blocks from a PointContext, and WriteMeasurementReport
 * corrects one measurement by offsets and logs its old and new values.
 */
using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public static class GeometryValidator
{
    /// <summary>
    /// Column indexes into the SurveyTable shared by WriteAdjustmentBlock and WriteRow.
    /// WriteAdjustmentBlock gives each index its ColumnKind: name is 0, X, Y and Z are 1 to 3, the
    /// SX and SY weights are 4 and 5, precision is 6 and code is 7.
    /// </summary>
    private const int NameColumn    = 0;
    private const int XColumn       = 1;
    private const int YColumn       = 2;
    private const int ZColumn       = 3;
    private const int WeightXColumn = 4;
    private const int WeightYColumn = 5;
    private const int PrecColumn    = 6;
    private const int CodeColumn    = 7;

    /// <summary>
    /// Writes one row into the table that WriteAdjustmentBlock reuses for every row. The point
    /// fills the cells first, then the name and the two weights overwrite theirs, and FlushRecords
    /// emits the row.
    /// </summary>
    private static void WriteRow(PointRecorder recorder, SurveyTable table, GPoint point, WeightRange range, GPntWeight weight, string name, string code)
    {
        table.FillFromPoint(point, SurveyTable.UpdateMode.Default);
        table.SetValue(NameColumn, name); // Name
        // The left weight goes to the SX cell and the right weight to SY; WriteAdjustmentBlock
        // passes the horizontal weight as left and the height weight as right.
        table.SetValue(WeightXColumn, weight.GetLeftWeight()); // SX
        table.SetValue(WeightYColumn, weight.GetRightWeight()); // SY
        // Only the difference row passes a code text, the deviation summary; null or blank text
        // leaves the code cell as FillFromPoint left it.
        if (!string.IsNullOrWhiteSpace(code))
        {
            table.SetLabel(CodeColumn, code); // Code
        }

        recorder.FlushRecords(table);
    }

    /// <summary>
    /// Writes one report block for a single geometry: a header naming the original point plus an
    /// optional note, then rows for the original geometry, the measured geometry, their difference
    /// with a deviation summary, and the result, closed by a line of precision formats. The *Source
    /// arguments are measured geometries and the *Result arguments merged ones; a side whose source
    /// or result is null is left out. Nothing is written when no difference can be formed.
    /// </summary>
    private static void WriteAdjustmentBlock(PointRecorder recorder, IFullPointRecord original, IFullPointRecord adjusted, GPntGeometry geometry, WeightRange range,
                                             GPntGeometry horizontalSource, GPntGeometry heightSource, GPntGeometry horizontalResult, GPntGeometry heightResult,
                                             string note)
    {
        SurveyTable table;
        GPoint difference;
        string header;
        GPoint adjustedPoint;
        string deviation;
        bool hasWeights;
        GWeight weight;
        GPoint resultPoint;
        GPoint originalPoint;

        // The original row shows the range's min and low weights and the adjusted row its max and
        // high weights, matching how ApplyAdjustment weights original and measured coordinates; in
        // each pair the first is the horizontal weight and the second the height weight.
        GPntWeight originalWeight = new GPntWeight(range.GetMinWeight(), range.GetLowWeight());
        GPntWeight adjustedWeight = new GPntWeight(range.GetMaxWeight(), range.GetHighWeight());

        table = new SurveyTable(recorder);
        // The layout from ResourceStrings8 is loaded first, and the cell kinds are then set column
        // by column.
        table.TryLoadPoint((ColumnDescriptor)ResourceStrings8.GetSurveyTableLayout());

        table.SetCellKind(NameColumn,    ColumnKind.Text);
        table.SetCellRepeat(NameColumn, -8);
        table.SetCellKind(XColumn,       ColumnKind.Coord_X);
        table.SetCellKind(YColumn,       ColumnKind.Coord_Y);
        table.SetCellKind(ZColumn,       ColumnKind.Coord_Z);
        table.SetCellKind(WeightXColumn, ColumnKind.Weight);
        table.SetCellKind(WeightYColumn, ColumnKind.Weight);
        table.SetCellKind(PrecColumn,    ColumnKind.Prec);
        table.SetCellKind(CodeColumn,    ColumnKind.Code);

        // A side is shown only when both its measured source and its result exist;
        // ReportAdjustments passes the same geometry for both, and ApplyAdjustment's compact path
        // passes one pair for both sides.
        bool hasHorizontal = horizontalSource != null && horizontalResult != null;
        bool hasHeight = heightSource != null && heightResult != null;
        hasWeights = false;

        // hasWeights becomes true if any of the four weights (max, min, high, low) is not a unit
        // weight; when all four are unit, the SX and SY cells are flagged before the table header
        // is written.
        weight = range.GetMaxWeight();

        if (!weight.IsUnit() || !range.GetMinWeight().IsUnit())
        {
            hasWeights = true;
        }

        weight = range.GetHighWeight();

        if (!weight.IsUnit() || !range.GetLowWeight().IsUnit())
        {
            hasWeights = true;
        }

        GDistance distance;

        // distance keeps this default unless both horizontal positions are fixed; the deviation
        // text includes it only when IsReady reports true.
        distance = default(GDistance);

        difference = new GPoint(GDataObject.CreationOptions.None);

        // The horizontal difference is original minus measured for each coordinate: original X
        // 100.00 and measured X 99.97 give dX 0.03. Both geometries must be fixed, otherwise X, Y
        // and the distance stay unset.
        if (hasHorizontal && geometry.IsFixed() && horizontalSource.IsFixed())
        {
            difference.SetXValue((double)geometry.GetCoordinateA() - (double)horizontalSource.GetCoordinateA());

            difference.SetYValue((double)geometry.GetCoordinateB() - (double)horizontalSource.GetCoordinateB());

            distance = GeometryOps.Distance(geometry, horizontalSource);
        }

        // The height difference needs HasCoordinateC on both geometries.
        if (hasHeight && geometry.HasCoordinateC() && heightSource.HasCoordinateC())
        {
            difference.SetZValue((double)geometry.GetCoordinateC() - (double)heightSource.GetCoordinateC());
        }

        // Unless the difference point is fixed or free after the two steps above, the method
        // returns before writing the header or anything else.
        if (!difference.IsFixed() && !difference.IsFree())
        {
            return;
        }

        // AppState.GetFlagA() selects between two header templates; either one is filled with the
        // original's compact, trimmed id as its first argument.
        if (AppState.GetFlagA())
        {
            header = ResourceStrings8.GetAdjustmentHeaderAlt();
        }
        else
        {
            header = ResourceStrings8.GetAdjustmentHeader();
        }

        header = string.Format(header, recorder.GetTranslator().Format(original.GetId()
                                                                     , ValueFormatter.FormatOptions.Compact).Trim());

        // A non-blank note, such as the band's geometry name passed by ApplyAdjustment or
        // ReportAdjustments, is appended after a separator string.
        if (!string.IsNullOrWhiteSpace(note))
        {
            header = header + CacheDecoder.LookupString(1405699992) + note;
        }

        // Pending line output is flushed so that the header is written as its own block.
        recorder.FlushLastLine();
        recorder.WriteRaw(header, ActionMode.Block);

        // Row labels are fields 0 to 3 of the label descriptor, in row order. All four reads use
        // the same field key, as do the deviation and precision format reads below.
        ColumnDescriptor rowLabels = (ColumnDescriptor) ResourceStrings8.GetAdjustmentRowLabels();
        string originalLabel   = (string) rowLabels.FieldAt(0, CacheDecoder.LookupString(1405698156));
        string adjustedLabel   = (string) rowLabels.FieldAt(1, CacheDecoder.LookupString(1405698156));
        string differenceLabel = (string) rowLabels.FieldAt(2, CacheDecoder.LookupString(1405698156));
        string resultLabel     = (string) rowLabels.FieldAt(3, CacheDecoder.LookupString(1405698156));

        ColumnDescriptor deviationFormats = (ColumnDescriptor) ResourceStrings8.GetDeviationFormats();
        string distanceFormat = (string) deviationFormats.FieldAt(0, CacheDecoder.LookupString(1405698156));
        string averageFormat  = (string) deviationFormats.FieldAt(1, CacheDecoder.LookupString(1405698156));

        // The original row uses the original point with geometry 0 replaced by the geometry passed
        // in, so the reported band always appears in slot 0 of the table.
        originalPoint = original.GetTypedItem();
        originalPoint.SetGeometryAt(0, geometry.GetTypedItem());

        adjustedPoint = adjusted.GetTypedItem();

        // The adjusted row takes its position from horizontalSource, or has its position cleared
        // when there is none, and then takes its height from heightSource when that has a C
        // coordinate.
        if (horizontalSource != null)
        {
            adjustedPoint.SetGeometryAt(0, horizontalSource.GetTypedItem());
        }
        else
        {
            adjustedPoint.GetGeometryAt(0).ClearPosition();
        }

        adjustedPoint.ResetCoordinateFlag();

        if (heightSource != null && heightSource.HasCoordinateC())
        {
            adjustedPoint.SetZValue((double)heightSource.GetCoordinateC());
        }

        // The result row starts again from the original point, then takes horizontalResult as
        // geometry 0 and heightResult's C coordinate when present; without either it keeps what
        // GetTypedItem returned.
        resultPoint = original.GetTypedItem();

        if (horizontalResult != null)
        {
            resultPoint.SetGeometryAt(0, horizontalResult);
        }

        if (heightResult != null && heightResult.HasCoordinateC())
        {
            resultPoint.GetGeometryAt(0).SetCoordinateC(heightResult.GetCoordinateC());
        }

        if (!hasWeights)
        {
            table.SetCellFlag(WeightXColumn, true);
            table.SetCellFlag(WeightYColumn, true);
        }

        // The table header is written before the rows, the trailer after the difference row, and
        // the result row and precision line after the trailer.
        recorder.WriteRecords(table, ActionMode.Block);

        WriteRow(recorder, table, originalPoint, range, originalWeight, originalLabel, null);
        WriteRow(recorder, table, adjustedPoint, range, adjustedWeight, adjustedLabel, null);

        deviation = string.Empty;

        // The deviation text starts with the formatted horizontal distance when one was computed.
        if (distance.IsReady())
        {
            deviation = string.Format(distanceFormat, recorder.GetTranslator().Format(distance).Trim());
        }

        // When dX and dY exist, their root mean square is appended: dX 0.03 and dY 0.04 give
        // sqrt(0.5 × (0.0009 + 0.0016)) = sqrt(0.00125) ≈ 0.0354.
        if (difference.IsFixed())
        {
            GDistance avgVarDist = (GDistance) Math.Sqrt(0.5 * (MathUtil.Square(difference.GetXValue()) +
                                                                MathUtil.Square(difference.GetYValue())));
            deviation = deviation + CacheDecoder.LookupString(1405709714) + string.Format(averageFormat, recorder.GetTranslator().Format(avgVarDist).Trim());
        }

        // The difference row has default weights and carries the deviation text in its code cell.
        WriteRow(recorder, table, difference, range, new GPntWeight(), differenceLabel, deviation);

        recorder.WriteTrailer(table, ActionMode.Block);

        WriteRow(recorder, table, resultPoint, range, new GPntWeight(), resultLabel, null);

        // The range's bound kinds pick the precision formats: the min bound's integer value plus
        // one selects the horizontal format and the max bound's the height format, so a value of 0
        // reads field 1. ReportAdjustments sets both bounds to None before calling.
        ColumnDescriptor precisionFormats = (ColumnDescriptor) ResourceStrings8.GetPrecisionFormats();
        int minBound = (int) range.GetMinBound();
        int maxBound = (int) range.GetMaxBound();

        string horizontalFormat = (string) precisionFormats.FieldAt(minBound + 1, CacheDecoder.LookupString(1405698156));
        string heightFormat     = (string) precisionFormats.FieldAt(maxBound + 1, CacheDecoder.LookupString(1405698156));

        // X and Y share the horizontal format and Z takes the height format; this label row is
        // flushed, and a blank line ends the block.
        table.SetLabel(XColumn, horizontalFormat);
        table.SetLabel(YColumn, horizontalFormat);
        table.SetLabel(ZColumn, heightFormat);

        recorder.FlushRecords(table);
        recorder.WriteBlankLines(1);
    }

    /// <summary>
    /// Fills precision, point type and origin from the user's point defaults, each only when the
    /// point has no value for it, so values already set are kept.
    /// </summary>
    public static void FillDefaultPointAttributes(GPoint point)
    {
        if (!point.GetPrecision().HasValue())
        {
            point.SetPrecision(AppHost.GetUserSettings().GetPointDefaults().DefaultPrecision);
        }

        // point.GetType() here is the point's own member returning its point type, since it is
        // tested with HasValue and matched by SetPntType; it is not object.GetType.
        if (!point.GetType().HasValue())
        {
            point.SetPntType(AppHost.GetUserSettings().GetPointDefaults().DefaultType);
        }

        if (!point.GetOrigin().HasValue())
        {
            point.SetOrigin(AppHost.GetUserSettings().GetPointDefaults().DefaultOrigin);
        }
    }

    /// <summary>
    /// Has the same effect as FillDefaultPointAttributes, which it calls directly.
    /// </summary>
    public static void EnsurePointDefaults(GPoint point)
    {
        FillDefaultPointAttributes(point);
    }

    /// <summary>
    /// Moves precision markers between the primary and secondary geometry, clears the marker left
    /// behind, and returns true if either rule fired. The first rule handles a fixed primary with
    /// default precision and the second a fixed secondary whose precision is in the special range.
    /// They run in that order, so a secondary filled by the first rule is what the second rule then
    /// tests.
    /// </summary>
    public static bool NormalizePrecisionFlags(GPoint point)
    {
        bool changed = false;

        if (point.GetPrimaryGeometry().IsFixed() && ValidationRules.IsDefaultPrecision(point.GetPrimaryGeometry().GetPrecision()))
        {
            // The primary is copied over unless the secondary is already fixed with default
            // precision; either way, the primary's precision is then set to '\0'.
            if (!ValidationRules.IsDefaultPrecision(point.GetSecondaryGeometry().GetPrecision()) ||
                !point.GetSecondaryGeometry().IsFixed())
            {
                point.CopyPrimaryToSecondary();
            }

            point.GetPrimaryGeometry().SetPrecision((GPntPrec)'\0');
            changed = true;
        }

        // Unless the primary is itself fixed with a special-range precision, the secondary is
        // moved into it and fully cleared; in every case the secondary's precision then becomes
        // '\0'.
        if (point.GetSecondaryGeometry().IsFixed() && ValidationRules.IsSpecialPrecisionRange(point.GetSecondaryGeometry().GetPrecision()))
        {
            if (!ValidationRules.IsSpecialPrecisionRange(point.GetPrimaryGeometry().GetPrecision()) ||
                !point.GetPrimaryGeometry().IsFixed())
            {
                point.CopySecondaryToPrimary();
                point.GetSecondaryGeometry().ClearAll();
            }

            point.GetSecondaryGeometry().SetPrecision((GPntPrec)'\0');
            changed = true;
        }

        return changed;
    }

    /// <summary>
    /// Returns the data source's label for the index when the point's Geometry() is a GDataSource;
    /// otherwise it formats a generic name from a looked-up base string and the index.
    /// </summary>
    public static string GetSourceLabel(GPoint point, int index)
    {
        GDataSource source = point.Geometry() as GDataSource;

        if (source == null)
        {
            return GPntGeometry.FormatGeometryName(CacheDecoder.LookupString(1405709862)
                                              , index);
        }

        return source.GetGeometryLabel(index);
    }

    /// <summary>
    /// Replaces the primary geometry with the one the origin point maps the geographic geometry to;
    /// without info, or when TryGetGeometryAlt fails, the point is unchanged.
    /// </summary>
    public static void ResolveLinkedGeometry(GPoint point)
    {
        GPntGeometry geometry;

        if (point.HasInfo() && AppHost.GetOriginPoint().TryGetGeometryAlt(point.GetGeographicGeometry(), out geometry))
        {
            point.SetPrimaryGeometry(geometry);
        }
    }

    /// <summary>
    /// Writes type, code, zone number, cadastre number and extended info into result from the
    /// primary point, filling gaps from the secondary only while state.GetIsValid() is true.
    /// Returns true when the second point is primary or the state is valid; with an invalid state
    /// and the first point primary it returns false even though result was written.
    /// </summary>
    public static bool MergePoints(GPoint first, GPoint second, GPoint result, PointGroupState state)
    {
        GPoint primary, secondary;

        bool changed = false;

        // When the current range kind is Second, the measured point's attributes take priority;
        // otherwise the original's do.
        if (state.GetCurrent() == WeightRange.RangeKind.Second)
        {
            primary = second;
            secondary = first;
            changed = true;
        }
        else
        {
            primary = first;
            secondary = second;
        }

        GPntType pntType = primary.GetType();

        if (state.GetIsValid())
        {
            changed = true;

            if (!pntType.HasValue())
            {
                pntType = secondary.GetType();
            }
        }

        GPntCode code = primary.GetCode().GetTypedItem();

        if (state.GetIsValid() && !code.IsReady())
        {
            code = secondary.GetCode().GetTypedItem();
        }

        GZoneNumber zone = primary.GetZpmzNo();

        if (state.GetIsValid() && !zone.HasValue())
        {
            zone = secondary.GetZpmzNo();
        }

        GCadastreNo cadastre = primary.GetCadastreNo();

        if (state.GetIsValid() && !cadastre.HasValue())
        {
            cadastre = secondary.GetCadastreNo();
        }

        result.SetPntType(pntType);
        result.SetPntCode(code);

        result.SetZoneNumber(zone);
        result.SetCadastreNo(cadastre);

        // Only indexes the primary has are written, so an index that only the secondary has is not
        // copied; an empty primary entry is replaced by the secondary's only under a valid state.
        for (int index = 0; index < GPoint.ExtendedInfoCount; index++)
        {
            if (primary.HasIndex(index))
            {
                GPntExtendedInfo info = primary.GetExtendedInfo(index);

                if (state.GetIsValid() && !info.HasValue() && secondary.HasIndex(index))
                {
                    info = secondary.GetExtendedInfo(index);
                }

                result.SetExtendedInfoAt(index, info);
            }
        }

        return changed;
    }

    /// <summary>
    /// Builds result from original and measured band by band and reports each changed band. result
    /// starts as original.GetTypedItem(), and a null recorder is replaced by a new one registered
    /// in ItemRegistry. Returns true on every path; whether anything changed is stored through
    /// state.SetIsActive.
    /// </summary>
    public static bool ApplyAdjustment(PointRecorder recorder, GPoint original, GPoint measured, out GPoint result, PointGroupState state)
    {
        result = original.GetTypedItem();

        if (recorder == null)
        {
            recorder = new PointRecorder();

            ItemRegistry.Upsert(recorder);
        }

        // Every geometry band of the original is created before the bands are read below.
        for (int geometry = 0; geometry < GPoint.GeometryCount; geometry++) original.GetGeometryAt(geometry);

        WeightRange horizontalRange;
        WeightRange heightRange;
        int heightIndex;
        WeightRange heightRule;

        GWeight weight;
        WeightRange summaryRange;

        // MergePoints runs first, so its change flag seeds editingMade before any coordinate rule
        // is applied.
        bool editingMade = MergePoints(original, measured, result, state);

        int index;

        GPntGeometry horizontalSource;
        GPntGeometry heightSource;
        GPntGeometry horizontalResult;
        GPntGeometry heightResult;

        WeightRange range;
        double weightSum;
        bool hasAdjustment;
        bool hasHorizontal;
        bool hasHeight;
        WeightRange horizontalRule;

        bool headerWritten = false;

        // Rule i applies to this band's position when its min index equals the band, and to its
        // height when its max index does; i is also the index of the measured geometry that
        // supplies the values. The inner loops don't stop at the first match, so when several
        // rules match, the last one sets the sources reported for the band.
        for (int band = 0; band < GPoint.GeometryCount; band++)
        {
            hasAdjustment = false;
            hasHorizontal = false;
            hasHeight = false;

            original.GetGeometryAt(band);

            horizontalSource = null;
            heightSource = null;
            horizontalResult = null;
            heightResult = null;
            horizontalRule = null;
            heightRule = null;

            for (index = 0; index < GPoint.GeometryCount; index++)
            {
                if (state.GetPoints()[index]
                         .GetMinIndex() == band)
                {
                    horizontalRange = state.GetPoints()[index];

                    horizontalRule = horizontalRange;

                    // A rule changes the result only when the measured geometry has a fixed
                    // position; otherwise it is still remembered in horizontalRule but nothing is
                    // written.
                    if (measured.GetGeometryAt(index)
                                .IsFixed())
                    {
                        // Replace copies the measured X, Y and precision into the band.
                        if (horizontalRange.GetMinBound() == WeightRange.BoundKind.Replace)
                        {
                            editingMade = true;

                            result.GetGeometryAt(horizontalRange.GetMinIndex()).SetCoordinateA(measured.GetGeometryAt(index)
                                                                                                       .GetCoordinateA());
                            result.GetGeometryAt(horizontalRange.GetMinIndex()).SetCoordinateB(measured.GetGeometryAt(index)
                                                                                                       .GetCoordinateB());
                            result.GetGeometryAt(horizontalRange.GetMinIndex()).SetPrecision(measured.GetGeometryAt(index)
                                                                                                     .GetPrecision());
                        }
                        else if (horizontalRange.GetMinBound() == WeightRange.BoundKind.Weighted)
                        {
                            editingMade = true;

                            // Weighted averaging needs a fixed original position. Each coordinate
                            // is min/(min+max) × original + max/(min+max) × measured: with min 1,
                            // max 3, original X 100 and measured X 104 this gives 0.25 × 100 +
                            // 0.75 × 104 = 103. If both weights are zero, the shares are 0/0 and
                            // the coordinates become NaN.
                            if (original.GetGeometryAt(horizontalRange.GetMinIndex())
                                        .IsFixed())
                            {
                                weight = horizontalRange.GetMaxWeight();
                                double maxWeight = weight.GetWeightValue();
                                weight = horizontalRange.GetMinWeight();

                                weightSum = maxWeight + weight.GetWeightValue();

                                weight = horizontalRange.GetMinWeight();
                                double partX = weight.GetWeightValue() /
                                               weightSum * (double)original.GetGeometryAt(horizontalRange.GetMinIndex()).GetCoordinateA();
                                weight = horizontalRange.GetMaxWeight();
                                double cordErrX = partX + weight.GetWeightValue() / weightSum *
                                                  (double)measured.GetGeometryAt(index).GetCoordinateA();

                                weight = horizontalRange.GetMinWeight();

                                double partY = weight.GetWeightValue() /
                                               weightSum * (double)original.GetGeometryAt(horizontalRange.GetMinIndex()).GetCoordinateB();
                                weight = horizontalRange.GetMaxWeight();
                                double cordErrY = partY + weight.GetWeightValue() / weightSum *
                                                  (double)measured.GetGeometryAt(index).GetCoordinateB();

                                result.GetGeometryAt(horizontalRange.GetMinIndex()).SetXValue(cordErrX);
                                result.GetGeometryAt(horizontalRange.GetMinIndex()).SetYValue(cordErrY);

                                // The measured precision is taken only when the original had none.
                                if (!original.GetGeometryAt(horizontalRange.GetMinIndex())
                                             .GetPrecision().HasValue())
                                {
                                    result.GetGeometryAt(horizontalRange.GetMinIndex()).SetPrecision(measured.GetGeometryAt(index).
                                                                                                             GetPrecision());
                                }
                            }
                            else
                            {
                                // Without a fixed original position there is nothing to average. A
                                // warning is reported, the rule's min bound is switched to
                                // Replace, and the measured values are copied as in the Replace
                                // case. The switch stays on the rule object, so it also decides
                                // the precision format in WriteAdjustmentBlock.
                                ItemUpdater.ReportWarning(ErrorIds.HorizontalNotAveraged(), measured.PntId());
                                horizontalRange.SetMinBound(WeightRange.BoundKind.Replace);
                                result.GetGeometryAt(horizontalRange.GetMinIndex())
                                      .SetCoordinateA(measured.GetGeometryAt(index).GetCoordinateA());
                                result.GetGeometryAt(horizontalRange.GetMinIndex())
                                      .SetCoordinateB(measured.GetGeometryAt(index).GetCoordinateB());
                                result.GetGeometryAt(horizontalRange.GetMinIndex())
                                      .SetPrecision(measured.GetGeometryAt(index).GetPrecision());
                            }
                        }

                        // A fixed measured position marks the band adjusted even when the bound is
                        // neither Replace nor Weighted and no value was written.
                        hasAdjustment = true;
                        hasHorizontal = true;

                        horizontalSource = measured.GetGeometryAt(index);
                        horizontalResult = result.GetGeometryAt(band);
                    }
                }
            }

            // Heights follow the same scheme using the max index, the IsFree test, the high weight
            // for the measured value and the low weight for the original: low 1, high 1, original
            // Z 10.00 and measured Z 10.04 average to 10.02.
            for (heightIndex = 0; heightIndex < GPoint.GeometryCount; heightIndex++)
            {
                if (state.GetPoints()[heightIndex].GetMaxIndex() == band)
                {
                    heightRange = state.GetPoints()[heightIndex];

                    heightRule = heightRange;

                    if (measured.GetGeometryAt(heightIndex).IsFree())
                    {
                        if (heightRange.GetMaxBound() == WeightRange.BoundKind.Replace)
                        {
                            editingMade = true;

                            result.GetGeometryAt(heightRange.GetMaxIndex()).SetCoordinateC(measured.GetGeometryAt(heightIndex)
                                                                                                   .GetCoordinateC());
                        }
                        else if (heightRange.GetMaxBound() == WeightRange.BoundKind.Weighted)
                        {
                            editingMade = true;

                            if (original.GetGeometryAt(heightRange.GetMaxIndex()).IsFree())
                            {
                                weight = heightRange.GetHighWeight();
                                double highWeight = weight.GetWeightValue();
                                weight = heightRange.GetLowWeight();

                                double heightWeightSum = highWeight + weight.GetWeightValue();

                                weight = heightRange.GetLowWeight();
                                double partZ = weight.GetWeightValue() /
                                               heightWeightSum * (double)original.GetGeometryAt(heightRange.GetMaxIndex()).GetCoordinateC();
                                weight = heightRange.GetHighWeight();
                                double cordErr = partZ + weight.GetWeightValue() / heightWeightSum *
                                                 (double)measured.GetGeometryAt(heightIndex).GetCoordinateC();

                                result.GetGeometryAt(heightRange.GetMaxIndex()).SetZValue(cordErr);
                            }
                            else
                            {
                                // As for positions, a missing original height turns the rule's max
                                // bound into Replace, and the measured C coordinate is copied.
                                ItemUpdater.ReportWarning(ErrorIds.HeightNotAveraged(), measured.PntId());
                                heightRange.SetMaxBound(WeightRange.BoundKind.Replace);
                                result.GetGeometryAt(heightRange.GetMaxIndex()).SetCoordinateC(measured.GetGeometryAt(heightIndex).GetCoordinateC());
                            }
                        }

                        hasAdjustment = true;
                        hasHeight = true;

                        heightSource = measured.GetGeometryAt(heightIndex);
                        heightResult = result.GetGeometryAt(band);
                    }
                }
            }

            if (hasAdjustment)
            {
                // In compact mode only the first adjusted band is reported. Its block uses
                // geometry 0 and one source/result pair for both sides: the horizontal pair when
                // there is one, otherwise the height pair.
                if (AppHost.GetUserSettings().GetAdjustmentSettings().CompactReport)
                {
                    string compactNote = string.Empty;

                    // The height rule's max index and bound are merged into the horizontal rule,
                    // or the height rule is used alone. No Clone is made here, so these setters
                    // change the rule object taken from state.GetPoints().
                    summaryRange = horizontalRule;

                    if (heightRule != null)
                    {
                        if (summaryRange == null)
                        {
                            summaryRange = heightRule;
                        }

                        summaryRange.SetMaxIndex(heightRule.GetMaxIndex());

                        summaryRange.SetMaxBound(heightRule.GetMaxBound());
                    }

                    if (!headerWritten)
                    {
                        if (hasHorizontal)
                        {
                            WriteAdjustmentBlock(recorder, original, measured, original.GetGeometryAt(0), summaryRange, horizontalSource, horizontalSource, horizontalResult, horizontalResult, compactNote);

                            headerWritten = true;
                        }
                        else if (hasHeight)
                        {
                            WriteAdjustmentBlock(recorder, original, measured, original.GetGeometryAt(0), summaryRange, heightSource, heightSource, heightResult, heightResult, compactNote);

                            headerWritten = true;
                        }
                    }
                }
                else
                {
                    // In full mode every adjusted band gets its own block, headed by the band's
                    // geometry name when the original's data source is loaded.
                    string note = string.Empty;
                    GDataSource gds = original.Geometry() as GDataSource;

                    if (gds != null && gds.IsLoaded())
                    {
                        note = gds.GetGeometries()[band]
                                  .GetName();
                    }

                    range = horizontalRule;

                    if (heightRule != null)
                    {
                        if (range == null)
                        {
                            range = heightRule;
                        }

                        range.SetMaxIndex(heightRule.GetMaxIndex());

                        range.SetMaxBound(heightRule.GetMaxBound());
                    }

                    // The original row shows only what was adjusted: the position is cleared when
                    // there was no horizontal change and the height when there was no height
                    // change, and the matching source and result are passed as null.
                    GPntGeometry geometry = original.GetGeometryAt(band)
                                                    .GetTypedItem();

                    if (!hasHorizontal)
                    {
                        horizontalSource = null;
                        horizontalResult = null;

                        geometry.ClearPosition();
                    }

                    if (!hasHeight)
                    {
                        heightSource = null;
                        heightResult = null;

                        geometry.ClearHeight();
                    }

                    WriteAdjustmentBlock(recorder, original, measured, geometry, range, horizontalSource, heightSource, horizontalResult, heightResult, note);
                }
            }
        }

        state.SetIsActive(editingMade);

        return true;
    }

    /// <summary>
    /// Writes a block for each band that some rule in context.GetRules() targets, comparing
    /// context.GetMinPoint() with context.GetMaxPoint() and passing the measured geometries as both
    /// source and result. The recorder comes from host, then from the context's view state, and
    /// otherwise is a new registered one.
    /// </summary>
    public static void ReportAdjustments(ElementHost host, PointContext context)
    {
        WeightRange range;

        PointRecorder recorder = null;

        if (host != null)
        {
            recorder = host.GetReference();
        }

        if (recorder == null)
        {
            recorder = context.GetViewState();
        }

        if (recorder == null)
        {
            recorder = new PointRecorder();

            ItemRegistry.Upsert(recorder);
        }

        GPoint original = context.GetMinPoint();
        int band;
        int index;
        GPoint measured = context.GetMaxPoint();
        int heightIndex;
        WeightRange heightRule;
        GPntGeometry horizontalSource, heightSource;

        for (band = 0; band < GPoint.GeometryCount; band++)
        {
            horizontalSource = null;
            heightSource = null;

            WeightRange horizontalRule = null;

            heightRule = null;

            bool found = false;

            // Unlike ApplyAdjustment, each search stops at the first matching rule, and the
            // measured geometry is taken whether or not it is fixed.
            for (index = 0; index < GPoint.GeometryCount; index++)
            {
                if (context.GetRules()
                           .GetPoints()[index].GetMinIndex() == band)
                {
                    horizontalRule = context.GetRules()
                                            .GetPoints()[index];

                    horizontalSource = measured.GetGeometryAt(index);

                    found = true;

                    break;
                }
            }

            for (heightIndex = 0; heightIndex < GPoint.GeometryCount; heightIndex++)
            {
                if (context.GetRules()
                           .GetPoints()[heightIndex].GetMaxIndex() == band)
                {
                    heightRule = context.GetRules()
                                        .GetPoints()[heightIndex];

                    heightSource = measured.GetGeometryAt(heightIndex);

                    found = true;

                    break;
                }
            }

            if (found)
            {
                string note = string.Empty;
                GDataSource gds = original.Geometry() as GDataSource;

                if (gds != null && gds.IsLoaded())
                {
                    note = gds.GetGeometries()[band]
                              .GetName();
                }

                range = horizontalRule;

                if (range == null)
                {
                    range = heightRule;
                }

                // A band without a usable rule logs a message and ends the whole report, so later
                // bands are not written.
                if (range == null)
                {
                    Logger.Log(CacheDecoder.LookupString(1405689513));

                    return;
                }

                // The rule is cloned before its bounds are set to None, so these setters act on
                // the object Clone returns; None then selects its own precision format in
                // WriteAdjustmentBlock.
                range = range.Clone();

                range.SetMinBound(WeightRange.BoundKind.None);

                if (heightRule != null)
                {
                    range.SetMaxIndex(heightRule.GetMaxIndex());

                    range.SetMaxBound(WeightRange.BoundKind.None);
                }

                WriteAdjustmentBlock(recorder, original, measured, original.GetGeometryAt(band), range, horizontalSource, heightSource, horizontalSource, heightSource, note);
            }
        }
    }

    /// <summary>
    /// Applies length, side and height offsets to measurement in place, then writes a summary, the
    /// original values and the corrected values through recorder. Returns true with nothing written
    /// when there are no offsets. Returns false when the side-offset check fails, though the
    /// corrections are still applied.
    /// </summary>
    public static bool WriteMeasurementReport(DistanceData offsets, GMeasData measurement, DrawingElement element, PointRecorder recorder)
    {
        bool valid = true;

        if (!offsets.HasOffsets())
        {
            return true;
        }

        if (element == null)
        {
            element = new DrawingElement();
        }

        if (recorder == null)
        {
            recorder = new PointRecorder();

            ItemRegistry.Upsert(recorder);
        }

        // A copy is taken before any change, so the original values can be reported afterwards.
        GMeasData originalMeasurement = measurement.GetTypedItem();
        GDistance offset = offsets.GetLengthOffset();

        // The length offset is added to the horizontal distance.
        if (offset.IsReady() && measurement.HasHorizontalDistance())
        {
            measurement.SetHorizontalDistance(measurement.GetHorizontalDistance() + offsets.GetLengthOffset());
        }

        offset = offsets.GetSideOffset();

        // A side offset s turns distance d into the hypotenuse sqrt(d² + s²) and turns the
        // direction by asin(s / new distance), signed like s: d 3 and s 4 give distance 5 and a
        // turn of asin(0.8) ≈ 0.927 rad. Here d already includes the length offset.
        if (offset.IsReady() && measurement.HasHorizontalDistance() && measurement.HasDirection())
        {
            if (!ValidationRules.ValidateDistanceDifference(element, measurement, offsets.GetSideOffset(), CalcOptions.None))
            {
                valid = false;
            }

            measurement.SetHorizontalDistance((GDistance) Math.Sqrt(MathUtil.Square((double)measurement.GetHorizontalDistance()) +
                                                                    MathUtil.Square((double)offsets.GetSideOffset())));

            offset = measurement.GetHorizontalDistance();

            // The direction is changed only when IsSignificant holds for the new distance.
            if (offset.IsSignificant())
            {
                double theta = Math.Abs(Math.Asin((double)offsets.GetSideOffset() /
                                                  (double)measurement.GetHorizontalDistance()));

                if ((double)offsets.GetSideOffset() < 0)
                {
                    theta *= -1;
                }

                measurement.SetDirection(measurement.GetDirection() + (GAngle)theta);
            }
        }

        GHeight oHF = offsets.GetHeightOffset();

        GAngle fromVerticalAngle;
        // The height offset is added first. The height correction from the length offset is
        // applied only inside this branch, so it also needs a height offset.
        if (oHF.IsReady() && measurement.HasHeightDifference())
        {
            measurement.SetHeightDifference(measurement.GetHeightDifference() + offsets.GetHeightOffset());

            offset = offsets.GetLengthOffset();
            // For a non-levelling measurement with a zenith angle, the angle from the vertical
            // (the zenith, or 2π minus it when above π) adds length offset / tan(angle) to the
            // height; at π/4 the height changes by the length offset itself. Angles within 1e-8 of
            // π/2, a level sight, are skipped.
            if (offset.IsReady() && measurement.GetMeasKind() != Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Levelling && measurement.HasZenithAngle())
            {
                fromVerticalAngle = (double)measurement.GetZenithAngle() < Math.PI ? measurement.GetZenithAngle() : (GAngle)(2 * Math.PI) - measurement.GetZenithAngle();

                if (!MathUtil.IsWithinTolerance((double)fromVerticalAngle,
                                                Math.PI / 2, 1e-08))
                {
                    measurement.SetHeightDifference(measurement.GetHeightDifference() + (GHeight)((double)offsets.GetLengthOffset() / Math.Tan(
                                                        (double)fromVerticalAngle)));
                }
            }
        }

        // Direction and zenith angle are normalised only after all corrections are done.
        if (measurement.HasDirection())
        {
            measurement.SetDirection(measurement.GetDirection()
                                                .Normalize());
        }

        if (measurement.HasZenithAngle())
        {
            measurement.SetZenithAngle(measurement.GetZenithAngle()
                                                  .Normalize());
        }

        // In the lines below, offsets that aren't ready and missing measurement values are
        // reported as zero.
        string message = recorder.GetTranslator()
                                 .Format(measurement.GetStationId(), ValueFormatter.FormatOptions.Compact);
        string messagePoint = recorder.GetTranslator()
                                      .Format(measurement.PntId(), ValueFormatter.FormatOptions.Compact);

        offset = offsets.GetLengthOffset();
        string messageNS = recorder.GetTranslator()
                                   .Format(offset.IsReady() ? offsets.GetLengthOffset() : new
                                               GDistance(0d));
        offset = offsets.GetSideOffset();
        string messageEW = recorder.GetTranslator()
                                   .Format(offset.IsReady() ? offsets.GetSideOffset() : new
                                               GDistance(0d));
        oHF = offsets.GetHeightOffset();
        string messageFH = recorder.GetTranslator()
                                   .Format(oHF.IsReady() ? offsets.GetHeightOffset() : new
                                               GHeight(0d));

        string res = string.Format(ReportStrings.GetOffsetSummary(), message, messagePoint
                                   , messageNS, messageEW, messageFH);

        recorder.WriteRaw(res, ActionMode.Line);

        string messageOldPhi = recorder.GetTranslator()
                                       .Format(originalMeasurement.HasDirection() ? originalMeasurement.GetDirection() : new GAngle(0d));

        string messageOldNS = recorder.GetTranslator()
                                      .Format(originalMeasurement.HasHorizontalDistance() ? originalMeasurement.GetHorizontalDistance() : new GDistance(0d));

        string messageOldFH = recorder.GetTranslator()
                                      .Format(originalMeasurement.HasHeightDifference() ? originalMeasurement.GetHeightDifference() : new GHeight(0d));

        string resOld = string.Format(ReportStrings.GetOriginalValues(), messageOldPhi, messageOldNS, messageOldFH);

        recorder.WriteRaw(resOld, ActionMode.Line);

        string messageNewPhi = recorder.GetTranslator()
                                       .Format(measurement.HasDirection() ? measurement.GetDirection() : new GAngle(0d));

        string messageNewNS = recorder.GetTranslator()
                                      .Format(measurement.HasHorizontalDistance() ? measurement.GetHorizontalDistance() : new GDistance(0d));

        string messageNewFH = recorder.GetTranslator()
                                      .Format(measurement.HasHeightDifference() ? measurement.GetHeightDifference() : new GHeight(0d));

        string resNew = string.Format(ReportStrings.GetCorrectedValues(), messageNewPhi, messageNewNS, messageNewFH);

        recorder.WriteRaw(resNew, ActionMode.Line);

        // A warning follows when a length or side offset was given but the measurement has no
        // horizontal distance to apply it to, and likewise for a height offset without a height
        // difference.
        if ((offsets.GetLengthOffset()
                    .IsReady() || offsets.GetSideOffset()
                                         .IsReady()) && !measurement.HasHorizontalDistance())
        {
            recorder.WriteRaw(ReportStrings.GetMissingDistanceWarning(), ActionMode.Line);
        }

        if (offsets.GetHeightOffset()
                   .IsReady() && !measurement.HasHeightDifference())
        {
            recorder.WriteRaw(ReportStrings.GetMissingHeightWarning(), ActionMode.Line);
        }

        recorder.WriteBlankLines(1);

        return valid;
    }
}
