/*
 * Reads measurement text files line by line into a document. GetItems describes four file
 * configurations, each bound to one of the UniqueId modes. ParseLine splits each line into fields
 * in _parser, then uses the binding of the document's current selection to hand the line to
 * ParseHeaderLine or read fixed field positions itself. Each record is written through the
 * FieldParserBase helpers and committed by the settings' point-mode delegate, and the first
 * failing check returns an ImportStatus. In the header format, _meas, _point and _distances keep
 * the last committed record for later note lines.
 */
using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using ImportStatus = MeasurementImporter2.ImportStatus;
using ParseOptions = ValueFormatter.ParseOptions;
using DateTimeOptions = ValueFormatter.DateTimeOptions;
using AttributeKind = AttributeCatalog.AttributeKind;

/// <summary>
/// Функционал обработки данных непосредственных измерений тахеометром (работа в полярной системе координат).
/// </summary>
public sealed class MeasurementImporter : FieldParserBase, IRepository
{
    /// <summary>
    /// Static, so the list built by the first GetItems call is shared by every instance and handed
    /// back unchanged afterwards.
    /// </summary>
    private static List<ArchiveEntry> _configurations;
    /// <summary>
    /// Holds the fields of the current line: ParseLine fills it and ParseHeaderLine reads from it,
    /// so the two methods share this state.
    /// </summary>
    private readonly TextParser _parser = new TextParser();
    /// <summary>
    /// These three start as empty objects and are replaced by the typed items of each committed
    /// header record; the note branch of ParseHeaderLine edits the code of _meas.
    /// </summary>
    private GMeasData _meas = new GMeasData();
    private GPoint _point = new GPoint(GDataObject.CreationOptions.None);
    private DistanceData _distances = new DistanceData();

    /// <summary>
    /// Identity keys: GetItems binds a configuration to each of them, and ParseLine compares the
    /// selection's binding against them with ==.
    /// </summary>
    public static readonly UniqueId PolarMode = new UniqueId();
    public static readonly UniqueId PolarSetupMode = new UniqueId();
    public static readonly UniqueId CoordsMode = new UniqueId();
    public static readonly UniqueId HeaderMode = new UniqueId();
    public static readonly UniqueId FreeStationMode = new UniqueId();

    #region Public Class Methods

    #region Static Methods

    /// <summary>
    /// Инициализация всех возможных конфигураций файла с измерениями.
    /// </summary>
    /// <returns>Список конфигураций файлов.</returns>
    public List<ArchiveEntry> GetItems()
    {
        // Returns the cached list when one exists. Otherwise it builds four configurations, stores
        // them in the static field and returns that same list object, so a caller that changes the
        // list changes it for every later call.
        if (_configurations != null) return _configurations;
        var ret = new List<ArchiveEntry>();

        // Polar configuration bound to PolarMode with index 13010. All four configurations use the
        // Text import mode, default column flags and a pair of extensions whose second key is the
        // same in every entry.
        var cfg = new ArchiveEntry();
        cfg.SetContentsType(GDataSource.DataContentsTypes.Polar);
        cfg.SetFlags(FieldDescriptor.ColumnFlags.Default);
        cfg.SetDataKind(MeasurementImporter2.ImportMode.Text);
        cfg.SetSegments(new FileExtension[]
            {(FileExtension)CacheDecoder.LookupString(1405643913), (FileExtension)CacheDecoder.LookupString(1405643932)});
        cfg.SetPrefix(ResourceStrings.ResourceText121());
        cfg.SetBinding(PolarMode);
        cfg.SetContent(CacheDecoder.LookupString(1405643927));
        cfg.SetIndex(13010);
        cfg.SetEnabled(true);
        ret.Add(cfg);

        // Polar contents bound to PolarSetupMode with index 13020; it shares its extension keys
        // with the coordinate entry below, and ParseLine reads both with the same record-based
        // code.
        cfg = new ArchiveEntry();
        cfg.SetContentsType(GDataSource.DataContentsTypes.Polar);
        cfg.SetFlags(FieldDescriptor.ColumnFlags.Default);
        cfg.SetDataKind(MeasurementImporter2.ImportMode.Text);
        cfg.SetSegments(new FileExtension[]
            {(FileExtension)CacheDecoder.LookupString(1405644003), (FileExtension)CacheDecoder.LookupString(1405643932)});
        cfg.SetPrefix(ResourceStrings.ResourceText122());
        cfg.SetBinding(PolarSetupMode);
        cfg.SetContent(CacheDecoder.LookupString(1405644022));
        cfg.SetIndex(13020);
        cfg.SetEnabled(true);
        ret.Add(cfg);

        // Coordinate contents bound to CoordsMode with index 13030.
        cfg = new ArchiveEntry();
        cfg.SetContentsType(GDataSource.DataContentsTypes.Coords);
        cfg.SetFlags(FieldDescriptor.ColumnFlags.Default);
        cfg.SetDataKind(MeasurementImporter2.ImportMode.Text);
        cfg.SetSegments(new FileExtension[]
            {(FileExtension)CacheDecoder.LookupString(1405644003), (FileExtension)CacheDecoder.LookupString(1405643932)});
        cfg.SetPrefix(ResourceStrings.ResourceText037());
        cfg.SetBinding(CoordsMode);
        cfg.SetContent(CacheDecoder.LookupString(1405643970));
        cfg.SetIndex(13030);
        cfg.SetEnabled(true);
        ret.Add(cfg);

        // Polar contents bound to HeaderMode with index 13040; ParseLine passes the lines of this
        // configuration to ParseHeaderLine.
        cfg = new ArchiveEntry();
        cfg.SetContentsType(GDataSource.DataContentsTypes.Polar);
        cfg.SetFlags(FieldDescriptor.ColumnFlags.Default);
        cfg.SetDataKind(MeasurementImporter2.ImportMode.Text);
        cfg.SetSegments(new FileExtension[]
            {(FileExtension)CacheDecoder.LookupString(1405643369), (FileExtension)CacheDecoder.LookupString(1405643932)});
        cfg.SetPrefix(ResourceStrings.ResourceText123());
        cfg.SetBinding(HeaderMode);
        cfg.SetContent(CacheDecoder.LookupString(1405643822));
        cfg.SetIndex(13040);
        cfg.SetEnabled(true);
        ret.Add(cfg);

        _configurations = ret;
        return _configurations;
    }
    #endregion

    #region Instance Methods

    /// <summary>
    /// Rewrites the object's point code so every '*' becomes '#' and every '.' becomes a space; for
    /// example, "*A.1" becomes "#A 1".
    /// </summary>
    private void NormalizeCode(GDataObject obj)
    {
        obj.SetPntCode((GPntCode)obj.GetCode().GetCode().Replace('*', '#').Replace('.', ' '));
    }

    /// <summary>
    /// Normalizes both the measurement and the point held in the settings' primary measurement
    /// data.
    /// </summary>
    private void NormalizeCode(ImportState state)
    {
        NormalizeCode(state.GetPrimaryMeasData().GetMeasData());
        NormalizeCode(state.GetPrimaryMeasData().GetPoint());
    }

    /// <summary>
    /// Works on the fields ParseLine has already split into _parser, so it must only be called
    /// after SplitFields. A note tag edits _meas and document attributes. Four record tags fill the
    /// settings, commit the record, and on success continue to the final LineDone.
    /// </summary>
    public ImportStatus ParseHeaderLine(string line, DocumentState document)
    {
        var data = document.GetSettings();

        // Every header line needs at least two fields, so a line holding only a tag returns
        // TooFewFields.
        if (_parser.GetFields().Count < 2)
        {
            return ImportStatus.TooFewFields;
        }

        // This test runs before any tag is compared, so a first field starting with '*' never
        // reaches the branches below.
        if (_parser.GetFields()[0].StartsWith('*'))
        {
            // Ignore comments.
            return ImportStatus.LineDone;
        }

        var tagFirst = _parser.GetFields()[0];

        // Note line: field 1 is the note text. It may extend the last record's code, and it may
        // carry any number of keyword entries, each found by its own case-insensitive substring
        // search.
        if (tagFirst.Equals(CacheDecoder.LookupString(1405643835), StringComparison.InvariantCultureIgnoreCase))
        {
            var sNote = _parser.GetFields()[1];
            // A note starting with '*', '#' or '.' is treated as a code. It is appended to the
            // existing code of _meas after a looked-up separator, or used alone when _meas has no
            // code, and the result is then normalized.
            if ((sNote.Length > 0) && ((sNote[0] == '*') || (sNote[0] == '#') || (sNote[0] == '.')))
            {
                if (_meas.GetCode().HasValue())
                {
                    _meas.SetPntCode((GPntCode)(_meas.GetCode().GetCode() + CacheDecoder.LookupString(1405707080) + sNote));
                }
                else
                {
                    _meas.SetPntCode((GPntCode)sNote);
                }

                NormalizeCode(_meas);
            }

            // For each keyword found, the value is the trimmed text after the note's first ':';
            // for example, "abc: def" gives ifd 4 and the value "def". With no ':', IndexOf
            // returns -1, ifd is 0 and the whole note is stored.
            if (sNote.IndexOf(CacheDecoder.LookupString(1405643788), StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                var ifd = sNote.IndexOf(':') + 1;
                document.GetDataSource().SetGeometryNameInternal(AttributeKind.Description, sNote.Substring(ifd).Trim());
            }

            if (sNote.IndexOf(CacheDecoder.LookupString(1405643807), StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                var ifd = sNote.IndexOf(':') + 1;
                document.GetDataSource().SetGeometryNameInternal(AttributeKind.Observer, sNote.Substring(ifd).Trim());
            }

            if (sNote.IndexOf(CacheDecoder.LookupString(1405643885), StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                var ifd = sNote.IndexOf(':') + 1;
                document.GetDataSource().SetGeometryNameInternal(AttributeKind.Instrument, sNote.Substring(ifd).Trim());
            }

            if (sNote.IndexOf(CacheDecoder.LookupString(1405643903), StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                var ifd = sNote.IndexOf(':') + 1;
                document.GetDataSource().SetGeometryNameInternal(AttributeKind.Project, sNote.Substring(ifd).Trim());
            }

            if (sNote.IndexOf(CacheDecoder.LookupString(1405643855), StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                var ifd = sNote.IndexOf(':') + 1;
                document.GetDataSource().SetGeometryNameInternal(AttributeKind.Temperature, sNote.Substring(ifd).Trim());
            }

            if (sNote.IndexOf(CacheDecoder.LookupString(1405643843), StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                var ifd = sNote.IndexOf(':') + 1;
                document.GetDataSource().SetGeometryNameInternal(AttributeKind.Pressure, sNote.Substring(ifd).Trim());
            }

            if (sNote.IndexOf(CacheDecoder.LookupString(1405643856), StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                var ifd = sNote.IndexOf(':') + 1;
                document.GetDataSource().SetGeometryNameInternal(AttributeKind.PrismConstant, sNote.Substring(ifd).Trim());
            }

            // This keyword also writes PrismConstant, so when a note holds both keywords, this
            // later assignment is the one kept.
            if (sNote.IndexOf(CacheDecoder.LookupString(1405645733), StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                var ifd = sNote.IndexOf(':') + 1;
                document.GetDataSource().SetGeometryNameInternal(AttributeKind.PrismConstant, sNote.Substring(ifd).Trim());
            }

            // Date and time entry: ifd is one past the first space, or 0 when there is none, and
            // then nothing is stored. Otherwise the text from index ifd + 1 is split at each
            // space, and its first two parts become the observation date and time.
            if (sNote.IndexOf(CacheDecoder.LookupString(1405645747), StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                var ifd = sNote.IndexOf(' ') + 1;

                if (ifd > 0)
                {
                    var x = sNote.Substring(ifd + 1).Split(' ');

                    if (x.Length > 0)
                    {
                        document.GetDataSource().SetGeometryNameInternal(AttributeKind.ObservationDate, x[0]);
                    }

                    if (x.Length > 1)
                    {
                        document.GetDataSource().SetGeometryNameInternal(AttributeKind.ObservationTime, x[1]);
                    }
                }
            }

            // A note line never commits a record.
            return ImportStatus.LineDone;
        }

        // Station header: marks the measurement as a station and reads the point id from field 1.
        // It reads an optional code from field 2 and, with at least six fields, an optional signal
        // height from field 5, then commits the record.
        if (tagFirst.Equals(CacheDecoder.LookupString(1405645697), StringComparison.InvariantCultureIgnoreCase))
        {
            if (_parser.GetFields().Count < 2)
            {
                return ImportStatus.TooFewFields;
            }

            data.GetPrimaryMeasData().GetMeasData().SetStation(true);

            if (!ReadPointId(_parser.GetFields()[1], document, ParseOptions.Strict))
            {
                return ImportStatus.InvalidField;
            }

            if ((_parser.GetFields().Count >= 3) && (!SetPointCode(_parser.GetFields()[2].Trim(), document)))
            {
                return ImportStatus.InvalidField;
            }

            if ((_parser.GetFields().Count >= 6) && !string.IsNullOrWhiteSpace(_parser.GetFields()[5]) &&
                (!TryParseSignalHeightToJob(_parser.GetFields()[5], document, ParseOptions.Measured)))
            {
                return ImportStatus.InvalidField;
            }

            // After the fields parse, the codes are normalized and the typed items are cached in
            // _meas, _point and _distances before the commit, so a later note line edits this
            // record's cached measurement.
            NormalizeCode(data);

            _meas = data.GetPrimaryMeasData().GetMeasData().GetTypedItem();
            _point = data.GetPrimaryMeasData().GetPoint().GetTypedItem();
            _distances = data.GetPrimaryMeasData().GetDistances().ToDistanceData();

            // The point-mode delegate commits the record and a false result is reported as
            // AddFailed; on success the remaining tag tests fail and control reaches the final
            // LineDone.
            if (!data.GetPointMode().Invoke(document, null))
            {
                return ImportStatus.AddFailed;
            }
        }

        // Observation layout with at least six fields: point id in field 1, signal height 2,
        // distance 3, Hz angle 4, zenith angle 5, and a code in field 7 when there are at least
        // eight fields. Blank optional values are skipped rather than rejected.
        if (tagFirst.Equals(CacheDecoder.LookupString(1405645722), StringComparison.InvariantCultureIgnoreCase))
        {
            if (_parser.GetFields().Count < 6)
            {
                return ImportStatus.TooFewFields;
            }

            if (!ReadPointId(_parser.GetFields()[1], document, ParseOptions.Strict))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[2]) && !TryParseSignalHeightToJob(_parser.GetFields()[2], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[3]) && !TryParseDistanceToJob(_parser.GetFields()[3], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[4]) && !TryParseHzAngleToJob(_parser.GetFields()[4], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[5]) && !TryParseZAngleToJob(_parser.GetFields()[5], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if ((_parser.GetFields().Count >= 8) && !SetPointCode(_parser.GetFields()[7].Trim(), document))
            {
                return ImportStatus.InvalidField;
            }

            NormalizeCode(data);

            _meas = data.GetPrimaryMeasData().GetMeasData().GetTypedItem();
            _point = data.GetPrimaryMeasData().GetPoint().GetTypedItem();
            _distances = data.GetPrimaryMeasData().GetDistances().ToDistanceData();

            if (!data.GetPointMode().Invoke(document, null))
            {
                return ImportStatus.AddFailed;
            }
        }

        // The previous layout shifted by one: field 2 is not read, the height, distance, Hz and
        // zenith values are fields 3 to 6, and the code is field 8, so at least seven fields are
        // needed.
        if (tagFirst.Equals(CacheDecoder.LookupString(1405645715), StringComparison.InvariantCultureIgnoreCase))
        {
            if (_parser.GetFields().Count < 7)
            {
                return ImportStatus.TooFewFields;
            }

            if (!ReadPointId(_parser.GetFields()[1], document, ParseOptions.Strict))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[3]) && !TryParseSignalHeightToJob(_parser.GetFields()[3], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[4]) && !TryParseDistanceToJob(_parser.GetFields()[4], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[5]) && !TryParseHzAngleToJob(_parser.GetFields()[5], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[6]) && !TryParseZAngleToJob(_parser.GetFields()[6], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if ((_parser.GetFields().Count >= 9) && !SetPointCode(_parser.GetFields()[8].Trim(), document))
            {
                return ImportStatus.InvalidField;
            }

            NormalizeCode(data);

            _meas = data.GetPrimaryMeasData().GetMeasData().GetTypedItem();
            _point = data.GetPrimaryMeasData().GetPoint().GetTypedItem();
            _distances = data.GetPrimaryMeasData().GetDistances().ToDistanceData();

            if (!data.GetPointMode().Invoke(document, null))
            {
                return ImportStatus.AddFailed;
            }
        }

        // Two tags share the observation field order above, but a blank point id makes the line
        // count as done with no commit.
        if (tagFirst.Equals(CacheDecoder.LookupString(1405645796), StringComparison.InvariantCultureIgnoreCase) ||
            tagFirst.Equals(CacheDecoder.LookupString(1405645821), StringComparison.InvariantCultureIgnoreCase))
        {
            if (_parser.GetFields().Count < 6)
            {
                return ImportStatus.TooFewFields;
            }

            if (string.IsNullOrWhiteSpace(_parser.GetFields()[1]))
            {
                return ImportStatus.LineDone;
            }

            if (!ReadPointId(_parser.GetFields()[1], document, ParseOptions.Strict))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[2]) && !TryParseSignalHeightToJob(_parser.GetFields()[2], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[3]) && !TryParseDistanceToJob(_parser.GetFields()[3], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[4]) && !TryParseHzAngleToJob(_parser.GetFields()[4], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!string.IsNullOrWhiteSpace(_parser.GetFields()[5]) && !TryParseZAngleToJob(_parser.GetFields()[5], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if ((_parser.GetFields().Count >= 8) && !SetPointCode(_parser.GetFields()[7].Trim(), document))
            {
                return ImportStatus.InvalidField;
            }

            NormalizeCode(data);

            _meas = data.GetPrimaryMeasData().GetMeasData().GetTypedItem();
            _point = data.GetPrimaryMeasData().GetPoint().GetTypedItem();
            _distances = data.GetPrimaryMeasData().GetDistances().ToDistanceData();

            if (!data.GetPointMode().Invoke(document, null))
            {
                return ImportStatus.AddFailed;
            }
        }

        // Lines whose tag matches no branch also end here, so unknown tags are passed over rather
        // than reported.
        return ImportStatus.LineDone;
    }

    /// <inheritdoc />
    public override ImportStatus ParseLine(string line, DocumentState document)
    {
        var data = document.GetSettings();

        // A null line counts as done; any other line is trimmed before splitting.
        if (line == null) return ImportStatus.LineDone;

        line = line.Trim();
        // Empty fields are kept so that positions stay fixed: two adjacent separators still give
        // an empty field, which the optional checks can then skip.
        _parser.SetWhitespace(CacheDecoder.LookupString(1405707037));
        _parser.SetKeepEmptyFields(true);
        _parser.SplitFields(line);

        // Dispatches on the binding of the document's current selection; a binding that matches
        // none of the handled modes returns UnknownFormat.
        if (document.GetSelection().GetBinding() == HeaderMode)
        {
            return ParseHeaderLine(line, document);
        }

        // Polar file: point id in field 3, distance 4, Hz angle 5, zenith angle 6 and signal
        // height 7 are all required, and fields 0 to 2 are not read. The first failure returns
        // InvalidField before the point-mode delegate runs.
        if (document.GetSelection().GetBinding() == PolarMode)
        {
            if (_parser.GetFields().Count < 8)
            {
                return ImportStatus.TooFewFields;
            }

            if (!ReadPointId(_parser.GetFields()[3], document, ParseOptions.Strict))
            {
                return ImportStatus.InvalidField;
            }

            if (!TryParseDistanceToJob(_parser.GetFields()[4], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!TryParseHzAngleToJob(_parser.GetFields()[5], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!TryParseZAngleToJob(_parser.GetFields()[6], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!TryParseSignalHeightToJob(_parser.GetFields()[7], document, ParseOptions.Measured))
            {
                return ImportStatus.InvalidField;
            }

            if (!data.GetPointMode().Invoke(document, null))
            {
                return ImportStatus.AddFailed;
            }

            return ImportStatus.LineDone;
        }

        // Setup and coordinate files share one record format: field 0 is the record type and only
        // type 1 is read. Other integer types are skipped, and a non-integer type returns
        // InvalidField.
        if ((document.GetSelection().GetBinding() == PolarSetupMode) ||
            (document.GetSelection().GetBinding() == CoordsMode))
        {
            if (_parser.GetFields().Count < 2)
            {
                return ImportStatus.TooFewFields;
            }

            if (!TryParseInteger(_parser.GetFields()[0], out var recordType, document, ParseOptions.Strict))
            {
                return ImportStatus.InvalidField;
            }

            if (recordType != 1)
            {
                return ImportStatus.LineDone;
            }

            // Field 1 selects the record kind; a kind outside 0 to 6 matches no case, so the line
            // ends as done without a commit.
            if (!TryParseInteger(_parser.GetFields()[1], out var recordKind, document, ParseOptions.Strict))
            {
                return ImportStatus.InvalidField;
            }

            switch (recordKind)
            {
                // Kind 0, station: point id in field 3, code 4 and signal height 5 are required,
                // and fields 8 and 9 supply an optional timestamp when there are at least ten
                // fields. The station flag is then set and the record committed.
                case 0:
                {
                    if (_parser.GetFields().Count < 6)
                    {
                        return ImportStatus.TooFewFields;
                    }

                    if (!ReadPointId(_parser.GetFields()[3], document, ParseOptions.Strict))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if (!SetPointCode(_parser.GetFields()[4], document))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if (!TryParseSignalHeightToJob(_parser.GetFields()[5], document, ParseOptions.Measured))
                    {
                        return ImportStatus.InvalidField;
                    }

                    // If the timestamp fails to parse, the creation time is simply not set; the
                    // line still succeeds.
                    if ((_parser.GetFields().Count >= 10) &&
                        TryParseTimestamp(_parser.GetFields()[8], _parser.GetFields()[9], DateTimeOptions.Invariant, out var dateTime, document, ParseOptions.Silent))
                    {
                        data.GetPrimaryMeasData().GetMeasData().SetCreatedAt(dateTime);
                    }

                    data.GetPrimaryMeasData().GetMeasData().SetStation(true);

                    if (!data.GetPointMode().Invoke(document, null))
                    {
                        return ImportStatus.AddFailed;
                    }

                    break;
                }

                // Kinds 2 and 5, observations: point id in field 3, code 4, distance 5, Hz angle 6
                // and zenith angle 7. Kind 2 takes its signal height from field 8, while kind 5
                // takes it from field 9 and so needs ten fields.
                case 2:
                case 5:
                {
                    if (_parser.GetFields().Count < 9)
                    {
                        return ImportStatus.TooFewFields;
                    }

                    if (!ReadPointId(_parser.GetFields()[3], document, ParseOptions.Strict))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if (!SetPointCode(_parser.GetFields()[4], document))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if (!TryParseDistanceToJob(_parser.GetFields()[5], document, ParseOptions.Measured))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if (!TryParseHzAngleToJob(_parser.GetFields()[6], document, ParseOptions.Measured))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if (!TryParseZAngleToJob(_parser.GetFields()[7], document, ParseOptions.Measured))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if (recordKind == 2)
                    {
                        if (!TryParseSignalHeightToJob(_parser.GetFields()[8], document, ParseOptions.Measured))
                        {
                            return ImportStatus.InvalidField;
                        }

                        // The creation time is set in up to three steps: the date alone from field
                        // 9, then that date combined with the hour, minute and second of field 10
                        // (fractions of a second are dropped), and finally, when fields 9 and 10
                        // parse together as a timestamp, that value replaces both.
                        if ((_parser.GetFields().Count >= 10) &&
                            TryParseDate(_parser.GetFields()[9], out var date, document, ParseOptions.Silent))
                        {
                            data.GetPrimaryMeasData().GetMeasData().SetCreatedAt(date);

                            if ((_parser.GetFields().Count >= 11) &&
                                TryParseTime(_parser.GetFields()[10], out var time, document, ParseOptions.Silent))
                            {
                                data.GetPrimaryMeasData().GetMeasData().SetCreatedAt(new DateTime(
                                    year: date.Year,
                                    month: date.Month,
                                    day: date.Day,
                                    hour: time.Hour,
                                    minute: time.Minute,
                                    second: time.Second
                                ));
                            }
                        }

                        if ((_parser.GetFields().Count >= 11) &&
                            TryParseTimestamp(_parser.GetFields()[9], _parser.GetFields()[10], DateTimeOptions.Invariant, out var observationTime, document, ParseOptions.Silent))
                        {
                            data.GetPrimaryMeasData().GetMeasData().SetCreatedAt(observationTime);
                        }
                    }
                    else
                    {
                        // Kind 5: field 8 is not read, and the height comes from field 9.
                        if (_parser.GetFields().Count < 10)
                        {
                            return ImportStatus.TooFewFields;
                        }

                        if (!TryParseSignalHeightToJob(_parser.GetFields()[9], document, ParseOptions.Measured))
                        {
                            return ImportStatus.InvalidField;
                        }
                    }

                    if (!data.GetPointMode().Invoke(document, null))
                    {
                        return ImportStatus.AddFailed;
                    }

                    break;
                }

                // Kinds 1, 3, 4 and 6, coordinates: point id in field 3, code 4, X 5 and Y 6 are
                // required, while a blank Z in field 7 is allowed. An optional timestamp from
                // fields 8 and 9 is stored on the point rather than on the measurement.
                case 1:
                case 3:
                case 4:
                case 6:
                {
                    if (_parser.GetFields().Count < 8)
                    {
                        return ImportStatus.TooFewFields;
                    }

                    if (!ReadPointId(_parser.GetFields()[3], document, ParseOptions.Strict))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if (!SetPointCode(_parser.GetFields()[4], document))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if (!TryParseX(_parser.GetFields()[5], document, ParseOptions.Measured))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if (!TryParseY(_parser.GetFields()[6], document, ParseOptions.Measured))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if (!string.IsNullOrWhiteSpace(_parser.GetFields()[7]) && !TryParseZ(_parser.GetFields()[7], document, ParseOptions.Measured))
                    {
                        return ImportStatus.InvalidField;
                    }

                    if ((_parser.GetFields().Count >= 10) &&
                        TryParseTimestamp(_parser.GetFields()[8], _parser.GetFields()[9], DateTimeOptions.Invariant, out var observationTime, document, ParseOptions.Silent))
                    {
                        data.GetPrimaryMeasData().GetPoint().SetCreatedAt(observationTime);
                    }

                    // The coordinate record is committed through the same point-mode delegate as
                    // the other kinds, and a false result becomes AddFailed.
                    if (!data.GetPointMode().Invoke(document, null))
                    {
                        return ImportStatus.AddFailed;
                    }
                    break;
                }
            }

            // Every type-1 record that passes its checks, and every kind that matches no case,
            // ends here as done.
            return ImportStatus.LineDone;
        }

        return ImportStatus.UnknownFormat;
    }
    #endregion

    #endregion
}
