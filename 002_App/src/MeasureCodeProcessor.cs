/*
 * Parses one text line of fixed-width measurement words into the document's primary measurement
 * data, and registers eight import layouts, each tied to one binding id. ParseLine reads words in
 * order. Each word carries a code number, a three-character header whose third character picks a
 * scale, and a data field of 10 or 18 characters. What a word does depends on the selection's
 * binding id, on values set by earlier words of the same line, and on instance fields kept from
 * earlier lines. A line that parses is cloned into the extra data slot, the primary data is reset,
 * and a previous record is marked as present.
 */
using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using DataContentsTypes = Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes;

public sealed partial class MeasureCodeProcessor : FieldParserBase, IRepository
{
    /// <summary>
    /// Built on the first GetItems call and then shared by every instance, because the field is
    /// static. Later calls return the same list object, so a change a caller makes to it is seen
    /// everywhere.
    /// </summary>
    private static List<ArchiveEntry> items;

    /// <summary>
    /// Set true by a chainage separator word with code value 20, and set back to false by code
    /// values 1 to 4. While it is true, a PK_DZ word in a chainage line whose target height already
    /// exists leaves secondaryHeight alone.
    /// </summary>
    private bool secondaryHeightFromCode;

    /// <summary>
    /// False until the first line completes. Once it is true, each later line runs the document's
    /// point-mode check against the extra data, and a failing check returns RECORD_STATUS_NOT_ADD.
    /// A chainage separator word with code value 50 clears it again.
    /// </summary>
    private bool hasPreviousRecord;

    /// <summary>
    /// Grows across lines: each chainage separator word with code value 30 wraps the current value
    /// with a new prefix. At the end of a chainage line, its annj() part is combined into both the
    /// measurement id and the point id when anjh() holds.
    /// </summary>
    private GPntId pointIdSuffix = new GPntId();

    /// <summary>
    /// Kept across lines. Set by height words (PK_SEP, PK_DHN, PK_HS, PK_DM). Written as the target
    /// height at the end of a line when __ndc645aa1aa78d9cd0c1598ea() holds on the primary
    /// measurement data.
    /// </summary>
    private GHeight primaryHeight;

    /// <summary>
    /// Kept across lines. Set by PK_SEP code values 0 and 20, by PK_HS and by PK_DZ. Written as the
    /// target height at the end of a line when __ndc645aa1aa78d9cd0c1598ea() does not hold.
    /// </summary>
    private GHeight secondaryHeight;

    public MeasureCodeProcessor()
    {
    }

    /// <summary>
    /// These are the binding ids of the eight layouts. ParseLine compares the selection's binding
    /// with these fields to choose how each word is read, so a layout's parsing follows from the
    /// field its entry holds.
    /// </summary>
    public static readonly UniqueId HeightCode = new UniqueId();

    public static readonly UniqueId OffsetCode = new UniqueId();

    public static readonly UniqueId BearingCode = new UniqueId();

    public static readonly UniqueId SlopeCode = new UniqueId();

    /// <summary>
    /// Chainage lines read a code value from the PK_EX word, and that value decides what later
    /// PK_SEP and PK_DHN words in the line mean.
    /// </summary>
    public static readonly UniqueId ChainageCode = new UniqueId();

    /// <summary>
    /// Station lines take their point code from the PK_EX word. After the reset at the end of the
    /// line, that code is carried into the next record.
    /// </summary>
    public static readonly UniqueId StationCode = new UniqueId();

    public static readonly UniqueId LevellingCode = new UniqueId();

    public static readonly UniqueId CoordsCode = new UniqueId();

    /// <summary>
    /// Returns the shared layout list and creates it on the first call. The entries have indices
    /// 11010 to 11080 in steps of 10. The six Polar and Levelling entries carry the deferred flag
    /// as well as PPK, while the Coords entry carries only PPK.
    /// </summary>
    public List<ArchiveEntry> GetItems()
    {
        if (items == null)
        {
            const FieldDescriptor.ColumnFlags deferredFlags = FieldDescriptor.ColumnFlags.PPK | FieldDescriptor.ColumnFlags.DEFERRED;

            // Each entry pairs a localized prefix text with a binding id and a looked-up content
            // string. The trailing numbers are segment keys: two for each of the first five
            // entries and three for each of the last three.
            List<ArchiveEntry> list = new List<ArchiveEntry>
            {
                CreateEntry(DataContentsTypes.Polar, deferredFlags, ResourceStrings.ResourceText109(), HeightCode, CacheDecoder.LookupString(1405644323), 11010, 1405644328, 1405719983),
                CreateEntry(DataContentsTypes.Polar, deferredFlags, ResourceStrings.ResourceText110(), OffsetCode, CacheDecoder.LookupString(1405644293), 11020, 1405644328, 1405719983),
                CreateEntry(DataContentsTypes.Polar, deferredFlags, ResourceStrings.ResourceText111(), BearingCode, CacheDecoder.LookupString(1405644399), 11030, 1405644328, 1405719983),
                CreateEntry(DataContentsTypes.Polar, deferredFlags, ResourceStrings.ResourceText108(), SlopeCode, CacheDecoder.LookupString(1405644401), 11040, 1405644328, 1405719983),
                CreateEntry(DataContentsTypes.Polar, deferredFlags, ResourceStrings.ResourceText106(), ChainageCode, CacheDecoder.LookupString(1405644379), 11050, 1405644328, 1405719983),
                CreateEntry(DataContentsTypes.Polar, deferredFlags, ResourceStrings.ResourceText105(), StationCode, CacheDecoder.LookupString(1405644221), 11060, 1405644328, 1405719983, 1405643369),
                CreateEntry(DataContentsTypes.Levelling, deferredFlags, ResourceStrings.ResourceText112(), LevellingCode, CacheDecoder.LookupString(1405644169), 11070, 1405644328, 1405719983, 1405643369),
                CreateEntry(DataContentsTypes.Coords, FieldDescriptor.ColumnFlags.PPK, ResourceStrings.ResourceText034(), CoordsCode, CacheDecoder.LookupString(1405644179), 11080, 1405644328, 1405719983, 1405643369)
            };

            items = list;
        }

        return items;
    }

    /// <summary>
    /// Builds one layout entry. Every entry is tagged as PPK import data and is offered in batch imports too.
    /// segmentKeys may be empty, giving an entry with no segments.
    /// </summary>
    private static ArchiveEntry CreateEntry(
        DataContentsTypes contentsType,
        FieldDescriptor.ColumnFlags flags,
        string prefix,
        UniqueId binding,
        string content,
        int index,
        params int[] segmentKeys)
    {
        // One segment per key, in key order.
        FileExtension[] segments = new FileExtension[segmentKeys.Length];

        for (int i = 0; i < segmentKeys.Length; i++)
        {
            // Each key is looked up as a string and then cast to FileExtension.
            segments[i] = (FileExtension)CacheDecoder.LookupString(segmentKeys[i]);
        }

        // A new entry object is made on every call, so no two layouts share one.
        ArchiveEntry entry = new ArchiveEntry();
        entry.SetContentsType(contentsType);
        entry.SetFlags(flags);
        entry.SetDataKind(MeasurementImporter2.ImportMode.PPK);
        entry.SetSegments(segments);
        entry.SetPrefix(prefix);
        entry.SetBinding(binding);
        entry.SetContent(content);
        entry.SetIndex(index);
        entry.SetShowInBatchInterfaces(true);
        return entry;
    }

    /// <summary>
    /// Parses one line and returns one of four statuses. SUCCESS means the line was read. BACK
    /// means a value could not be read. UNEXPECTED_ERROR means the line or its remainder is too
    /// short. RECORD_STATUS_NOT_ADD means the point-mode check rejected it. Most parse helpers
    /// write into the document, and their false result ends the line at once with BACK, before the
    /// end-of-line steps run. The primary data then keeps whatever earlier words of the line wrote.
    /// </summary>
    public override MeasurementImporter2.ImportStatus ParseLine(string line, DocumentState document)
    {
        // In angle-measurement mode with a previous record, the point-mode check runs before any
        // text is read. A rejection returns RECORD_STATUS_NOT_ADD at once.
        if (document.GetSettings().GetMode() == bnt.TASK_M1_ANGLE_MEASUREMENT && this.hasPreviousRecord && !document.GetSettings().GetPointMode().Invoke(document, document.GetSettings().GetExtraMeasData()))
        {
            return MeasurementImporter2.ImportStatus.RECORD_STATUS_NOT_ADD;
        }

        // This check comes after the mode test, so a null line can still return
        // RECORD_STATUS_NOT_ADD.
        if (line == null)
            return MeasurementImporter2.ImportStatus.SUCCESS;

        // A line shorter than 4 characters fails here. Any remainder shorter than 6 characters
        // fails inside the loop.
        if (line.Length < 4)
            return MeasurementImporter2.ImportStatus.UNEXPECTED_ERROR;

        // Width of each word's data field after its six leading characters. It is 10 by default,
        // or 18 when the line starts with '*', which is then removed. With width 10, a word takes
        // 6 + 10 = 16 characters.
        int wordLength = 10;

        if (line[0] == '*')
        {
            wordLength = 18;
            line = line.Substring(1);
        }

        // Line-local state. failed stops the loop after the current word. codeValue is set by a
        // PK_EX word and read by later PK_SEP and PK_DHN words of the same line, so the PK_EX word
        // must come first. heightFromSeparator lets a PK_SEP height suppress a later PK_HS word.
        // skipHeight keeps the end-of-line target height from being written. markSecondary
        // requests andj(true) at the end of the line.
        bool failed = false;
        int recordCount = 0;
        bool isFirstWord = true;
        string rest = line;
        double codeValue = 0.0;
        bool heightFromSeparator = false;
        bool skipHeight = false;
        bool markSecondary = false;

        string value;

        int pos;
        MeasureCode code;

        double scale;
        // Each pass reads one word from the front of rest and then drops its data field. The loop
        // ends when rest is empty, when the data field used up rest, or after a word that set
        // failed.
        while (!string.IsNullOrEmpty(rest))
        {
            // Every word needs at least its code and header characters. A shorter tail makes the
            // whole line UNEXPECTED_ERROR, although values already written by earlier words stay
            // in the document.
            if (rest.Length < 6)
            {
                return MeasurementImporter2.ImportStatus.UNEXPECTED_ERROR;
            }

            string codeText;

            // The first word's code comes from the first two characters of line. On the first pass
            // rest equals line, so this is the same text.
            if (isFirstWord)
            {
                codeText = StringExtensions.Left(line, 2);

                isFirstWord = false;
            }
            else
            {
                // Later words take three characters as their code, trimmed to two when they end
                // with the looked-up suffix string.
                codeText = StringExtensions.Left(rest, 3);

                if (codeText.EndsWith(CacheDecoder.LookupString(1405703273), StringComparison.Ordinal))
                {
                    codeText = StringExtensions.Left(codeText, 2);
                }
            }

            // A code that does not parse sets failed but does not leave at once. The word's switch
            // below still runs with whatever codeNumber holds, and the loop stops afterwards.
            if (!this.TryParseInteger(codeText, out int codeNumber, document, ValueFormatter.ParseOptions.ERR_CODE_PPK))
            {
                failed = true;
            }

            code = (MeasureCode)codeNumber;

            // Characters 3 to 5 form the header, and its third character (index 5 of the word)
            // chooses the scale. After this step, rest starts at the data field.
            string header = rest.Substring(3, 3);
            rest = rest.Substring(6);
            char ch = header[2];

            // Scale per unit digit. For data 12345: digit '0' gives 12.345, '1' gives 3.762756,
            // '6' gives 1.2345, and '2' to '5' or '8' give 0.12345. Any other character gives 0,
            // which the numeric cases below treat as missing and replace with their own default
            // factor.
            switch (ch)
            {
                case '0':
                    scale = 0.001;
                    break;
                case '1':
                    scale = 0.00030480000000000004;
                    break;
                case '2':
                case '3':
                case '4':
                case '5':
                    scale = 1E-05;
                    break;
                case '6':
                    scale = 0.0001;
                    break;
                case '7':
                    scale = 3.0480000000000003E-05;
                    break;
                case '8':
                    scale = 1E-05;
                    break;
                default:
                    scale = 0.0;
                    break;
            }

            // The data field is at most wordLength characters, and it may be shorter at the end of
            // the line. The word's own case reads only this value.
            value = StringExtensions.Left(rest, Math.Min(wordLength, rest.Length));

            // One trailing '.' is dropped before parsing. An empty value is left as it is.
            if (value.Length > 0 && value[value.Length - 1] == '.')
            {
                value = StringExtensions.Left(value, value.Length - 1);
            }

            // Dispatch on the word's code. Codes not listed here have no effect, and the word is
            // still skipped in the normal way.
            switch (code)
            {
                case MeasureCode.PK_EX:
                    {
                        // Station lines take the point code from value. Zeros after the first
                        // character are skipped. If a '-' then follows, that single character
                        // becomes the code; otherwise an empty code is set. For example, "+000-"
                        // stops at index 4 and uses "-", while "+00012" gives an empty code.
                        if (document.GetSelection().GetBinding() == StationCode)
                        {
                            pos = 1;

                            // Skips leading zeros after the first character. pos can reach
                            // value.Length, and no sign is then read.
                            while (
                                pos < value.Length &&
                                value[pos] == '0')
                            {
                                pos++;
                            }

                            if (pos < value.Length && value[pos] == '-')
                            {
                                ch = value[pos];

                                document.GetSettings().GetPrimaryMeasData().GetMeasData().ancw(
                                    (GPntCode)ch.ToString());
                            }
                            else
                            {
                                document.GetSettings().GetPrimaryMeasData().GetMeasData().ancw(
                                    new GPntCode());
                            }

                            // The point receives the measurement data's
                            // __nf53df2d495a843c17fb291ab() result, so this step must follow the
                            // code that was just set.
                            document.GetSettings().GetPrimaryMeasData().GetPoint().ancw(
                                document.GetSettings().GetPrimaryMeasData().GetMeasData().__nf53df2d495a843c17fb291ab());

                            break;
                        }

                        // Chainage lines only store the parsed number in codeValue for later
                        // words. A value that does not parse sets failed, so the line stops after
                        // this word and returns BACK.
                        if (document.GetSelection().GetBinding() == ChainageCode)
                        {
                            if (!this.TryParseDouble(value, out codeValue, document, ValueFormatter.ParseOptions.ERR_VALUE))
                            {
                                failed = true;
                            }

                            break;
                        }

                        // Bindings other than Offset and Bearing read a number here. It defaults
                        // to 1.0 when it does not parse, so the point-id path below still runs. A
                        // value within 1E-08 of zero leaves the point id untouched.
                        if (document.GetSelection().GetBinding() != OffsetCode && document.GetSelection().GetBinding() != BearingCode)
                        {
                            if (!this.TryParseDouble(value, out codeValue, document, ValueFormatter.ParseOptions.ERR_VALUE))
                            {
                                codeValue = 1.0;
                            }

                            if (MathUtil.IsWithinTolerance(codeValue, 0.0, 1E-08))
                            {
                                if (document.GetSelection().GetBinding() == OffsetCode)
                                {
                                    skipHeight = true;
                                }

                                break;
                            }

                            // Zeros after the first character are stripped before the point id is
                            // read. For "+000000123", pos stops at 7 and "123" is read. If every
                            // character after the first is zero, an empty string is passed.
                            pos = 1;

                            while (
                                pos < value.Length &&
                                value[pos] == '0')
                            {
                                pos++;
                            }

                            recordCount++;

                            if (
                                !this.ReadPointId(
                                    value.Substring(pos), document, ValueFormatter.ParseOptions.ERR_CODE_PPK))
                            {
                                return MeasurementImporter2.ImportStatus.BACK;
                            }

                            // After the id is read into the document, ancu().annt() is passed back
                            // through ancv. Then andi(true) is set, and the target height becomes
                            // primaryHeight, the value kept from earlier words or lines.
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().ancv(
                                document.GetSettings().GetPrimaryMeasData().GetMeasData().ancu().annt());

                            document.GetSettings().GetPrimaryMeasData().GetMeasData().andi(true);
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(primaryHeight);
                            break;
                        }

                        break;
                    }

                // Separator words do nothing on station lines. On chainage lines, their meaning
                // comes from the codeValue set by an earlier PK_EX word. On other bindings, it
                // depends on whether that value is zero.
                case MeasureCode.PK_SEP:
                    {
                        if (document.GetSelection().GetBinding() != StationCode)
                        {
                            if (document.GetSelection().GetBinding() == ChainageCode)
                            {
                                // Code values 1 to 4 read a point id. Values 2 and 4 also request
                                // the end-of-line andj(true) mark, while 1 and 3 cancel a request
                                // made earlier in the line. Reading the id also clears
                                // secondaryHeightFromCode.
                                if (
                                    MathUtil.IsWithinTolerance(codeValue, 1.0, 1E-08) ||
                                    MathUtil.IsWithinTolerance(codeValue, 2.0, 1E-08) ||
                                    MathUtil.IsWithinTolerance(codeValue, 3.0, 1E-08) ||
                                    MathUtil.IsWithinTolerance(codeValue, 4.0, 1E-08))
                                {
                                    if (
                                        MathUtil.IsWithinTolerance(codeValue, 2.0, 1E-08) ||
                                        MathUtil.IsWithinTolerance(codeValue, 4.0, 1E-08))
                                    {
                                        markSecondary = true;
                                    }
                                    else
                                    {
                                        markSecondary = false;
                                    }

                                    recordCount++;

                                    if (!this.ReadPointId(value, document, ValueFormatter.ParseOptions.ERR_CODE_PPK))
                                    {
                                        return MeasurementImporter2.ImportStatus.BACK;
                                    }

                                    document.GetSettings().GetPrimaryMeasData().GetMeasData().ancv(
                                        document.GetSettings().GetPrimaryMeasData().GetMeasData().ancu().annt());

                                    document.GetSettings().GetPrimaryMeasData().GetMeasData().andi(true);
                                    this.secondaryHeightFromCode = false;

                                    break;
                                }

                                // Code values 10 and 11 only set or clear the end-of-line mark.
                                // Code value 15 sets andj(true) on the extra data, which holds the
                                // previous record.
                                if (MathUtil.IsWithinTolerance(codeValue, 10.0, 1E-08))
                                {
                                    markSecondary = true;
                                    break;
                                }

                                if (MathUtil.IsWithinTolerance(codeValue, 11.0, 1E-08))
                                {
                                    markSecondary = false;
                                    break;
                                }

                                if (MathUtil.IsWithinTolerance(codeValue, 15.0, 1E-08))
                                {
                                    document.GetSettings().GetExtraMeasData().GetMeasData().andj(true);
                                    break;
                                }

                                // Code value 20 reads a height into secondaryHeight, scales it by
                                // 0.001 and writes it as the target height, so 1500 becomes 1.5.
                                // secondaryHeightFromCode is then set, so a later PK_DZ word does
                                // not replace this height.
                                if (MathUtil.IsWithinTolerance(codeValue, 20.0, 1E-08))
                                {
                                    if (!this.TryParseSignalHeightOut(value, out secondaryHeight, document, ValueFormatter.ParseOptions.ERR_VALUE))
                                    {
                                        return MeasurementImporter2.ImportStatus.BACK;
                                    }

                                    document.GetSettings().GetPrimaryMeasData().GetMeasData().andi(true);

                                    secondaryHeight = (GHeight)((double)secondaryHeight * 0.001);

                                    document.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(secondaryHeight);
                                    this.secondaryHeightFromCode = true;

                                    break;
                                }

                                // Code value 25 parses straight into the primary target height.
                                // The old value is therefore saved first and restored both on
                                // failure and after success. On success, the parsed value × 0.001
                                // ends up only on the extra data's target height.
                                if (MathUtil.IsWithinTolerance(codeValue, 25.0, 1E-08))
                                {
                                    GHeight savedHeight = document.GetSettings().GetPrimaryMeasData().GetMeasData().GetTargetHeight();

                                    if (!this.TryParseSignalHeightToJob(value, document, ValueFormatter.ParseOptions.ERR_VALUE))
                                    {
                                        document.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(savedHeight);

                                        return MeasurementImporter2.ImportStatus.BACK;
                                    }

                                    var measData = document.GetSettings().GetPrimaryMeasData().GetMeasData();

                                    measData.SetTargetHeight(
                                        (GHeight)((double)measData.GetTargetHeight() * 0.001));

                                    document.GetSettings().GetExtraMeasData().GetMeasData().SetTargetHeight(
                                        document.GetSettings().GetPrimaryMeasData().GetMeasData().GetTargetHeight());

                                    document.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(savedHeight);

                                    break;
                                }

                                // Code value 30 adds a number prefix to pointIdSuffix. The suffix
                                // lasts across lines and is applied at the end of each chainage
                                // line.
                                if (MathUtil.IsWithinTolerance(codeValue, 30.0, 1E-08))
                                {
                                    if (!this.TryParseNumPrefix(value, out GNumPrefix prefix, document, ValueFormatter.ParseOptions.ERR_CODE_PPK))
                                    {
                                        return MeasurementImporter2.ImportStatus.BACK;
                                    }

                                    pointIdSuffix = new GPntId(pointIdSuffix, prefix);

                                    break;
                                }

                                // Code value 35 applies its prefix at once to the extra data's
                                // measurement id.
                                if (MathUtil.IsWithinTolerance(codeValue, 35.0, 1E-08))
                                {
                                    if (!this.TryParseNumPrefix(value, out GNumPrefix extraPrefix, document, ValueFormatter.ParseOptions.ERR_CODE_PPK))
                                    {
                                        return MeasurementImporter2.ImportStatus.BACK;
                                    }

                                    document.GetSettings().GetExtraMeasData().GetMeasData().ancv(
                                        new GPntId(document.GetSettings().GetExtraMeasData().GetMeasData().ancu(), extraPrefix));

                                    break;
                                }

                                // Code value 45 replaces the extra data's distances: the new
                                // length offset is the parsed value × 0.01, and the side offset is
                                // kept, so 250 becomes 2.5. The PK_DHN word with the same code
                                // value does the reverse, setting the side offset and keeping the
                                // length offset.
                                if (MathUtil.IsWithinTolerance(codeValue, 45.0, 1E-08))
                                {
                                    if (!this.TryParseDistanceOut(value, out GDistance distance, document, ValueFormatter.ParseOptions.ERR_VALUE))
                                    {
                                        return MeasurementImporter2.ImportStatus.BACK;
                                    }

                                    document.GetSettings().GetExtraMeasData().SetDistances(
                                        new DistanceData(
                                            (GDistance)((double)distance * 0.01),
                                            document.GetSettings().GetExtraMeasData().GetDistances().GetSideOffset(),
                                            null));

                                    break;
                                }

                                // Any other code value does nothing. Code value 50 clears
                                // hasPreviousRecord, so this line skips the point-mode check and
                                // the anfs copy at its end.
                                if (!MathUtil.IsWithinTolerance(codeValue, 50.0, 1E-08))
                                {
                                    break;
                                }

                                this.hasPreviousRecord = false;

                                break;
                            }
                            else
                            {
                                // This branch covers non-chainage bindings with codeValue at zero,
                                // which is its value when no PK_EX word set it. A height line
                                // reads secondaryHeight and scales it only when IsReady() holds.
                                // An offset or bearing line reads a point id instead.
                                if (MathUtil.IsWithinTolerance(codeValue, 0.0, 1E-08))
                                {
                                    if (document.GetSelection().GetBinding() == HeightCode)
                                    {
                                        if (!this.TryParseSignalHeightOut(value, out secondaryHeight, document, ValueFormatter.ParseOptions.ERR_VALUE))
                                        {
                                            return MeasurementImporter2.ImportStatus.BACK;
                                        }

                                        if (secondaryHeight.IsReady())
                                        {
                                            secondaryHeight = (GHeight)((double)secondaryHeight * 0.001);
                                        }

                                        document.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(secondaryHeight);
                                        break;
                                    }

                                    if (
                                        document.GetSelection().GetBinding() == OffsetCode ||
                                        document.GetSelection().GetBinding() == BearingCode)
                                    {
                                        if (
                                            !this.ReadPointId(value, document, ValueFormatter.ParseOptions.ERR_CODE_PPK))
                                        {
                                            return MeasurementImporter2.ImportStatus.BACK;
                                        }

                                        document.GetSettings().GetPrimaryMeasData().GetMeasData().andi(true);
                                        break;
                                    }

                                    break;
                                }

                                // For a non-zero codeValue, a height line reads primaryHeight with
                                // factor 0.001 and writes it now. heightFromSeparator then makes
                                // any later PK_HS word in this line do nothing. Offset and bearing
                                // lines keep the value with factor 0.01 for the end-of-line write,
                                // so 150 becomes 1.5.
                                recordCount++;

                                if (document.GetSelection().GetBinding() == HeightCode)
                                {
                                    if (
                                        !this.TryParseSignalHeightOut(value, out primaryHeight, document,
                                            ValueFormatter.ParseOptions.ERR_VALUE))
                                    {
                                        return MeasurementImporter2.ImportStatus.BACK;
                                    }

                                    primaryHeight = (GHeight)((double)primaryHeight * 0.001);
                                    heightFromSeparator = true;
                                    document.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(primaryHeight);

                                    break;
                                }

                                if (
                                    document.GetSelection().GetBinding() == OffsetCode ||
                                    document.GetSelection().GetBinding() == BearingCode)
                                {
                                    if (!this.TryParseSignalHeightOut(value, out primaryHeight, document, ValueFormatter.ParseOptions.ERR_VALUE))
                                    {
                                        return MeasurementImporter2.ImportStatus.BACK;
                                    }

                                    primaryHeight = (GHeight)((double)primaryHeight * 0.01);
                                }

                                break;
                            }
                        }

                        break;
                    }

                // On chainage lines, code value 2 sets the target height from primaryHeight ×
                // 0.001, and code value 45 sets the side offset × 0.01. On bearing lines, the
                // parsed height is written unscaled. Other bindings ignore this word.
                case MeasureCode.PK_DHN:
                    {
                        if (document.GetSelection().GetBinding() != StationCode)
                        {
                            if (document.GetSelection().GetBinding() == ChainageCode)
                            {
                                if (MathUtil.IsWithinTolerance(codeValue, 2.0, 1E-08))
                                {
                                    if (!this.TryParseSignalHeightOut(value, out primaryHeight, document, ValueFormatter.ParseOptions.ERR_VALUE))
                                    {
                                        return MeasurementImporter2.ImportStatus.BACK;
                                    }

                                    primaryHeight = (GHeight)((double)primaryHeight * 0.001);
                                    document.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(primaryHeight);

                                    break;
                                }

                                if (MathUtil.IsWithinTolerance(codeValue, 45.0, 1E-08))
                                {
                                    if (!this.TryParseDistanceOut(value, out GDistance distance, document, ValueFormatter.ParseOptions.ERR_VALUE))
                                    {
                                        return MeasurementImporter2.ImportStatus.BACK;
                                    }

                                    document.GetSettings().GetExtraMeasData().SetDistances(
                                        new DistanceData(
                                            document.GetSettings().GetExtraMeasData().GetDistances().GetLengthOffset(),
                                            (GDistance)((double)distance * 0.01),
                                            null));

                                    break;
                                }

                                break;
                            }
                            else
                            {
                                if (document.GetSelection().GetBinding() == BearingCode)
                                {
                                    if (
                                        !this.TryParseSignalHeightOut(value, out primaryHeight, document, ValueFormatter.ParseOptions.ERR_VALUE))
                                    {
                                        return MeasurementImporter2.ImportStatus.BACK;
                                    }

                                    document.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(primaryHeight);
                                }

                                break;
                            }
                        }

                        break;
                    }

                // This word is skipped for station, chainage and bearing lines, and after a
                // separator height in the same line. A value with no '.' is taken as thousandths,
                // so "1500" becomes 1.5, while "1.500" is kept as parsed. The result also goes to
                // secondaryHeight, so the end-of-line write uses it whichever flag holds.
                case MeasureCode.PK_HS:
                    {
                        if (!(document.GetSelection().GetBinding() == StationCode) && !(document.GetSelection().GetBinding() == ChainageCode) && (document.GetSelection().GetBinding() != BearingCode) && !heightFromSeparator)
                        {
                            if (
                                !this.TryParseSignalHeightOut(value, out primaryHeight, document,
                                    ValueFormatter.ParseOptions.ERR_VALUE))
                            {
                                return MeasurementImporter2.ImportStatus.BACK;
                            }

                            if (!value.Contains('.'))
                            {
                                primaryHeight = (GHeight)((double)primaryHeight / 1000.0);
                            }

                            secondaryHeight = primaryHeight;

                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(primaryHeight);
                        }

                        break;
                    }

                // Point-id word. On slope lines, an optional leading character from the looked-up
                // set is skipped, and the next character picks a mark: '1' sets andi(true), '2'
                // sets andj(true), and others set none. These reads index value directly, so value
                // is expected to hold enough characters.
                case MeasureCode.PK_MET:
                    {
                        pos = 0;

                        if (document.GetSelection().GetBinding() == SlopeCode)
                        {
                            if (
                                CacheDecoder.LookupString(1405644287).Contains(
                                    value[pos]))
                            {
                                ch = value[pos++];
                            }

                            ch = value[pos++];

                            switch (ch)
                            {
                                case '1':
                                    document.GetSettings().GetPrimaryMeasData().GetMeasData().andi(true);
                                    break;
                                case '2':
                                    document.GetSettings().GetPrimaryMeasData().GetMeasData().andj(true);
                                    break;
                            }
                        }

                        // On every binding, one more optional leading character from the same set
                        // is skipped before zeros are stripped.
                        if (
                            CacheDecoder.LookupString(1405644287).Contains(
                                value[pos]))
                        {
                            pos++;
                        }

                        // Leading zeros are dropped, but neither of the last two characters is
                        // dropped. "000005" stops at index 4 and reads "05", while "000123" reads
                        // "123".
                        while (pos < value.Length - 2 && value[pos] == '0')
                        {
                            pos++;
                        }

                        if (
                            !this.ReadPointId(value.Substring(pos), document, ValueFormatter.ParseOptions.ERR_CODE_PPK))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        document.GetSettings().GetPrimaryMeasData().GetMeasData().ancv(
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().ancu().annt());

                        break;
                    }

                // The horizontal angle is the raw number × scale, or × 1E-05 when scale is zero,
                // so 9000000 gives 90. The stored angle is then passed through GAngle.anbi with a
                // user setting and written back, so the final value is that function's result.
                case MeasureCode.PK_HA:
                    {
                        if (
                            !this.TryParseDouble(value, out double angle, document,
                                ValueFormatter.ParseOptions.ERR_CODE_PPK))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetHzAngle(
                                (GAngle)(angle * scale));
                        }
                        else
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetHzAngle(
                                (GAngle)(angle * 1E-05));
                        }

                        document.GetSettings().GetPrimaryMeasData().GetMeasData().SetHzAngle(
                            GAngle.anbi(
                                (double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetHzAngle(),
                                AppHost.GetUserSettings().snu().aotv));

                        break;
                    }

                // The same steps as PK_HA, applied to the zenith angle through SetZAngle and
                // GetZAngle.
                case MeasureCode.PK_VA:
                    {
                        if (
                            !this.TryParseDouble(value, out double angle, document,
                                ValueFormatter.ParseOptions.ERR_CODE_PPK))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetZAngle(
                                (GAngle)(angle * scale));
                        }
                        else
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetZAngle(
                                (GAngle)(angle * 1E-05));
                        }

                        document.GetSettings().GetPrimaryMeasData().GetMeasData().SetZAngle(
                            GAngle.anbi(
                                (double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetZAngle(),
                                AppHost.GetUserSettings().snu().aotv));

                        break;
                    }

                // The parse helper writes the height difference into the document, which is then
                // read back and scaled in place. The default factor is 0.001, so 2500 becomes 2.5.
                case MeasureCode.PK_EH:
                    {
                        if (!this.TryParseHeightDifferenceToJob(value, document, ValueFormatter.ParseOptions.ERR_VALUE))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetHeightDifference(
                                (GHeight)((double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetHeightDifference() * scale));
                        }
                        else
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetHeightDifference(
                                (GHeight)((double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetHeightDifference() * 0.001));
                        }

                        break;
                    }

                // The levelling back reading is stored unscaled first, then read back and scaled
                // by the word's factor or by 0.001. PK_EP and PK_EV follow the same steps for the
                // forward and side readings.
                case MeasureCode.PK_EA:
                    {
                        if (!this.TryParseHeightDifferenceOut(value, out GHeight height, document, ValueFormatter.ParseOptions.ERR_VALUE))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        document.GetSettings().GetPrimaryMeasData().GetMeasData().SetLevellingBack(height);

                        if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetLevellingBack(
                                (GHeight)((double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetLevellingBack() * scale));
                        }
                        else
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetLevellingBack(
                                (GHeight)((double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetLevellingBack() * 0.001));
                        }

                        break;
                    }

                case MeasureCode.PK_EP:
                    {
                        if (!this.TryParseHeightDifferenceOut(value, out GHeight height, document, ValueFormatter.ParseOptions.ERR_VALUE))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        document.GetSettings().GetPrimaryMeasData().GetMeasData().SetLevellingForward(height);

                        if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetLevellingForward(
                                (GHeight)((double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetLevellingForward() * scale));
                        }
                        else
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetLevellingForward(
                                (GHeight)((double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetLevellingForward() * 0.001));
                        }

                        break;
                    }

                case MeasureCode.PK_EV:
                    {
                        if (
                            !this.TryParseHeightDifferenceOut(value, out GHeight height, document,
                                ValueFormatter.ParseOptions.ERR_VALUE))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        document.GetSettings().GetPrimaryMeasData().GetMeasData().SetLevellingSide(height);

                        if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetLevellingSide(
                                (GHeight)((double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetLevellingSide() * scale));
                        }
                        else
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetLevellingSide(
                                (GHeight)((double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetLevellingSide() * 0.001));
                        }

                        break;
                    }

                // Only primaryHeight is updated here. It reaches the target height at the end of
                // the line when __ndc645aa1aa78d9cd0c1598ea() holds. For example, 1650 with digit
                // '0' gives 1.65.
                case MeasureCode.PK_DM:
                    {
                        if (
                            !this.TryParseSignalHeightOut(value, out primaryHeight, document, ValueFormatter.ParseOptions.ERR_VALUE))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                        {
                            primaryHeight = (GHeight)((double)primaryHeight * scale);
                        }
                        else
                        {
                            primaryHeight = (GHeight)((double)primaryHeight * 0.001);
                        }

                        break;
                    }

                // Reads secondaryHeight unless this is a chainage line whose target height already
                // exists and came from a code-20 separator. In that case the separator's height is
                // kept.
                case MeasureCode.PK_DZ:
                    {
                        if (
                            document.GetSelection().GetBinding() != ChainageCode ||
                            !document.GetSettings().GetPrimaryMeasData().GetMeasData().HasTargetHeight() ||
                            !this.secondaryHeightFromCode)
                        {
                            if (
                                !this.TryParseSignalHeightOut(
                                    value, out secondaryHeight, document,
                                    ValueFormatter.ParseOptions.ERR_VALUE))
                            {
                                return MeasurementImporter2.ImportStatus.BACK;
                            }

                            if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                            {
                                secondaryHeight = (GHeight)((double)secondaryHeight * scale);
                            }
                            else
                            {
                                secondaryHeight = (GHeight)((double)secondaryHeight * 0.001);
                            }
                        }

                        break;
                    }

                // The distance type is set before parsing, so it stays changed even when parsing
                // fails with BACK. The parsed distance is then scaled in place, so 12345 with
                // digit '0' gives 12.345.
                case MeasureCode.PK_HD:
                case MeasureCode.PK_SD:
                    {
                        if (code == MeasureCode.PK_HD)
                        {
                            document.GetSettings().GetPrimaryMeasData().SetDistanceType(
                                GMeasData.DistanceKind.DST_HORIZONTAL);
                        }
                        else
                        {
                            document.GetSettings().GetPrimaryMeasData().SetDistanceType(
                                GMeasData.DistanceKind.DST_SLOPE);
                        }

                        if (!this.TryParseDistanceToJob(value, document, ValueFormatter.ParseOptions.ERR_VALUE))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetDistance(
                                (GDistance)((double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetDistance() * scale));
                        }
                        else
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().SetDistance(
                                (GDistance)((double)document.GetSettings().GetPrimaryMeasData().GetMeasData().GetDistance() * 0.001));
                        }

                        break;
                    }

                // TryParseX writes into the document, and the value is read back through the point
                // and rewritten through ansc, scaled by the word's factor or by 0.001. PK_IE also
                // sets andi(true) before parsing.
                case MeasureCode.PK_IH:
                case MeasureCode.PK_IE:
                    {
                        if (code == MeasureCode.PK_IE)
                        {
                            document.GetSettings().GetPrimaryMeasData().GetMeasData().andi(true);
                        }

                        if (!this.TryParseX(value, document, ValueFormatter.ParseOptions.ERR_VALUE))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                        {
                            document.GetSettings().GetPrimaryMeasData().GetPoint().ansc(
                                (double)document.GetSettings().GetPrimaryMeasData().GetPoint().__n0cbc3ad129294b83d5807dd8() * scale);
                        }
                        else
                        {
                            document.GetSettings().GetPrimaryMeasData().GetPoint().ansc(
                                (double)document.GetSettings().GetPrimaryMeasData().GetPoint().__n0cbc3ad129294b83d5807dd8() * 0.001);
                        }

                        break;
                    }

                // The same pattern for the second coordinate, through TryParseY, ansd and its
                // paired getter.
                case MeasureCode.PK_II:
                case MeasureCode.PK_IP:
                    {
                        if (!this.TryParseY(value, document, ValueFormatter.ParseOptions.ERR_VALUE))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                        {
                            document.GetSettings().GetPrimaryMeasData().GetPoint().ansd(
                                (double)document.GetSettings().GetPrimaryMeasData().GetPoint().__naa98eaf197b768d72203b484() * scale);
                        }
                        else
                        {
                            document.GetSettings().GetPrimaryMeasData().GetPoint().ansd(
                                (double)document.GetSettings().GetPrimaryMeasData().GetPoint().__naa98eaf197b768d72203b484() * 0.001);
                        }

                        break;
                    }

                // The same pattern for the third coordinate, through TryParseZ, anse and its
                // paired getter.
                case MeasureCode.PK_IV:
                case MeasureCode.PK_IR:
                    {
                        if (!this.TryParseZ(value, document, ValueFormatter.ParseOptions.ERR_VALUE))
                        {
                            return MeasurementImporter2.ImportStatus.BACK;
                        }

                        if (!MathUtil.IsWithinTolerance(scale, 0.0, 1E-08))
                        {
                            document.GetSettings().GetPrimaryMeasData().GetPoint().anse(
                                (double)document.GetSettings().GetPrimaryMeasData().GetPoint().__n54389ac363eda879b4a8f3fb() * scale);
                        }
                        else
                        {
                            document.GetSettings().GetPrimaryMeasData().GetPoint().anse(
                                (double)document.GetSettings().GetPrimaryMeasData().GetPoint().__n54389ac363eda879b4a8f3fb() * 0.001);
                        }

                        break;
                    }

                // Point-code word. Zeros after the first character are skipped. PK_PE passes the
                // following test. The other two codes pass when their enum value is not above
                // PK_PE, or when __n6d5caeb51f05343790a2e22a() is false.
                case MeasureCode.PK_PE:
                case MeasureCode.PK_PP:
                case MeasureCode.PK_PS:
                    {
                        pos = 1;

                        while (
                            pos < value.Length &&
                            value[pos] == '0')
                        {
                            pos++;
                        }

                        if (code <= MeasureCode.PK_PE || !document.GetSettings().GetPrimaryMeasData().GetMeasData().__n6d5caeb51f05343790a2e22a())
                        {
                            // A leading '-' is passed as the code, and otherwise an empty code is
                            // passed. If characters remain after the zeros, they are passed next.
                            // "-000123" passes "-" and then "123", while "+000000" passes only an
                            // empty code. value[0] is read, so value is expected to be non-empty.
                            if (value[0] == '-')
                            {
                                ch = value[0];

                                document.GetSettings().GetPrimaryMeasData().GetMeasData().ancw(
                                    (GPntCode)ch.ToString());
                            }
                            else
                            {
                                document.GetSettings().GetPrimaryMeasData().GetMeasData().ancw(
                                    new GPntCode());
                            }

                            if (pos < value.Length)
                            {
                                document.GetSettings().GetPrimaryMeasData().GetMeasData().ancw(
                                    (GPntCode)value.Substring(pos));
                            }

                            // The point receives the code derived from the measurement data after
                            // the updates above.
                            document.GetSettings().GetPrimaryMeasData().GetPoint().ancw(
                                document.GetSettings().GetPrimaryMeasData().GetMeasData().__nf53df2d495a843c17fb291ab().__n3e57622bf8d4fc48f9a7833c());
                        }

                        break;
                    }
            }

            // failed is checked only after the switch, so the word that set it has already run.
            if (failed)
            {
                break;
            }

            // Counts up to wordLength characters, limited by rest, which gives min(wordLength,
            // rest.Length). If that covers all of rest, the line ends. Otherwise the next word
            // starts right after this data field: with width 10 and 25 characters left, rest drops
            // 10 and keeps 15.
            pos = 0;

            while (pos < wordLength && pos < rest.Length)
            {
                pos++;
            }

            if (pos >= rest.Length)
                break;

            rest = rest.Substring(pos);
        }

        // The end-of-line steps run only when no code or chainage value failed. Any BACK or error
        // return above skips them all.
        if (!failed)
        {
            // The target height is primaryHeight when __ndc645aa1aa78d9cd0c1598ea() holds, and
            // secondaryHeight otherwise. Nothing is written when skipHeight was set.
            if (!skipHeight)
            {
                if (document.GetSettings().GetPrimaryMeasData().GetMeasData().__ndc645aa1aa78d9cd0c1598ea())
                {
                    document.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(primaryHeight);
                }
                else
                {
                    document.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(secondaryHeight);
                }
            }

            // The andj(true) mark from separator code values 2, 4 or 10 is applied only when that
            // same flag does not hold.
            if (markSecondary && !document.GetSettings().GetPrimaryMeasData().GetMeasData().__ndc645aa1aa78d9cd0c1598ea())
            {
                document.GetSettings().GetPrimaryMeasData().GetMeasData().andj(true);
            }

            // Chainage lines combine the suffix's annj() part into both the measurement id and the
            // point id when anjh() holds.
            if (document.GetSelection().GetBinding() == ChainageCode && pointIdSuffix.annj().anjh())
            {
                document.GetSettings().GetPrimaryMeasData().GetMeasData().ancv(
                    new GPntId(document.GetSettings().GetPrimaryMeasData().GetMeasData().ancu(), pointIdSuffix.annj()));

                document.GetSettings().GetPrimaryMeasData().GetPoint().ancv(
                    new GPntId(document.GetSettings().GetPrimaryMeasData().GetPoint().ancu(), pointIdSuffix.annj()));
            }

            // With a previous record, the point-mode check on the extra data can reject the line.
            // The primary data then stays filled and is not reset, and hasPreviousRecord stays
            // true. Otherwise, anfr() of the previous record is handed to the current one through
            // anfs.
            if (this.hasPreviousRecord)
            {
                if (!document.GetSettings().GetPointMode().Invoke(document, document.GetSettings().GetExtraMeasData()))
                    return MeasurementImporter2.ImportStatus.RECORD_STATUS_NOT_ADD;

                document.GetSettings().GetPrimaryMeasData().GetMeasData().anfs(
                    document.GetSettings().GetExtraMeasData().GetMeasData().anfr());
            }

            // The finished record is cloned into the extra slot, where it becomes the previous
            // record for the next line. This must happen before the primary data is reset;
            // reversing the two steps would copy reset data.
            document.GetSettings().SetExtraMeasData(document.GetSettings().GetPrimaryMeasData().Clone());

            this.hasPreviousRecord = true;

            MeasurementImporter2.ResetMeasurement(document.GetSettings().GetPrimaryMeasData());

            // Station lines carry the point code of the record just stored into the fresh primary
            // data, so the next line starts with it.
            if (document.GetSelection().GetBinding() == StationCode)
            {
                document.GetSettings().GetPrimaryMeasData().GetMeasData().ancw(
                    document.GetSettings().GetExtraMeasData().GetMeasData().__nf53df2d495a843c17fb291ab().__n3e57622bf8d4fc48f9a7833c());
            }
        }

        // BACK is returned here only when failed was set by a code parse or a chainage value
        // parse.
        return failed ? MeasurementImporter2.ImportStatus.BACK : MeasurementImporter2.ImportStatus.SUCCESS;
    }
}
