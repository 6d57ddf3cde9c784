/*
 * Imports point coordinate rows from text files in several layouts and builds one point per row.
 * GetItems publishes six import formats, each bound to one of the Kind ids. Contains2 must run
 * before any ParseLine: it builds a fresh ParseState, and AnalyzeLayout derives layout flags from
 * the selected format's binding. For the numeric and fixed-width formats, AnalyzeLayout also
 * samples rows to score or measure columns and then fixes a column per role. ParseLine sends each
 * row through ParseByPosition, which parses either by the detected column indices or by field
 * position, and then records and adds the resulting point. PointImportBatch and ProtocolSettings
 * hold batch data and persisted protocol options.
 */
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed class PointImportParser : FieldParserBase, IRepository
{
    /// <summary>
    /// Length of each ColumnInfo score array, so columns at index 20 or above are never scored and
    /// never picked by AssignColumns.
    /// </summary>
    private const int MaxColumns = 20;

    /// <summary>
    /// Each Kind id is a fresh UniqueId that GetItems sets as a format's binding. AnalyzeLayout and
    /// AssignColumns compare the selected format's binding against these ids to choose the layout.
    /// </summary>
    public static readonly UniqueId Kind2010 = new UniqueId();
    public static readonly UniqueId Kind2020 = new UniqueId();
    public static readonly UniqueId Kind2030 = new UniqueId();
    public static readonly UniqueId Kind2040 = new UniqueId();
    public static readonly UniqueId Kind2060 = new UniqueId();
    public static readonly UniqueId Kind2050 = new UniqueId();

    /// <summary>
    /// Order in which CollectFixedColumns assigns character ranges along a fixed-width row. Y comes
    /// before X here. Code must stay last, because reaching it ends the walk and leaves its end
    /// open.
    /// </summary>
    private static readonly ColumnRole[] fixedColumnOrder =
    {
        ColumnRole.PointId, ColumnRole.Y, ColumnRole.X, ColumnRole.SecondaryY, ColumnRole.SecondaryX,
        ColumnRole.Precision, ColumnRole.Code
    };

    /// <summary>
    /// Each value is also a slot in ParseState.columns, which has length 10, so any new role needs
    /// a value below 10. For Kind2060, AssignColumns also uses these values as field indices.
    /// </summary>
    private enum ColumnRole
    {
        PointId = 0,
        X = 1,
        Y = 2,
        Z = 3,
        SecondaryX = 4,
        SecondaryY = 5,
        SecondaryZ = 6,
        Precision = 8,
        Code = 9
    }

    /// <summary>
    /// Adds to the inherited character range a chosen field index and one score per sampled column.
    /// An index of -1 means no column, and HasField then reports the role absent. A score of -1
    /// means the column has not been scored yet.
    /// </summary>
    private sealed class ColumnInfo : TextParser.FieldRange
    {
        public int ColumnIndex;
        public int[] scores = new int[MaxColumns];

        public ColumnInfo()
        {
            ColumnIndex = -1;
            for (int putIndex = 0; putIndex < MaxColumns; ++putIndex)
                scores[putIndex] = -1;
        }
    }

    /// <summary>
    /// Per-import layout state. AnalyzeLayout fills it and ParseLine reads it. Field counts stay -1
    /// until the first sampled row sets them.
    /// </summary>
    private sealed class ParseState
    {
        public bool IsNumericLayout;
        public bool IsSwappedAxes;
        public bool IsShifted;
        public bool IsNegated;
        public bool UsesSingleColumn;
        public string separators;
        public int minFieldCount = -1;
        public int maxFieldCount = -1;
        public readonly ColumnInfo[] columns = new ColumnInfo[10];

        /// <summary>
        /// Creates the slot on first use, so asking about an unassigned role returns an entry with
        /// ColumnIndex -1 instead of null.
        /// </summary>
        public ColumnInfo GetColumn(ColumnRole role)
        {
            if (columns[(int) role] == null) columns[(int) role] = new ColumnInfo();
            return columns[(int) role];
        }

        public void SetColumn(ColumnRole role, ColumnInfo value)
        {
            columns[(int) role] = value;
        }
    }

    /// <summary>
    /// Static, so it is built once and the same list is shared by every instance of the parser.
    /// </summary>
    private static List<ArchiveEntry> itemsCache;

    /// <summary>
    /// Builds six format entries on the first call. All share the contents type, flags, import mode
    /// and batch visibility, and each index equals its Kind number. They differ only in extensions,
    /// prefix text, binding and content. Kind2050 is the only one with two extensions.
    /// </summary>
    public List<ArchiveEntry> GetItems()
    {
        if (itemsCache == null)
        {
            List<ArchiveEntry> items = new List<ArchiveEntry>();

            ArchiveEntry entry = new ArchiveEntry();
            entry.SetContentsType(GDataSource.DataContentsTypes.Coords);
            entry.SetFlags(FieldDescriptor.ColumnFlags.Visible);
            entry.SetDataKind(MeasurementImporter2.ImportMode.Coordinates);
            entry.SetSegments(new[] {(FileExtension) CacheDecoder.LookupString(1405721367)});
            entry.SetPrefix(ResourceStrings.ResourceText048());
            entry.SetBinding(Kind2010);
            entry.SetContent(CacheDecoder.LookupString(1405645064));
            entry.SetIndex(2010);
            entry.SetShowInBatchInterfaces(true);
            items.Add(entry);

            entry = new ArchiveEntry();
            entry.SetContentsType(GDataSource.DataContentsTypes.Coords);
            entry.SetFlags(FieldDescriptor.ColumnFlags.Visible);
            entry.SetDataKind(MeasurementImporter2.ImportMode.Coordinates);
            entry.SetSegments(new[] {(FileExtension) CacheDecoder.LookupString(1405721367)});
            entry.SetPrefix(ResourceStrings.ResourceText046());
            entry.SetBinding(Kind2020);
            entry.SetContent(CacheDecoder.LookupString(1405645079));
            entry.SetIndex(2020);
            entry.SetShowInBatchInterfaces(true);
            items.Add(entry);

            entry = new ArchiveEntry();
            entry.SetContentsType(GDataSource.DataContentsTypes.Coords);
            entry.SetFlags(FieldDescriptor.ColumnFlags.Visible);
            entry.SetDataKind(MeasurementImporter2.ImportMode.Coordinates);
            entry.SetSegments(new[] {(FileExtension) CacheDecoder.LookupString(1405712480)});
            entry.SetPrefix(ResourceStrings.ResourceText018());
            entry.SetBinding(Kind2030);
            entry.SetContent(CacheDecoder.LookupString(1405645182));
            entry.SetIndex(2030);
            entry.SetShowInBatchInterfaces(true);
            items.Add(entry);

            entry = new ArchiveEntry();
            entry.SetContentsType(GDataSource.DataContentsTypes.Coords);
            entry.SetFlags(FieldDescriptor.ColumnFlags.Visible);
            entry.SetDataKind(MeasurementImporter2.ImportMode.Coordinates);
            entry.SetSegments(new[] {(FileExtension) CacheDecoder.LookupString(1405712480)});
            entry.SetPrefix(ResourceStrings.ResourceText017());
            entry.SetBinding(Kind2040);
            entry.SetContent(CacheDecoder.LookupString(1405645135));
            entry.SetIndex(2040);
            entry.SetShowInBatchInterfaces(true);
            items.Add(entry);

            entry = new ArchiveEntry();
            entry.SetContentsType(GDataSource.DataContentsTypes.Coords);
            entry.SetFlags(FieldDescriptor.ColumnFlags.Visible);
            entry.SetDataKind(MeasurementImporter2.ImportMode.Coordinates);
            entry.SetSegments(new[]
            {
                (FileExtension) CacheDecoder.LookupString(1405645144),
                (FileExtension) CacheDecoder.LookupString(1405721367)
            });
            entry.SetPrefix(ResourceStrings.ResourceText047());
            entry.SetBinding(Kind2050);
            entry.SetContent(CacheDecoder.LookupString(1405645139));
            entry.SetIndex(2050);
            entry.SetShowInBatchInterfaces(true);
            items.Add(entry);

            entry = new ArchiveEntry();
            entry.SetContentsType(GDataSource.DataContentsTypes.Coords);
            entry.SetFlags(FieldDescriptor.ColumnFlags.Visible);
            entry.SetDataKind(MeasurementImporter2.ImportMode.Coordinates);
            entry.SetSegments(new[] {(FileExtension) CacheDecoder.LookupString(1405721367)});
            entry.SetPrefix(ResourceStrings.ResourceText021());
            entry.SetBinding(Kind2060);
            entry.SetContent(CacheDecoder.LookupString(1405644979));
            entry.SetIndex(2060);
            entry.SetShowInBatchInterfaces(true);
            items.Add(entry);

            itemsCache = items;
        }

        return itemsCache;
    }

    /// <summary>
    /// Replaced by each Contains2 call. ParseLine and ParseByPosition read it, so Contains2 has to
    /// run before rows are parsed.
    /// </summary>
    private ParseState state;
    /// <summary>
    /// Source of automatic point ids, used only when the layout is shifted and has no id column. It
    /// starts at 1, and since Contains2 does not reset it, numbering continues across imports made
    /// with the same instance.
    /// </summary>
    private GPntId nextPointId = new GPntId(1);

    /// <summary>
    /// The layout is analysed once per import and stored in state, which ParseLine then relies
    /// on. Because analysis reads the file, the reader is rewound so the import starts from the
    /// first row.
    /// </summary>
    public override bool Contains2(DocumentState document)
    {
        state = new ParseState();
        if (!AnalyzeLayout(document.GetFile(), document.GetSelection(), state))
        {
            return false;
        }

        // For the positional formats AnalyzeLayout returns without reading, so this rewind is the
        // only reset of the reader in that case.
        document.GetFile().Rewind(FileHandle.ReaderOrigin.Begin);

        return true;
    }

    /// <summary>
    /// In cell parse mode the import jumps to the offending field, otherwise to the offending row.
    /// </summary>
    private static MeasurementImporter2.ImportStatus GetErrorStatus(CoordinateContext layout)
    {
        if (layout.GetParseMode() == ParseMode.Cell)
            return MeasurementImporter2.ImportStatus.GoToFieldAndError;

        return MeasurementImporter2.ImportStatus.GoToRowAndError;
    }

    /// <summary>
    /// Whitespace-only rows return OK and add nothing. Otherwise the row is parsed into the
    /// document's primary point, a valid code is trimmed, and the point is recorded in the cache
    /// and then added. The record happens before the add, so a point whose add fails is still
    /// recorded, and the failure is mapped through GetErrorStatus.
    /// </summary>
    public override MeasurementImporter2.ImportStatus ParseLine(string rowContent, DocumentState document)
    {
        if (string.IsNullOrWhiteSpace(rowContent))
        {
            return MeasurementImporter2.ImportStatus.OK;
        }

        ColumnDescriptor rowDescriptor = new ColumnDescriptor(rowContent);

        // ParseByPosition first installs a new GPoint as the primary point, so no values carry
        // over from the previous row.
        MeasurementImporter2.ImportStatus importErrCode = ParseByPosition(document, (string) rowDescriptor,
            document.GetSelection(), state, document.GetCache());
        if (importErrCode != MeasurementImporter2.ImportStatus.OK)
            return importErrCode;

        if (document.GetSettings().GetPrimaryMeasData().GetPoint().IsPntCodeValid())
            document.GetSettings().GetPrimaryMeasData().GetPoint().SetPntCode((GPntCode) document.GetSettings().GetPrimaryMeasData().GetPoint().GetCode().GetText().Trim());

        document.GetCache().RecordPoint(document.GetSettings().GetPrimaryMeasData().GetPoint());
        if (!MeasurementImporter2.AddDataObject(document, document.GetSettings().GetPrimaryMeasData().GetPoint(), null))
        {
            return GetErrorStatus(document.GetLayout());
        }

        return MeasurementImporter2.ImportStatus.OK;
    }

    /// <summary>
    /// A role counts as present only when its index lies within this row's fields and the field is
    /// not null. For example, a Code index of 5 on a row with 4 fields gives false, so the code is
    /// left unset and no error is raised.
    /// </summary>
    private static bool HasField(ParseState lcols, TextParser values, ColumnRole role)
    {
        if (lcols.GetColumn(role).ColumnIndex < 0 || lcols.GetColumn(role).ColumnIndex >= values.FieldCount())
            return false;
        if (values.GetField(lcols.GetColumn(role).ColumnIndex) == null)
            return false;
        return true;
    }

    /// <summary>
    /// Fixed-width rows are cut by the character ranges stored in the columns array, and a failed
    /// cut gives null. Other rows are split on the stored separators with empty fields kept.
    /// Keeping empty fields means an empty cell between two separators still takes a field index,
    /// so the indices chosen by AssignColumns stay aligned.
    /// </summary>
    private static TextParser SplitRow(DocumentState document, string rowContent, ParseState lcols,
        MeasurementAccumulator accumulator)
    {
        TextParser values = new TextParser();

        if (lcols.UsesSingleColumn)
        {
            if (!values.SplitFields(rowContent, lcols.columns))
            {
                return null;
            }
        }
        else
        {
            values.SetWhitespace(lcols.separators);
            values.SetKeepEmptyFields(true);
            values.SplitFields(rowContent);
        }

        return values;
    }

    /// <summary>
    /// Parses a row by the column indices fixed during analysis, for the numeric and fixed-width
    /// formats. Id, X, Y and Z go through the base-class helpers into the document's primary point.
    /// Each rejected row or cell increases the accumulator's pass index before the status is
    /// returned, and an empty row increases the empty-row counter instead.
    /// </summary>
    private MeasurementImporter2.ImportStatus ParseByColumns(DocumentState document, string rowContent,
        ParseState lcols, MeasurementAccumulator accumulator)
    {
        GeometryFactory.GetFormatter();

        TextParser values = SplitRow(document, rowContent, lcols, accumulator);

        int errIncCol;

        GPoint curPoint = document.GetSettings().GetPrimaryMeasData().GetPoint();

        if (values == null)
        {
            errIncCol = accumulator.GetPassIndex();
            accumulator.SetPassIndex(errIncCol + 1);
            return MeasurementImporter2.ImportStatus.SplitError;
        }

        int rowColCount = values.FieldCount();

        // Counted as an empty row rather than a failed pass, and the import goes back to this row.
        if (rowColCount == 0)
        {
            CoordinateCounters counters = accumulator.GetCoordinateStats();
            errIncCol = counters.GetEmptyRowCount();
            counters.SetEmptyRowCount(errIncCol + 1);
            return MeasurementImporter2.ImportStatus.GoToThisRowAndError;
        }

        // At least three fields are needed for an id and two coordinates.
        if (rowColCount < 3)
        {
            errIncCol = accumulator.GetPassIndex();
            accumulator.SetPassIndex(errIncCol + 1);
            return MeasurementImporter2.ImportStatus.GoToThisRowAndError;
        }

        // In this path no automatic id is assigned, so a layout with no id column leaves the new
        // point's default id in place.
        if (HasField(lcols, values, ColumnRole.PointId))
        {
            string pointCode = values.GetField(lcols.GetColumn(ColumnRole.PointId).ColumnIndex).Trim();
            if (!ReadPointId(pointCode, document, ValueFormatter.ParseOptions.PointId))
            {
                errIncCol = accumulator.GetPassIndex();
                accumulator.SetPassIndex(errIncCol + 1);
                return MeasurementImporter2.ImportStatus.GoToCellAndError;
            }
        }

        if (HasField(lcols, values, ColumnRole.X))
        {
            string xString = values.GetField(lcols.GetColumn(ColumnRole.X).ColumnIndex).Trim();
            if (!TryParseX(xString, document, ValueFormatter.ParseOptions.Coordinate))
            {
                errIncCol = accumulator.GetPassIndex();
                accumulator.SetPassIndex(errIncCol + 1);
                return MeasurementImporter2.ImportStatus.GoToCellAndError;
            }
        }

        if (HasField(lcols, values, ColumnRole.Y))
        {
            string yString = values.GetField(lcols.GetColumn(ColumnRole.Y).ColumnIndex).Trim();
            if (!TryParseY(yString, document, ValueFormatter.ParseOptions.Coordinate))
            {
                errIncCol = accumulator.GetPassIndex();
                accumulator.SetPassIndex(errIncCol + 1);
                return MeasurementImporter2.ImportStatus.GoToCellAndError;
            }
        }

        // A Z column that exists but is blank on this row clears the height flag instead of
        // failing. Blank X or Y fields get no such exception.
        if (HasField(lcols, values, ColumnRole.Z))
        {
            if (string.IsNullOrWhiteSpace(values.GetField(lcols.GetColumn(ColumnRole.Z).ColumnIndex)))
            {
                curPoint.ResetCoordinateFlag();
            }
            else
            {
                string zString = values.GetField(lcols.GetColumn(ColumnRole.Z).ColumnIndex).Trim();
                if (!TryParseZ(zString, document, ValueFormatter.ParseOptions.Coordinate))
                {
                    errIncCol = accumulator.GetPassIndex();
                    accumulator.SetPassIndex(errIncCol + 1);
                    return MeasurementImporter2.ImportStatus.GoToCellAndError;
                }
            }
        }

        // Scratch point for the secondary coordinates. Each value is parsed into it and then
        // copied into curPoint's secondary geometry: TypeX is read back as coordinate A, TypeY as
        // B and TypeZ as C. Blank secondary fields are skipped without error, and each value
        // stored sets the accumulator's coordinate-range flag.
        GPoint tmpPoint = new GPoint(GDataObject.CreationOptions.None);

        if (HasField(lcols, values, ColumnRole.SecondaryX))
        {
            string xPrecString = values.GetField(lcols.GetColumn(ColumnRole.SecondaryX).ColumnIndex).Trim();
            if (!string.IsNullOrWhiteSpace(xPrecString))
            {
                if (!TryParseCoordinate(GCoordinate.CoordinateType.TypeX, xPrecString, tmpPoint, document,
                    ValueFormatter.ParseOptions.Coordinate))
                {
                    errIncCol = accumulator.GetPassIndex();
                    accumulator.SetPassIndex(errIncCol + 1);
                    return MeasurementImporter2.ImportStatus.GoToCellAndError;
                }

                curPoint.GetSecondaryGeometry().SetX(tmpPoint.GetCoordinateA());
                accumulator.SetCoordinateRangeSet(true);
            }
        }

        if (HasField(lcols, values, ColumnRole.SecondaryY))
        {
            string yPrecString = values.GetField(lcols.GetColumn(ColumnRole.SecondaryY).ColumnIndex).Trim();
            if (!string.IsNullOrWhiteSpace(yPrecString))
            {
                if (!TryParseCoordinate(GCoordinate.CoordinateType.TypeY, yPrecString, tmpPoint, document,
                    ValueFormatter.ParseOptions.Coordinate))
                {
                    errIncCol = accumulator.GetPassIndex();
                    accumulator.SetPassIndex(errIncCol + 1);
                    return MeasurementImporter2.ImportStatus.GoToCellAndError;
                }

                curPoint.GetSecondaryGeometry().SetY(tmpPoint.GetCoordinateB());
                accumulator.SetCoordinateRangeSet(true);
            }
        }

        if (HasField(lcols, values, ColumnRole.SecondaryZ))
        {
            string zPrecString = values.GetField(lcols.GetColumn(ColumnRole.SecondaryZ).ColumnIndex).Trim();
            if (!string.IsNullOrWhiteSpace(zPrecString))
            {
                if (!TryParseCoordinate(GCoordinate.CoordinateType.TypeZ, zPrecString, tmpPoint, document,
                    ValueFormatter.ParseOptions.Coordinate))
                {
                    errIncCol = accumulator.GetPassIndex();
                    accumulator.SetPassIndex(errIncCol + 1);
                    return MeasurementImporter2.ImportStatus.GoToCellAndError;
                }

                curPoint.GetSecondaryGeometry().SetZ(tmpPoint.GetCoordinateC());
                accumulator.SetCoordinateRangeSet(true);
            }
        }

        // Only the first character is taken, so "3" gives '3' and "12" gives '1'. A blank field
        // leaves the precision unset.
        if (HasField(lcols, values, ColumnRole.Precision))
        {
            string nString = values.GetField(lcols.GetColumn(ColumnRole.Precision).ColumnIndex).Trim();
            if (!string.IsNullOrWhiteSpace(nString))
            {
                ValidationRules.ApplyPrecision(curPoint, (GPntPrec) nString[0]);
            }
        }

        // The trimmed code is set even when empty, and ParseLine trims it again if the code is
        // valid.
        if (HasField(lcols, values, ColumnRole.Code))
        {
            curPoint.SetPntCode((GPntCode) values.GetField(lcols.GetColumn(ColumnRole.Code).ColumnIndex).Trim());
        }

        return MeasurementImporter2.ImportStatus.OK;
    }

    /// <summary>
    /// Numeric and fixed-width layouts are handed to ParseByColumns. Other layouts read fields by
    /// position: id at 0, the X source at 1 and the Y source at 2, with those two exchanged when
    /// axes are swapped. When shifted, every position drops by one. For Kind2050, which is swapped
    /// and shifted, Y comes from field 0, X from field 1, height or extras start at field 2, and
    /// there is no id field, so ids are generated.
    /// </summary>
    private MeasurementImporter2.ImportStatus ParseByPosition(DocumentState document, string rowContent,
        ArchiveEntry gridDef, ParseState lcols, MeasurementAccumulator accumulator)
    {
        document.GetSettings().GetPrimaryMeasData().SetPoint(new GPoint(GDataObject.CreationOptions.None));

        if (lcols.IsNumericLayout || lcols.UsesSingleColumn)
        {
            return ParseByColumns(document, rowContent, lcols, accumulator);
        }

        TextParser values = new TextParser();
        values.SetWhitespace(lcols.separators);
        values.SplitFields(rowContent);

        int idCol = 0;
        int firstCol = 1;
        int secondCol = 2;
        if (lcols.IsSwappedAxes)
        {
            secondCol = 1;
            firstCol = 2;
        }

        int restCol = 3;
        // After the shift this is 2, because there is no id field.
        int minColCount = 3;
        if (lcols.IsShifted)
        {
            idCol--;
            firstCol--;
            secondCol--;
            restCol--;
            minColCount--;
        }

        int errIncCol;
        int colCount = values.FieldCount();
        if (colCount == 0)
        {
            CoordinateCounters counters = accumulator.GetCoordinateStats();
            errIncCol = counters.GetEmptyRowCount();
            counters.SetEmptyRowCount(errIncCol + 1);
            return MeasurementImporter2.ImportStatus.GoToThisRowAndError;
        }

        if (colCount < minColCount)
        {
            errIncCol = accumulator.GetPassIndex();
            accumulator.SetPassIndex(errIncCol + 1);
            return MeasurementImporter2.ImportStatus.GoToThisRowAndError;
        }

        GPoint tmpPoint = document.GetSettings().GetPrimaryMeasData().GetPoint();

        // Only a shifted layout makes idCol negative, and then ids come from nextPointId. With
        // AddLimited, the step from 1 gives 2 for the next row.
        if (idCol >= 0)
        {
            string idString = values.GetField(idCol);
            if (!ReadPointId(idString, document, ValueFormatter.ParseOptions.PointId))
            {
                errIncCol = accumulator.GetPassIndex();
                accumulator.SetPassIndex(errIncCol + 1);
                return MeasurementImporter2.ImportStatus.GoToCellAndError;
            }
        }
        else
        {
            tmpPoint.SetPntId(nextPointId);
            nextPointId = nextPointId.Add(1L, GPntId.IncrementMode.AddLimited);
        }

        // 2. prectu prvni souradnici
        string firstCoordinateString = values.GetField(firstCol);
        if (!TryParseX(firstCoordinateString, document, ValueFormatter.ParseOptions.Coordinate))
        {
            errIncCol = accumulator.GetPassIndex();
            accumulator.SetPassIndex(errIncCol + 1);
            return MeasurementImporter2.ImportStatus.GoToCellAndError;
        }

        // Negation applies only when a value was stored. With IsNegated (Kind2050), a parsed
        // 745123.45 is kept as -745123.45. Y is handled the same way below.
        if (tmpPoint.HasCoordinateA())
        {
            tmpPoint.SetXValue(lcols.IsNegated
                ? -(double) tmpPoint.GetCoordinateA()
                : (double) tmpPoint.GetCoordinateA());
        }

        // 3. prectu druhou souradnici
        string secondCoordinateString = values.GetField(secondCol);
        if (!TryParseY(secondCoordinateString, document, ValueFormatter.ParseOptions.Coordinate))
        {
            errIncCol = accumulator.GetPassIndex();
            accumulator.SetPassIndex(errIncCol + 1);
            return MeasurementImporter2.ImportStatus.GoToCellAndError;
        }

        if (tmpPoint.HasCoordinateB())
        {
            tmpPoint.SetYValue(lcols.IsNegated
                ? -(double) tmpPoint.GetCoordinateB()
                : (double) tmpPoint.GetCoordinateB());
        }

        int curCol = restCol;
        if (curCol < colCount)
        {
            string curString = values.GetField(curCol);
            // A field in the height position is taken as a height only if it contains a decimal
            // separator. Whether the next field is consumed depends on HasCoordinateC after the parse,
            // and a failed height parse is not treated as an error.
            if (curString.Contains('.') || curString.Contains(','))
            {
                TryParseZ(curString, document, ValueFormatter.ParseOptions.Coordinate);
                if (tmpPoint.HasCoordinateC())
                {
                    ++curCol;
                }
            }
        }

        // Handles the fields after the coordinates and height. A single digit becomes the
        // precision if none is set yet, and the loop moves on. The first other field, or a second
        // single digit, starts the code and ends the loop. A row ending in digits only sets the
        // precision and no code.
        while (curCol < colCount)
        {
            string curString = values.GetField(curCol);
            if (curString.Length == 1 && curString[0] >= '0' && curString[0] <= '9')
            {
                if (!tmpPoint.GetPrecision().HasValue())
                {
                    ValidationRules.ApplyPrecision(tmpPoint, (GPntPrec) curString[0]);
                    ++curCol;
                    continue;
                }
            }

            // When the field has a non-zero start offset, the code is the rest of the row from
            // that offset, so later fields are kept in it. For a row ending in precision 2
            // followed by "wall corner", the code is "wall corner", separators included.
            if (values.GetPositions()[curCol] > 0)
            {
                tmpPoint.SetPntCode((GPntCode) rowContent.Substring(values.GetPositions()[curCol]));
            }
            else
            {
                tmpPoint.SetPntCode((GPntCode) values.GetField(curCol));
            }

            break;
        }

        return MeasurementImporter2.ImportStatus.OK;
    }

    /// <summary>
    /// Scores how well a cell fits a height column. Blank gives 80, an invalid number 0, and a
    /// number with '.' or ',' gives 100. A cell equal to the looked-up string gives 90. Other
    /// numbers score by length: 1 char 10, 2 chars 20, longer 30. CollectNumericStatistics keeps
    /// the minimum over all sampled rows, so one bad cell rules a column out.
    /// </summary>
    private static int ScoreCoordinate(string cellContent)
    {
        if (string.IsNullOrWhiteSpace(cellContent))
            return 80;

        if (!GeometryFactory.GetFormatter().IsValidNumber(cellContent, ValueFormatter.ScanOptions.Number,
            ValueFormatter.ParseOptions.Coordinate))
        {
            return 0;
        }

        if (cellContent.Contains('.') || cellContent.Contains(','))
        {
            return 100;
        }

        if (cellContent == CacheDecoder.LookupString(1405707109))
        {
            return 90;
        }

        if (cellContent.Length < 2) return 10;
        if (cellContent.Length < 3) return 20;
        return 30;
    }

    /// <summary>
    /// Scores a cell as a point code. Blank gives 0, text containing '.' gives 80, and any other
    /// text gives 100. A decimal column therefore still scores 80 as a code, which is why
    /// AssignColumns excludes the height column before choosing the code.
    /// </summary>
    private static int ScoreCode(string cellContent)
    {
        if (string.IsNullOrWhiteSpace(cellContent))
            return 0;

        if (cellContent.Length > 0)
        {
            if (cellContent.Contains('.'))
            {
                return 80;
            }

            return 100;
        }

        return 0;
    }

    /// <summary>
    /// Scores a cell as a one-character precision. Blank gives 20, a single digit 100, and anything
    /// longer or non-digit gives 0. A single-digit column also scores only 10 as a height, so it
    /// loses the height choice and wins precision.
    /// </summary>
    private static int ScorePrecision(string cellContent)
    {
        if (string.IsNullOrWhiteSpace(cellContent))
            return 20;

        if (cellContent.Length > 1)
        {
            return 0;
        }

        if (cellContent[0] >= '0' && cellContent[0] <= '9')
        {
            return 100;
        }

        return 0;
    }

    /// <summary>
    /// Splits one sampled row with the separators AnalyzeLayout set and widens the min and max
    /// field counts. Rows with fewer than four fields update only those counts. For the rest, each
    /// non-blank cell is scored for Z, Precision and Code, and each column keeps its lowest score.
    /// For example, a column holding "12.5", "13.0" and "x" ends with a Z score of 0 and can never
    /// become the height.
    /// </summary>
    private static bool CollectNumericStatistics(ParseState columns, TextParser values, string rowContent)
    {
        values.SplitFields(rowContent);
        int colCount = values.FieldCount();
        if (colCount == 0)
            return false;

        if (columns.minFieldCount < 0)
            columns.minFieldCount = colCount;

        if (columns.maxFieldCount < 0)
            columns.maxFieldCount = colCount;

        if (colCount < columns.minFieldCount)
            columns.minFieldCount = colCount;

        if (colCount > columns.maxFieldCount)
            columns.maxFieldCount = colCount;

        if (colCount < 4)
        {
            return false;
        }

        // Columns 0 to 2 are taken to hold the point number and the two plane coordinates, so
        // scoring starts at column 3. Columns at or above MaxColumns (20) are not scored, as the
        // score arrays hold only that many entries.
        for (int col = 3; col < colCount && col < MaxColumns; ++col)
        {
            if (!string.IsNullOrWhiteSpace(values.GetField(col)))
            {
                int c = ScoreCoordinate(values.GetField(col));
                if (columns.GetColumn(ColumnRole.Z).scores[col] < 0)
                    columns.GetColumn(ColumnRole.Z).scores[col] = c;

                if (c < columns.GetColumn(ColumnRole.Z).scores[col])
                {
                    columns.GetColumn(ColumnRole.Z).scores[col] = c;
                }

                int c2 = ScorePrecision(values.GetField(col));
                if (columns.GetColumn(ColumnRole.Precision).scores[col] < 0)
                    columns.GetColumn(ColumnRole.Precision).scores[col] = c2;

                if (c2 < columns.GetColumn(ColumnRole.Precision).scores[col])
                {
                    columns.GetColumn(ColumnRole.Precision).scores[col] = c2;
                }

                int c3 = ScoreCode(values.GetField(col));
                if (columns.GetColumn(ColumnRole.Code).scores[col] < 0)
                    columns.GetColumn(ColumnRole.Code).scores[col] = c3;

                if (c3 < columns.GetColumn(ColumnRole.Code).scores[col])
                {
                    columns.GetColumn(ColumnRole.Code).scores[col] = c3;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Uses the same looked-up character set that AnalyzeLayout stores as separators for
    /// non-numeric layouts.
    /// </summary>
    private static bool IsSeparator(char letterCheck)
    {
        return CacheDecoder.LookupString(1405701908).Contains(letterCheck);
    }

    /// <summary>
    /// Returns the index of the first field that has any letter, or the field count when none does.
    /// For fields "5", "10.0", "20.0", "A1" the result is 3.
    /// </summary>
    private static int FindFirstTextField(TextParser values)
    {
        int colCount = values.FieldCount();
        for (int col = 0; col < colCount; ++col)
        {
            string cellValue = values.GetField(col);
            for (int index = 0; index < cellValue.Length; ++index)
            {
                if (char.IsLetter(cellValue[index]))
                {
                    return col;
                }
            }
        }

        return colCount;
    }

    /// <summary>
    /// Used for the fixed-width format. A row with a letter in any of its first three fields is
    /// rejected. Character ranges are measured again only when the row has more leading letter-free
    /// fields than any row before it, so the widest numeric row sets them. That walk assigns roles
    /// in fixedColumnOrder, using the positional index as ColumnIndex. A letter inside a non-code
    /// field returns false, but ranges already set and the raised maximum stay in place.
    /// </summary>
    private static bool CollectFixedColumns(ParseState columns, TextParser values, string rowContent)
    {
        values.SplitFields(rowContent);
        int firstTextCol = FindFirstTextField(values);

        if (firstTextCol < 3)
        {
            return false;
        }

        if (columns.minFieldCount < 0)
            columns.minFieldCount = firstTextCol;

        if (firstTextCol < columns.minFieldCount)
            columns.minFieldCount = firstTextCol;

        if ((columns.maxFieldCount < 0) || (firstTextCol > columns.maxFieldCount))
        {
            columns.maxFieldCount = firstTextCol;
            int commonColNumberCounter = 0;
            columns.GetColumn(ColumnRole.PointId).SetStart(0);

            // Each role's range starts where the previous field ended, on its first separator, and
            // ends at its last non-separator character. For example, an id of one character
            // followed by two separators gives the id range 0..0 and starts Y at 1.
            int rowCharacter = 0;
            while (rowCharacter < rowContent.Length)
            {
                ColumnRole rowColType = fixedColumnOrder[commonColNumberCounter];
                columns.GetColumn(rowColType).ColumnIndex = commonColNumberCounter;

                // The code range is left open with end -1 and the walk stops. The code's start was
                // set when the field before it ended.
                if (rowColType == ColumnRole.Code)
                {
                    columns.GetColumn(rowColType).SetEnd(-1);
                    return true;
                }

                while (rowCharacter < rowContent.Length && IsSeparator(rowContent[rowCharacter]))
                {
                    ++rowCharacter;
                }

                if (rowCharacter >= rowContent.Length)
                    break;

                while (rowCharacter < rowContent.Length && !IsSeparator(rowContent[rowCharacter]))
                {
                    if (rowColType != ColumnRole.Code)
                    {
                        if (char.IsLetter(rowContent[rowCharacter]))
                        {
                            return false;
                        }
                    }

                    ++rowCharacter;
                }

                columns.GetColumn(rowColType).SetEnd(rowCharacter - 1);
                ++commonColNumberCounter;
                if (rowCharacter < rowContent.Length)
                {
                    columns.GetColumn(fixedColumnOrder[commonColNumberCounter]).SetStart(rowCharacter);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Kind2060 takes each role's own value as its index. The walk then continues: id, X and Y are
    /// set again to the same 0, 1 and 2, and with no scores present Z stays at 3. Kind2050 gets X
    /// 0, Y 1 and Z 2 and stops. For the other layouts, Z, Precision and Code each take the column
    /// from 3 up with the highest positive score, and a tie keeps the earlier column. For example,
    /// columns scoring 100 as height, precision and code in turn give Z 3, Precision 4 and Code 5.
    /// </summary>
    private static void AssignColumns(ArchiveEntry gridDef, ParseState columns)
    {
        int index;

        if (gridDef.GetBinding() == Kind2060)
        {
            for (index = 0; index < fixedColumnOrder.Length; ++index)
                columns.GetColumn(fixedColumnOrder[index]).ColumnIndex = (int) fixedColumnOrder[index];
        }

        if (gridDef.GetBinding() == Kind2050)
        {
            columns.GetColumn(ColumnRole.X).ColumnIndex = 0;
            columns.GetColumn(ColumnRole.Y).ColumnIndex = 1;
            columns.GetColumn(ColumnRole.Z).ColumnIndex = 2;
            return;
        }

        columns.GetColumn(ColumnRole.PointId).ColumnIndex = 0;
        if (columns.IsSwappedAxes)
        {
            columns.GetColumn(ColumnRole.Y).ColumnIndex = 1;
            columns.GetColumn(ColumnRole.X).ColumnIndex = 2;
        }
        else
        {
            columns.GetColumn(ColumnRole.X).ColumnIndex = 1;
            columns.GetColumn(ColumnRole.Y).ColumnIndex = 2;
        }

        columns.GetColumn(ColumnRole.Z).ColumnIndex = 3;

        int maxCounter = 0;

        for (index = 3; index < MaxColumns; ++index)
        {
            if (columns.GetColumn(ColumnRole.Z).scores[index] <= 0) continue;

            if (columns.GetColumn(ColumnRole.Z).scores[index] <= maxCounter) continue;

            maxCounter = columns.GetColumn(ColumnRole.Z).scores[index];

            columns.GetColumn(ColumnRole.Z).ColumnIndex = index;
        }

        int maxCounterC = 0;

        // Precision may not reuse the height column. Without a positive score it keeps its
        // previous index, which is -1 unless Kind2060 preset it.
        for (index = 3; index < MaxColumns; ++index)
        {
            if (index == columns.GetColumn(ColumnRole.Z).ColumnIndex) continue;
            if (columns.GetColumn(ColumnRole.Precision).scores[index] <= 0) continue;

            if (columns.GetColumn(ColumnRole.Precision).scores[index] <= maxCounterC) continue;

            maxCounterC = columns.GetColumn(ColumnRole.Precision).scores[index];

            columns.GetColumn(ColumnRole.Precision).ColumnIndex = index;
        }

        int maxCounterN = 0;

        // Code skips both columns already taken, so a decimal height column scoring 80 as a code
        // cannot also become the code.
        for (index = 3; index < MaxColumns; ++index)
        {
            if ((index == columns.GetColumn(ColumnRole.Z).ColumnIndex)
                || (index == columns.GetColumn(ColumnRole.Precision).ColumnIndex)
                || (columns.GetColumn(ColumnRole.Code).scores[index] <= 0))
            {
                continue;
            }

            if (columns.GetColumn(ColumnRole.Code).scores[index] > maxCounterN)
            {
                maxCounterN = columns.GetColumn(ColumnRole.Code).scores[index];
                columns.GetColumn(ColumnRole.Code).ColumnIndex = index;
            }
        }
    }

    /// <summary>
    /// The binding alone sets the flags. Kind2010 is swapped. Kind2020 has no flags. Kind2030 is
    /// swapped and numeric. Kind2040 is numeric. Kind2050 is swapped, shifted and negated. Kind2060
    /// is the single fixed-width layout. Only the numeric and fixed-width layouts read the file:
    /// they sample at most 101 non-blank rows, rewind, and assign columns. Every path returns true.
    /// </summary>
    private bool AnalyzeLayout(FileHandle file, ArchiveEntry gridDef, ParseState outputVariables)
    {
        outputVariables.IsSwappedAxes = gridDef.GetBinding() == Kind2010 || gridDef.GetBinding() == Kind2030 ||
                                        gridDef.GetBinding() == Kind2050;
        outputVariables.IsNumericLayout = gridDef.GetBinding() == Kind2030 || gridDef.GetBinding() == Kind2040;

        outputVariables.IsShifted = gridDef.GetBinding() == Kind2050;

        outputVariables.IsNegated = gridDef.GetBinding() == Kind2050;

        outputVariables.UsesSingleColumn = gridDef.GetBinding() == Kind2060;

        TextParser testStr = new TextParser();

        // Numeric layouts use their own separator set and keep empty fields so that cell positions
        // stay fixed. Other layouts collapse runs of separators, which keeps the fixed-width field
        // count equal to the number of visible fields.
        if (outputVariables.IsNumericLayout)
        {
            outputVariables.separators = CacheDecoder.LookupString(1405712421);
            testStr.SetKeepEmptyFields(true);
        }
        else
        {
            outputVariables.separators = CacheDecoder.LookupString(1405701908);
            testStr.SetKeepEmptyFields(false);
        }

        if (!(outputVariables.IsNumericLayout || outputVariables.UsesSingleColumn)) return true;

        file.Rewind(FileHandle.ReaderOrigin.Begin);

        testStr.SetWhitespace(outputVariables.separators);
        int rowIndex = 0;

        string curZString;
        while ((curZString = file.ReadLine()) != null)
        {
            if (!string.IsNullOrWhiteSpace(curZString))
            {
                if (outputVariables.IsNumericLayout)
                {
                    CollectNumericStatistics(outputVariables, testStr, curZString);
                }
                else
                {
                    CollectFixedColumns(outputVariables, testStr, curZString);
                }

                // The counter rises only on non-blank rows and is checked after the row is
                // processed, so sampling ends after the 101st non-blank row.
                if (++rowIndex > 100)
                    break;
            }
        }

        file.Rewind(FileHandle.ReaderOrigin.Begin);
        AssignColumns(gridDef, outputVariables);

        return true;
    }
}

/// <summary>
/// Plain holder for one import batch: a list of imported points, a point type, a source text and
/// flag bits. IsFlagged reports only the Unresolved bit.
/// </summary>
public sealed class PointImportBatch
{
    /// <summary>
    /// Bits of a batch. Unresolved is the parser's own; the others are the options its readers
    /// test (the import dialog's Option2/Option3 and the two skips it saves in the import settings,
    /// the text writer's geometric split and prefix options, the ODBC reader's update/replace).
    /// Which of them share a bit is not in the sources, so each has its own.
    /// </summary>
    public enum ImportFlags
    {
        None = 0,
        /// <summary>
        /// Each member is a distinct power of two, so members can be combined with | and tested
        /// with &amp;, as IsFlagged does.
        /// </summary>
        Unresolved = 2,
        Option2 = 4,
        Option3 = 8,
        SkipOption4 = 16,
        SkipOption5 = 32,
        GeometricSplit = 64,
        OptionA = 128,
        OptionB = 256,
        Update = 512,
        Replace = 1024
    }

    /// <summary>
    /// One imported point with geometry, id, cadastre number, zone number and precision. Geometry
    /// and id start as new objects, while the other three stay at their defaults until set.
    /// GetZpmzNo and SetZpmzNo read and write the zone number.
    /// </summary>
    internal sealed class ImportedPoint
    {
        private GPntGeometry geometry = new GPntGeometry(GPntGeometry.CreationFlags.Default);
        private GPntId id = new GPntId();
        private GCadastreNo cadastreNo;
        private GZoneNumber zoneNumber;
        private GPntPrec precision;

        public GPntGeometry GetGeometry()
        {
            return geometry;
        }

        public void SetGeometry(GPntGeometry value)
        {
            geometry = value;
        }

        public GPntId GetId()
        {
            return id;
        }

        public void SetId(GPntId value)
        {
            id = value;
        }

        public GCadastreNo GetCadastreNo()
        {
            return cadastreNo;
        }

        public void SetCadastreNo(GCadastreNo value)
        {
            cadastreNo = value;
        }

        public GZoneNumber GetZpmzNo()
        {
            return zoneNumber;
        }

        public void SetZpmzNo(GZoneNumber value)
        {
            zoneNumber = value;
        }

        public GPntPrec GetPrecision()
        {
            return precision;
        }

        public void SetPrecision(GPntPrec value)
        {
            precision = value;
        }
    }

    private List<ImportedPoint> points;
    private GPntType pointType;
    private string source;
    private ImportFlags flags;

    /// <summary>
    /// Creates two empty points on first access and afterwards returns the same list, so changes
    /// callers make to it persist in the batch.
    /// </summary>
    internal List<ImportedPoint> GetPoints()
    {
        if (points == null)
        {
            points = new List<ImportedPoint> {new ImportedPoint(), new ImportedPoint()};
        }

        return points;
    }

    public GPntType GetPointType()
    {
        return pointType;
    }

    public void SetPointType(GPntType value)
    {
        pointType = value;
    }

    public string GetSource()
    {
        return source;
    }

    public void SetSource(string value)
    {
        source = value;
    }

    public ImportFlags GetFlags()
    {
        return flags;
    }

    public void SetFlags(ImportFlags value)
    {
        flags = value;
    }

    public bool IsFlagged()
    {
        return (GetFlags() & ImportFlags.Unresolved) != 0;
    }
}

/// <summary>
/// Eight protocol options, each true by default, matching each attribute's default of "1".
/// LoadSettings reads them from an ini section when that section exists and always returns true.
/// </summary>
[Setting(SettingContainer = "", SettingFolder = "Settings")]
public sealed class ProtocolSettings : ConfigurableItem
{
    private bool protocolCreate = true;
    private bool protocolStoreInput = true;
    private bool protocolStoreTrace = true;
    private bool protocolStoreChecks = true;
    private bool protocolStoreMainPoints = true;
    private bool protocolStoreDetailPoints = true;
    private bool protocolStoreNormalPoints = true;
    private bool protocolRefLines = true;

    public ProtocolSettings(SyncService owner) : base(owner)
    {
    }

    [Setting(SettingItem = "ProtocolCreate", SettingDefault = "1")]
    public bool ProtocolCreate
    {
        get => protocolCreate;
        set => protocolCreate = value;
    }


    [Setting(SettingItem = "ProtocolStoreInput", SettingDefault = "1")]
    public bool ProtocolStoreInput
    {
        get => protocolStoreInput;
        set => protocolStoreInput = value;
    }


    [Setting(SettingItem = "ProtocolStoreTrace", SettingDefault = "1")]
    public bool ProtocolStoreTrace
    {
        get => protocolStoreTrace;
        set => protocolStoreTrace = value;
    }


    [Setting(SettingItem = "ProtocolStoreChecks", SettingDefault = "1")]
    public bool ProtocolStoreChecks
    {
        get => protocolStoreChecks;
        set => protocolStoreChecks = value;
    }


    [Setting(SettingItem = "ProtocolStoreMainPnts", SettingDefault = "1")]
    public bool ProtocolStoreMainPoints
    {
        get => protocolStoreMainPoints;
        set => protocolStoreMainPoints = value;
    }


    [Setting(SettingItem = "ProtocolStoreDetaiPnts", SettingDefault = "1")]
    public bool ProtocolStoreDetailPoints
    {
        get => protocolStoreDetailPoints;
        set => protocolStoreDetailPoints = value;
    }


    [Setting(SettingItem = "ProtocolStoreNormalPnts", SettingDefault = "1")]
    public bool ProtocolStoreNormalPoints
    {
        get => protocolStoreNormalPoints;
        set => protocolStoreNormalPoints = value;
    }


    [Setting(SettingItem = "ProtocolRefLines", SettingDefault = "1")]
    public bool ProtocolRefLines
    {
        get => protocolRefLines;
        set => protocolRefLines = value;
    }


    /// <summary>
    /// Reads each following line as key/value pairs and skips lines that do not parse. An option is
    /// set to true only when its value equals the looked-up string, and any other value sets it to
    /// false. Unknown keys are ignored, and a repeated key keeps its last value. Seven keys are
    /// matched here, so ProtocolRefLines keeps whatever value it already had.
    /// </summary>
    public bool LoadSettings(IniFile ini)
    {
        string curDatSect;

        if (ini.HasSection(CacheDecoder.LookupString(1405699652)))
        {
            while ((curDatSect = ini.ReadNextLine()) != null)
            {
                ParameterBag optDetailString = IniFile.ParseRow(curDatSect, string.Empty);
                if (optDetailString == null) continue;
                for (int procColumns = 0; procColumns < optDetailString.GetCount(); procColumns++)
                {
                    if (optDetailString.GetKey(procColumns) == CacheDecoder.LookupString(1405805622))
                    {
                        ProtocolCreate = optDetailString.GetValue(procColumns) == CacheDecoder.LookupString(1405699136);
                    }
                    else if (optDetailString.GetKey(procColumns) == CacheDecoder.LookupString(1405805571))
                    {
                        ProtocolStoreInput = optDetailString.GetValue(procColumns) == CacheDecoder.LookupString(1405699136);
                    }
                    else if (optDetailString.GetKey(procColumns) == CacheDecoder.LookupString(1405805668))
                    {
                        ProtocolStoreTrace = optDetailString.GetValue(procColumns) == CacheDecoder.LookupString(1405699136);
                    }
                    else if (optDetailString.GetKey(procColumns) == CacheDecoder.LookupString(1405805645))
                    {
                        ProtocolStoreChecks = optDetailString.GetValue(procColumns) == CacheDecoder.LookupString(1405699136);
                    }
                    else if (optDetailString.GetKey(procColumns) == CacheDecoder.LookupString(1405805655))
                    {
                        ProtocolStoreMainPoints = optDetailString.GetValue(procColumns) == CacheDecoder.LookupString(1405699136);
                    }
                    else if (optDetailString.GetKey(procColumns) == CacheDecoder.LookupString(1405807547))
                    {
                        ProtocolStoreDetailPoints = optDetailString.GetValue(procColumns) == CacheDecoder.LookupString(1405699136);
                    }
                    else if (optDetailString.GetKey(procColumns) == CacheDecoder.LookupString(1405807512))
                    {
                        ProtocolStoreNormalPoints = optDetailString.GetValue(procColumns) == CacheDecoder.LookupString(1405699136);
                    }
                }
            }
        }

        return true;
    }
}
