/*
 * Base class for measurement-import line parsers. Each helper takes one text field, records it as
 * the state's previous line and usually its data type, and parses it through this parser's
 * ValueFormatter. On success, the value goes into an out argument, a given record or the
 * DocumentState's primary measurement record. On failure, most helpers mark the import result as
 * Failure through SetFailedState and return false, so the caller decides whether to go on. The
 * virtual ParseLine, FindItemByRef and CreateItem defaults only log the instance, so subclasses
 * override them. The Report helpers format messages with the current point count and write them to
 * the state's recorder as errors.
 */
using System;
using System.Globalization;
using Zalsatra.Core.BaseTypes;
using ParseOptions = ValueFormatter.ParseOptions;

public class FieldParserBase
{
    /// <summary>
    /// Stays null until GetDefaults first runs. Every parse helper reads it only through
    /// GetDefaults, never directly.
    /// </summary>
    private ValueFormatter formatter;
    public FieldParserBase()
    {
    }
    /// <summary>
    /// The default accepts any state by returning true; subclasses narrow it.
    /// </summary>
    public virtual bool Contains2(DocumentState state) { return true; }
    /// <summary>
    /// The default returns no anchor for any file.
    /// </summary>
    public virtual DataSourceContext CreateAnchor(FileHandle file) { return null; }
    /// <summary>
    /// The default ignores the line, logs this instance and returns TvCoord; FindItemByRef below
    /// behaves the same way.
    /// </summary>
    public virtual MeasurementImporter2.ImportStatus ParseLine(string line, DocumentState state)
    {
        Logger.LogObject(this);
        return MeasurementImporter2.ImportStatus.TvCoord;
    }
    public virtual MeasurementImporter2.ImportStatus FindItemByRef(DocumentState state)
    {
        Logger.LogObject(this);
        return MeasurementImporter2.ImportStatus.TvCoord;
    }
    /// <summary>
    /// The default logs this instance and returns null for any view.
    /// </summary>
    public virtual IFileLocator CreateItem(ViewBase3 view)
    {
        Logger.LogObject(this);
        return null;
    }
    /// <summary>
    /// On the first call the formatter comes from GeometryFactory.GetFormatter().Clone() and is
    /// then reused. After SetDefaults(null), the next call builds it again the same way.
    /// </summary>
    public ValueFormatter GetDefaults()
    {
        if (formatter == null) { formatter = GeometryFactory.GetFormatter().Clone(); }
        return formatter;
    }
    /// <summary>
    /// Replaces the formatter used by every parse helper from the next call on.
    /// </summary>
    public void SetDefaults(ValueFormatter value) { formatter = value; }
    /// <summary>
    /// The format receives the point count as argument 0 and the current line as argument 1, so its
    /// placeholders must follow that order.
    /// </summary>
    protected static void ReportFormatError(DocumentState state, string format)
    {
        var message = string.Format(format,
            state.GetSettings().GetPointCount(),
            state.GetSettings().GetCurrentLine());
        state.GetRecorder().WriteRaw(message, ActionMode.Error);
    }
    /// <summary>
    /// The resource format receives three arguments: point count, the recorder's description of the
    /// data type, and the offending text.
    /// </summary>
    public static void ReportDataTypeError(DocumentState state, DataType dataType, string text)
    {
        string message = string.Format(ResourceStrings8.abai(),
            state.GetSettings().GetPointCount(),
            PointRecorder.GetDescription(dataType),
            text);
        state.GetRecorder().WriteRaw(message, ActionMode.Error);
    }
    /// <summary>
    /// Maps the coordinate type to its DataType before describing it, so the message matches what
    /// ReportDataTypeError would write for that data type.
    /// </summary>
    public static void ReportCoordinateTypeError(DocumentState state, GCoordinate.CoordinateType coordinateType, string text)
    {
        string message = string.Format(ResourceStrings8.abai(),
            state.GetSettings().GetPointCount(),
            PointRecorder.GetDescription(GCoordinate.ToDataType(coordinateType)),
            text);
        state.GetRecorder().WriteRaw(message, ActionMode.Error);
    }
    /// <summary>
    /// Only the import result changes. The text and options arguments are unused, and nothing is
    /// written to the recorder here.
    /// </summary>
    protected static void SetFailedState(string text, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetImportResult(MeasurementImporter2.ImportStatus.Failure);
    }
    /// <summary>
    /// The text is recorded untrimmed as the previous line, but the trimmed text is parsed; value
    /// is 0 whenever false is returned.
    /// </summary>
    protected bool TryParseInteger(string text, out int value, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.Integer);
        long parsed;
        // The formatter parses into a long, with 0x30 and FlagJustReturn added to whatever bits
        // the caller passed.
        if (!GetDefaults().TryParseInt(text.Trim(), out parsed, options | (ParseOptions)0x30 | ParseOptions.FlagJustReturn))
        {
            SetFailedState(text, state, options);
            value = 0;
            return false;
        }
        value = (int)parsed;
        return true;
    }
    protected bool TryParseDouble(string text, out double value, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        // Unlike TryParseInteger, no data type is set here, so the state keeps the type left by
        // the previous helper.
        if (!GetDefaults().TryParseDouble(text.Trim(), out value, options | (ParseOptions)0x30 | ParseOptions.FlagJustReturn))
        {
            SetFailedState(text, state, options);
            return false;
        }
        return true;
    }
    protected bool TryParseNumPrefix(string text, out GNumPrefix prefix, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.NumPrefix);
        // Unlike the numeric helpers, the text is passed untrimmed and no option bits are added to
        // the caller's options.
        if (!GetDefaults().TryParsePrefix(text, out prefix, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        return true;
    }
    protected bool TryParsePointId(string text, out GPntId pointId, DocumentState state, ParseOptions options)
    {
        // Options 0xf000 passed alone are swapped for 0x18 before parsing; any other combination,
        // including one that contains 0xf000 with other bits, passes through unchanged.
        if (options == (ParseOptions)0xf000)
        {
            options = (ParseOptions)0x18;
        }
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.CompleteNum);
        // The prefix is read before parsing, so it is fetched even when the parse then fails.
        var prefix = AppHost.GetUserSettings().GetReductionSettings().GetNumberPrefix();
        // The raw, untrimmed text is handed to the formatter with the possibly swapped options.
        if (!GetDefaults().TryParsePointId(text, out pointId, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        // A parsed id that is not ready gets the user's default prefix, but only when that prefix
        // is assigned; an id that already has one is kept as is.
        if (prefix.IsAssigned() && !pointId.IsReady()) { pointId = new GPntId(prefix, pointId.GetNumber()); }
        return true;
    }
    protected bool ReadPointId(string text, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        // 0x30 is added on top of the caller's options. The two sets below run even when
        // parsing failed, so a bad id still overwrites both records with whatever the parser left
        // in pointId.
        bool result = TryParsePointId(text, out GPntId pointId, state, options | (ParseOptions)0x30);
        state.GetSettings().GetPrimaryMeasData().GetMeasData().SetPntId(pointId);
        // The point takes its id from the measurement record just written, so both records end up
        // holding the same id.
        state.GetSettings().GetPrimaryMeasData().GetPoint().SetPntId(state.GetSettings().GetPrimaryMeasData().GetMeasData().PntId());
        return result;
    }
    protected bool TryParseCoordinate(GCoordinate.CoordinateType coordinateType, string text, GPoint point, DocumentState state, ParseOptions options)
    {
        // Null, empty or whitespace-only text counts as success and leaves the point untouched,
        // which lets optional coordinate columns stay blank without failing the import.
        if (string.IsNullOrWhiteSpace(text)) { return true; }

        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(GCoordinate.ToDataType(coordinateType));
        // The parsed coordinate is cast to double before it is stored on the matching axis of the
        // point.
        if (!GetDefaults().TryParseCoordinate(coordinateType, text.Trim(), out var coordinate, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        if (coordinateType == GCoordinate.CoordinateType.TypeX) { point.SetXValue((double)coordinate); }
        else if (coordinateType == GCoordinate.CoordinateType.TypeY) { point.SetYValue((double)coordinate); }
        else if (coordinateType == GCoordinate.CoordinateType.TypeZ) { point.SetZValue((double)coordinate); }
        else
        {
            // A coordinate type other than X, Y or Z is logged and rejected without
            // SetFailedState, so the import result is not set to Failure in this case.
            Logger.Log(CacheDecoder.LookupString(1405647123), coordinateType, null, Logger.LogOptions.None);
            return false;
        }
        return true;
    }

    /// <summary>
    /// These three write into the primary record's point; the ToPoint variants below take the
    /// target point from the caller.
    /// </summary>
    protected bool TryParseX(string text, DocumentState state, ParseOptions options) { return TryParseCoordinate(GCoordinate.CoordinateType.TypeX, text, state.GetSettings().GetPrimaryMeasData().GetPoint(), state, options); }
    protected bool TryParseY(string text, DocumentState state, ParseOptions options) { return TryParseCoordinate(GCoordinate.CoordinateType.TypeY, text, state.GetSettings().GetPrimaryMeasData().GetPoint(), state, options); }
    protected bool TryParseZ(string text, DocumentState state, ParseOptions options) { return TryParseCoordinate(GCoordinate.CoordinateType.TypeZ, text, state.GetSettings().GetPrimaryMeasData().GetPoint(), state, options); }
    protected bool TryParseXToPoint(string text, GPoint point, DocumentState state, ParseOptions options) { return TryParseCoordinate(GCoordinate.CoordinateType.TypeX, text, point, state, options); }
    protected bool TryParseYToPoint(string text, GPoint point, DocumentState state, ParseOptions options) { return TryParseCoordinate(GCoordinate.CoordinateType.TypeY, text, point, state, options); }
    protected bool TryParseZToPoint(string text, GPoint point, DocumentState state, ParseOptions options) { return TryParseCoordinate(GCoordinate.CoordinateType.TypeZ, text, point, state, options); }

    /// <summary>
    /// Horizontal and zenith angles share the formatter's TryParseAngle; only the recorded data
    /// type and the setter differ.
    /// </summary>
    protected bool TryParseHzAngle(string text, GMeasData measData, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.HzAngle);
        if (!GetDefaults().TryParseAngle(text.Trim(), out var angle, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        // Helpers with a GMeasData argument write into the given record; the ToJob versions write
        // into the primary record's GetMeasData().
        measData.SetHzAngle(angle);
        return true;
    }
    protected bool TryParseHzAngleToJob(string text, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.HzAngle);
        if (!GetDefaults().TryParseAngle(text.Trim(), out var angle, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        state.GetSettings().GetPrimaryMeasData().GetMeasData().SetHzAngle(angle);
        return true;
    }
    protected bool TryParseZAngle(string text, GMeasData measData, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.ZAngle);
        if (!GetDefaults().TryParseAngle(text.Trim(), out var angle, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        measData.SetZAngle(angle);
        return true;
    }
    protected bool TryParseZAngleToJob(string text, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.ZAngle);
        if (!GetDefaults().TryParseAngle(text.Trim(), out var angle, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        state.GetSettings().GetPrimaryMeasData().GetMeasData().SetZAngle(angle);
        return true;
    }
    /// <summary>
    /// Distances go through TryParseScaledDistance, the same call used by the Out and ToJob
    /// variants.
    /// </summary>
    protected bool TryParseDistance(string text, GMeasData measData, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.Distance);
        if (!GetDefaults().TryParseScaledDistance(text.Trim(), out var distance, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        measData.SetDistance(distance);
        return true;
    }
    /// <summary>
    /// On failure the out distance holds whatever the formatter left in it, and no record is
    /// changed.
    /// </summary>
    protected bool TryParseDistanceOut(string text, out GDistance distance, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.Distance);
        if (!GetDefaults().TryParseScaledDistance(text.Trim(), out distance, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        return true;
    }
    protected bool TryParseDistanceToJob(string text, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.Distance);
        if (!GetDefaults().TryParseScaledDistance(text.Trim(), out var distance, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        state.GetSettings().GetPrimaryMeasData().GetMeasData().SetDistance(distance);
        return true;
    }
    protected bool TryParseHeightDifferenceOut(string text, out GHeight height, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.HeightDifference);
        if (!GetDefaults().TryParseHeight(text.Trim(), out height, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        return true;
    }
    protected bool TryParseHeightDifference(string text, GMeasData measData, DocumentState state, ParseOptions options)
    {
        // SetHeightDifference runs whatever the result, so on failure the record receives the
        // value the parser left in height.
        bool result = TryParseHeightDifferenceOut(text, out GHeight height, state, options);
        measData.SetHeightDifference(height);
        return result;
    }
    protected bool TryParseHeightDifferenceToJob(string text, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.HeightDifference);
        if (!GetDefaults().TryParseHeight(text.Trim(), out var height, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        state.GetSettings().GetPrimaryMeasData().GetMeasData().SetHeightDifference(height);
        return true;
    }
    /// <summary>
    /// The signal height is stored on the settings object itself through SetHeight, not on a
    /// measurement record. The ToJob variant stores it as the target height of the primary record.
    /// </summary>
    protected bool TryParseSignalHeight(string text, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.SignalHeight);
        if (!GetDefaults().TryParseHeight(text.Trim(), out var height, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        state.GetSettings().SetHeight(height);
        return true;
    }
    protected bool TryParseSignalHeightToJob(string text, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.SignalHeight);
        if (!GetDefaults().TryParseHeight(text.Trim(), out var height, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        state.GetSettings().GetPrimaryMeasData().GetMeasData().SetTargetHeight(height);
        return true;
    }
    protected bool TryParseSignalHeightOut(string text, out GHeight height, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        state.GetSettings().SetDataType(DataType.SignalHeight);
        height = default;
        if (!GetDefaults().TryParseHeight(text.Trim(), out height, options))
        {
            SetFailedState(text, state, options);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Blank text returns true with date set to default(DateTime), so callers cannot tell a missing
    /// date from a parsed one by the return value.
    /// </summary>
    protected static bool TryParseDate(string text, out DateTime date, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        date = default;
        if (string.IsNullOrWhiteSpace(text)) { return true; }

        string format = CacheDecoder.LookupString(1405647183);
        // The trimmed text must match the looked-up format exactly, read with the selection's
        // culture and DateTimeStyles.None; a mismatch marks the import as failed.
        if (!System.DateTime.TryParseExact(text.Trim(), format,
            state.GetSelection().GetCulture(), System.Globalization.DateTimeStyles.None, out date))
        {
            SetFailedState(text, state, options);
            return false;
        }
        return true;
    }

    protected static bool TryParseTime(string text, out DateTime time, DocumentState state, ParseOptions options)
    {
        state.GetSettings().SetPreviousLine(text);
        time = default;
        if (string.IsNullOrWhiteSpace(text)) { return true; }

        // The time format comes from its own lookup entry, but the rest of the steps mirror
        // TryParseDate.
        string format = CacheDecoder.LookupString(1405647198);
        if (!System.DateTime.TryParseExact(text.Trim(), format,
            state.GetSelection().GetCulture(), System.Globalization.DateTimeStyles.None, out time))
        {
            SetFailedState(text, state, options);
            return false;
        }
        return true;
    }

    /// <summary>
    /// A blank date returns true with a default timestamp even when timeText is filled; the time
    /// alone is never parsed.
    /// </summary>
    protected static bool TryParseTimestamp(string dateText, string timeText, ValueFormatter.DateTimeOptions dateTimeOptions, out DateTime timestamp, DocumentState state, ParseOptions options)
    {
        timestamp = default;
        if (string.IsNullOrWhiteSpace(dateText)) { return true; }

        state.GetSettings().SetPreviousLine(dateText);
        if (!string.IsNullOrWhiteSpace(timeText))
        {
            var importState = state.GetSettings();
            // With a time present, the previous line becomes the date text, then a looked-up
            // separator, then the time text, so error reports show both fields.
            importState.SetPreviousLine(importState.GetPreviousLine() + CacheDecoder.LookupString(1405707037) + timeText);
        }
        // The formatter's result is taken as is; this path never calls SetFailedState, and it
        // returns true once a date is present.
        timestamp = ValueFormatter.ParseDateTimeText(dateText, timeText, dateTimeOptions, options);
        return true;
    }
    /// <summary>
    /// Returns true for any text; the trimmed code is recorded as the previous line and written to
    /// both the measurement record and the point of the primary record, and no data type is set.
    /// </summary>
    protected static bool SetPointCode(string text, DocumentState state)
    {
        string code = text.Trim();
        state.GetSettings().SetPreviousLine(code);
        state.GetSettings().GetPrimaryMeasData().GetMeasData().SetPntCode((GPntCode)code);
        state.GetSettings().GetPrimaryMeasData().GetPoint().SetPntCode((GPntCode)code);
        return true;
    }
}
