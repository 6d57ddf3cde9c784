/*
 * Converts survey values (point identifiers, coordinates, bearings, angles, distances, heights,
 * chainages, areas, codes and dates) to display text and parses user text back into those value
 * types. Each static Format overload takes an explicit MeasurementSettings, and the matching
 * instance overload passes the settings object this formatter owns. The TryParse methods share one
 * empty-input rule driven by ParseOptions, a character scan in IsValidNumber and the
 * culture-independent number read in TryParseDouble, and they report problems through
 * showException to the logger. The settings provider, rounding converter, filter factory, prefix
 * provider and code tables are static, so they are shared by every instance and must be set before
 * the methods that use them run. Most numeric formatting rounds through RoundValue, which needs
 * GetCatalog to resolve a converter.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

/// <summary>
/// Formatter and parser of numeric values (point numbers, coordinates, angles, distances and others).
/// </summary>
public sealed partial class ValueFormatter : IDisposable
{
    /// <summary>
    /// Logger used when no own logger is set.
    /// </summary>
    public static IResolverFactory DefaultLogger;

    /// <summary>
    /// Own logger of this formatter.
    /// If it is set to NULL the DefaultLogger is used.
    /// </summary>
    private IResolverFactory logger;

    /// <summary>
    /// Global settings provider.
    /// </summary>
    private static ISettingsProvider service_host;

    /// <summary>
    /// Converter used for rounding.
    /// </summary>
    private static IScaleConverter catalog;

    /// <summary>
    /// Factory of the expression filter.
    /// </summary>
    private static IFilterProvider parser_factory;

    /// <summary>
    /// Expression filter used when parsing numbers.
    /// </summary>
    private IFilterable number_parser;

    /// <summary>
    /// Provider of the numeric prefixes.
    /// </summary>
    private static INumPrefixProvider prefix_provider;

    /// <summary>
    /// Code tables resolver.
    /// </summary>
    private static ICodeResolver code_tables;

    /// <summary>
    /// Display format.
    /// </summary>
    private string display_format;

    /// <summary>
    /// Compact output mode.
    /// </summary>
    private bool compact_output;

    /// <summary>
    /// Display settings used for formatting numbers and stuff like that.
    /// </summary>
    private MeasurementSettings formatter;

    /// <summary>
    /// Text parser used for metadata substitutions.
    /// </summary>
    private TextParser text_parser;

    /// <summary>
    /// Default constructor.
    /// </summary>
    /// <param name="table">Data type table.</param>
    public ValueFormatter(DataTypeTable table)
    {
        // Each formatter owns its own MeasurementSettings built from the table; Dispose releases
        // it, and Clone swaps in a copy so a clone and its source do not share this object.
        this.formatter = new MeasurementSettings(table);
    }

    /// <summary>
    /// Returns the logger.
    /// </summary>
    /// <returns>logger</returns>
    public IResolverFactory GetLogger()
    {
        // An instance logger set through SetLogger wins over the shared DefaultLogger. Both may be
        // unset, so the result can be null; showException and CheckRange check for null before
        // reporting.
        if (this.logger != null)
        {
            return this.logger;
        }

        return DefaultLogger;
    }

    /// <summary>
    /// Sets the logger.
    /// </summary>
    /// <param name="new_logger">New logger.</param>
    public void SetLogger(IResolverFactory new_logger)
    {
        // Passing null makes GetLogger fall back to the static DefaultLogger again.
        this.logger = new_logger;
    }

    /// <summary>
    /// Returns global settings provider.
    /// </summary>
    /// <returns>Settings provider.</returns>
    public static ISettingsProvider GetServiceHost()
    {
        // The provider is static, so it is shared by every ValueFormatter in the process.
        return service_host;
    }

    /// <summary>
    /// Sets global settings provider.
    /// </summary>
    /// <param name="new_service_host">New settings provider.</param>
    public static void SetServiceHost(ISettingsProvider new_service_host)
    {
        // Must be called before the first GetCatalog call unless SetCatalog supplied a converter,
        // because GetCatalog asks this provider for one when none is cached.
        service_host = new_service_host;
    }

    /// <summary>
    /// Returns the rounding converter.
    /// </summary>
    /// <returns>Rounding converter.</returns>
    public static IScaleConverter GetCatalog()
    {
        // The converter is fetched once and cached in a static field, so every instance rounds
        // with the same object. The first call dereferences GetServiceHost(), so a provider or a
        // converter set through SetCatalog must already be in place.
        if (catalog == null)
        {
            catalog = GetServiceHost().GetScaleConverter();
        }

        return catalog;
    }

    /// <summary>
    /// Replaces the shared rounding converter for all instances; setting null makes the next
    /// GetCatalog call fetch one from the settings provider again.
    /// </summary>
    public static void SetCatalog(IScaleConverter new_catalog)
    {
        catalog = new_catalog;
    }

    /// <summary>
    /// The factory is read by GetNumberParser, which caches one filter per instance, and by
    /// evaluateExpression, which asks the factory for a filter on each call.
    /// </summary>
    public static IFilterProvider GetParserFactory()
    {
        return parser_factory;
    }

    /// <summary>
    /// Shared by every instance; set it before TryParseDouble is called with
    /// ParseOptions.NoValidation, the only path that reaches the filter.
    /// </summary>
    public static void SetParserFactory(IFilterProvider new_parser_factory)
    {
        parser_factory = new_parser_factory;
    }

    /// <summary>
    /// Returns the expression filter used when parsing numbers.
    /// </summary>
    /// <returns>Expression filter.</returns>
    public IFilterable GetNumberParser()
    {
        // The filter is created on first use and then kept for this instance. MemberwiseClone
        // copies the reference, so a clone made after this call shares the same filter object.
        if (this.number_parser == null)
        {
            this.number_parser = GetParserFactory().GetFilter();
        }

        return this.number_parser;
    }

    /// <summary>
    /// The prefix provider feeds Format(GNumPrefix), the default result of TryParsePrefix and the
    /// offset check in applyNumPrefOffset.
    /// </summary>
    public static INumPrefixProvider GetPrefixProvider()
    {
        return prefix_provider;
    }

    /// <summary>
    /// Static: a new provider affects the prefix formatting and parsing of every instance.
    /// </summary>
    public static void SetPrefixProvider(INumPrefixProvider new_prefix_provider)
    {
        prefix_provider = new_prefix_provider;
    }

    /// <summary>
    /// Code tables are used only when settings ask for codes or types to be resolved (IsStrict for
    /// point codes, IsMetric for point types).
    /// </summary>
    public static ICodeResolver GetCodeTables()
    {
        return code_tables;
    }

    /// <summary>
    /// Shared by every instance; must be set before formatting codes or types with those settings
    /// switched on.
    /// </summary>
    public static void SetCodeTables(ICodeResolver new_code_tables)
    {
        code_tables = new_code_tables;
    }

    public string GetDisplayFormat()
    {
        return this.display_format;
    }

    public void SetDisplayFormat(string new_display_format)
    {
        this.display_format = new_display_format;
    }

    public bool GetCompactOutput()
    {
        return this.compact_output;
    }

    public void SetCompactOutput(bool new_compact_output)
    {
        this.compact_output = new_compact_output;
    }

    /// <summary>
    /// Returns display settings.
    /// </summary>
    /// <returns>Display settings.</returns>
    public MeasurementSettings GetDisplaySettings()
    {
        // Returns the owned settings object itself, not a copy, so changes made through it alter
        // every later Format and Parse call on this formatter.
        return this.formatter;
    }

    /// <summary>
    /// Returns the text parser, creates it when needed.
    /// </summary>
    private TextParser GetTextParser()
    {
        // The parser is created lazily; InitializeTextParser has to run after the assignment
        // because it does nothing while text_parser is null. The substitutions are taken from the
        // unit settings at creation time, so later unit changes do not reach an existing parser.
        if (this.text_parser == null)
        {
            this.text_parser = new TextParser();
            this.InitializeTextParser();
        }

        return this.text_parser;
    }

    /// <summary>
    /// Dispose method
    /// </summary>
    public void Dispose()
    {
        // Only the owned settings are released; loggers, filters and the static collaborators are
        // not touched.
        if (this.formatter != null)
        {
            this.formatter.Dispose();
        }
    }

    /// <summary>
    /// Clones 'this'
    /// </summary>
    /// <returns>clone of 'this'</returns>
    public ValueFormatter Clone()
    {
        // MemberwiseClone copies fields shallowly, so the clone shares the logger, the cached
        // number filter and the text parser with the source. Only the settings are replaced by the
        // object formatter.Clone() returns, so that Dispose on one of them does not dispose the
        // settings the other holds.
        ValueFormatter ret = this.MemberwiseClone() as ValueFormatter;
        ret.formatter = formatter.Clone();

        return ret;
    }

    /// <summary>
    /// Fills the substitutions of the text parser
    /// </summary>
    private void InitializeTextParser()
    {
        if (this.text_parser != null)
        {
            // Registers three key/value pairs for SubstituteChars: the current angle unit suffix,
            // the length unit suffix with power 1 and, below, the directory that holds the
            // executing assembly.
            this.text_parser.SetPair(CacheDecoder.LookupString(1405686092), GetAngleUnitSuffix(this.formatter.AngleFormat));
            this.text_parser.SetPair(CacheDecoder.LookupString(1405686085), GetLengthUnitSuffix(this.formatter.LengthUnit, 1));
            if (Assembly.GetExecutingAssembly() != null)
            {
                // The directory comes from the executing assembly's Location, so the substituted
                // path follows where the program's binaries are loaded from, not the current
                // working directory.
                PathName path = new PathName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                if (path != null)
                {
                    this.text_parser.SetPair(CacheDecoder.LookupString(1405686110), path.GetFullPath());
                }
            }
        }
    }

    /// <summary>
    /// Applies precision information to the display settings
    /// </summary>
    /// <param name="info">precision information</param>
    public void ApplyPrecision(PrecisionInfo info)
    {
        // Primary digits drive the planar values and secondary digits the vertical ones; both go
        // into the owned settings and so affect later formatting on this formatter.
        GetDisplaySettings().SetPlanarValues(info.GetPrimaryDigits());
        GetDisplaySettings().SetVerticalValues(info.GetSecondaryDigits());
    }

    /// <summary>
    /// Reports an invalid or empty input
    /// </summary>
    private DialogResult showException(ReportKind kind, string value, int position, ParseOptions flags)
    {
        // The checks run in this order: ParseOptions.DoNotWarn suppresses all output, then a
        // missing logger does too, and both return Cancel without touching the logger.
        if ((flags & ParseOptions.DoNotWarn) != 0)
        {
            return DialogResult.Cancel;
        }

        if (GetLogger() == null)
        {
            return DialogResult.Cancel;
        }

        // An empty input shows a fixed message. Any other kind is wrapped with the offending text
        // and its position into a LabeledValue and handed to the logger's CreateResolver. Every
        // call in this class passes -1 as the position.
        if (kind == ReportKind.Empty)
        {
            return GetLogger().ShowMessage(LogLevel3.Error, Messages3.GetMessage01(), null, null, MessageOptions.None);
        }

        LabeledValue item = new LabeledValue(value, position);
        return GetLogger().CreateResolver(LogLevel3.Error, string.Empty, item);
    }

    /// <summary>
    /// Returns total width of the given data type
    /// </summary>
    public int GetWidth(DataType t)
    {
        // The total width is the column width used by the IsHidden padding in the Format methods,
        // so text padded for type t has at least this length.
        return this.formatter.GetTotalDigits(t);
    }

    #region Public string converter methods

    /// <summary>
    /// Public string converter
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <returns>string representation of the value</returns>
    public string Format(GPathName value)
    {
        // Invalid paths give an empty string. Otherwise PointKind picks between the name path, the
        // short path and the full text of the value.
        if (GPathCommonBase.IsValid(value) == false)
        {
            return string.Empty;
        }

        MeasurementSettings.PathMode mode = this.formatter.PointKind;
        if (mode == MeasurementSettings.PathMode.UsePartialPath)
        {
            return value.GetNamePath().GetText();
        }
        else if (mode == MeasurementSettings.PathMode.UseShortPath)
        {
            return value.GetShortPath().GetText();
        }

        return value.GetText();
    }

    /// <summary>
    /// Formats the handle through its path name, so it follows the same PointKind rules.
    /// </summary>
    public string Format(FileHandle value) { return this.Format(value.GetPathName()); }

    public string Format(IFileLocator value)
    {
        // An unnamed locator prints its name. Otherwise the path is formatted instead.
        if (value.IsUnnamed())
        {
            return value.GetName();
        }

        return this.Format(value.GetPath());
    }

    /// <summary>
    /// Builds point identifier text from an item in three ways: a suffixed item prints its integral
    /// short text, an item with an assigned number prints the numeral with an optional prefix, and
    /// anything else prints nothing. The closing IsHidden padding and IsReadOnly wrapping apply in
    /// every branch, so even a null item can come back padded or wrapped.
    /// </summary>
    public static string Format(IKeyedItem item, MeasurementSettings settings, FormatOptions options)
    {
        string ret = string.Empty;
        if (item == null)
        {
            // A null item is only logged; ret stays empty and still goes through the padding and
            // wrapping below.
            Logger.Log(CacheDecoder.LookupString(1405685933));
        }
        else if (item.HasSuffix())
        {
            // For suffixed items the extended integral is marked with a looked-up prefix string
            // when the settings make it visible, and the text is padded to the CompleteNum width
            // when IsHidden is set.
            ret = item.GetNumber().GetIntegral().ToShortText();
            if (settings.IsVisible && item.GetNumber().GetIntegral().IsExtended())
            {
                ret = CacheDecoder.LookupString(1405706470) + ret;
            }

            if (settings.IsHidden && ret.Length < settings.GetTotalDigits(DataType.CompleteNum))
            {
                ret = ret.PadLeft(settings.GetTotalDigits(DataType.CompleteNum));
            }
        }
        else if (item.IsNumberAssigned())
        {
            string number = item.GetNumber().GetNumeral().ToString();
            // IsLinked gives the default for hiding the prefix; HidePrefix in options overrides
            // it, and ShowPrefix is only consulted when HidePrefix is absent, so HidePrefix wins
            // if both flags are passed.
            bool hidePrefix = settings.IsLinked;
            if ((options & FormatOptions.HidePrefix) != 0)
            {
                hidePrefix = true;
            }
            else if ((options & FormatOptions.ShowPrefix) != 0)
            {
                hidePrefix = false;
            }

            // The prefix path runs when auto-rounding is on, even if the item has no prefix value,
            // or when a prefix value exists and is not hidden.
            if (settings.IsAutoRounded || (item.GetNumPrefix().HasValue() && hidePrefix == false))
            {
                StringBuilder prefix = new StringBuilder(Format(item.GetNumPrefix(), settings));
                // A prefix counts as present only when it is non-empty and not made up solely of
                // characters from the looked-up set, so a prefix consisting only of those
                // characters is treated as absent.
                bool prefixPresent = prefix.Length > 0 && !prefix.ToString().All(c => CacheDecoder.LookupString(1405707080).Contains(c));

                // Under IsHidden the prefix is left-padded with spaces to the NumPrefix width so
                // prefixes line up in columns; prefixPresent was fixed before this padding, so the
                // spaces never change it.
                if (settings.IsHidden && prefix.Length < settings.GetTotalDigits(DataType.NumPrefix))
                {
                    prefix.Insert(0, new string(' ', settings.GetTotalDigits(DataType.NumPrefix) - prefix.Length));
                }

                // The numeral is zero-padded to the Num width whenever a prefix is shown or
                // auto-rounding is on; with a width of 5 the numeral 42 becomes 00042.
                if (prefixPresent || settings.IsAutoRounded)
                {
                    number = number.PadLeft(settings.GetTotalDigits(DataType.Num), '0');
                }

                // With IsSigned the prefix and numeral are joined by one of two looked-up
                // separators, chosen by whether a real prefix was found.
                if (settings.IsSigned)
                {
                    if (prefixPresent)
                    {
                        ret = prefix.ToString() + CacheDecoder.LookupString(1405707029) + number;
                    }
                    else
                    {
                        ret = prefix.ToString() + CacheDecoder.LookupString(1405707080) + number;
                    }
                }
                else
                {
                    ret = prefix.ToString() + number;
                }
            }
            else
            {
                ret = number;
            }
        }

        // The whole result, whichever branch built it, is padded to the CompleteNum width under
        // IsHidden; already padded text longer than the width is left as it is.
        if (settings.IsHidden)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(DataType.CompleteNum));
        }

        // Read-only items get the same looked-up string on both sides, after the padding.
        if (settings.IsReadOnly)
        {
            return CacheDecoder.LookupString(1405703542) + ret + CacheDecoder.LookupString(1405703542);
        }

        return ret;
    }

    public string Format(IKeyedItem item, FormatOptions options) { return Format(item, this.formatter, options); }

    /// <summary>
    /// NextNumPrefix returns the prefix to print and, through initial_format, the width used for
    /// zero-padding under auto-rounding. The padding width starts at the prefix text limit and
    /// loses the postfix characters when the extended form is used.
    /// </summary>
    public static string Format(GNumPrefix value, MeasurementSettings settings)
    {
        int initial_format;
        GNumPrefix temp = GetPrefixProvider().NextNumPrefix(value, settings.DisplayMode, out initial_format);

        int padding = GNumPrefix.GetNumeralTextLimit();
        if (settings.UsesExtendedPrefix == true)
        {
            padding -= GNumPrefix.GetPostfixCharsCount();
        }

        string valueStr;
        // A zero integral part prints as an empty string; only auto-rounding turns it into a run
        // of initial_format zeros.
        if (temp.GetIntegralPart() == 0)
        {
            valueStr = string.Empty;
        }
        else
        {
            valueStr = string.Format("{0}", temp.GetIntegralPart());
        }

        if (settings.IsAutoRounded == true)
        {
            valueStr = valueStr.PadLeft(initial_format, '0');
        }

        // Sorted output of the non-extended form inserts one looked-up separator, so the padding
        // width grows by one. Counting from the end, the separator is placed so that
        // GetPostfixCharsCount() - 1 characters follow it; a text longer than limit minus postfix
        // count gets one separator string, a text of exactly that length gets the other, and a
        // shorter text gets none.
        if (settings.IsSorted == true &&
            settings.UsesExtendedPrefix == false)
        {
            padding++;
            if (valueStr.Length > GNumPrefix.GetNumeralTextLimit() - GNumPrefix.GetPostfixCharsCount())
            {
                valueStr = valueStr.Insert(valueStr.Length - GNumPrefix.GetPostfixCharsCount() + 1, CacheDecoder.LookupString(1405707029));
            }
            else if (valueStr.Length == GNumPrefix.GetNumeralTextLimit() - GNumPrefix.GetPostfixCharsCount())
            {
                valueStr = valueStr.Insert(valueStr.Length - GNumPrefix.GetPostfixCharsCount() + 1, CacheDecoder.LookupString(1405707080));
            }
        }

        // Padding with spaces happens last so that the inserted separator is counted in the width.
        if (settings.IsHidden == true)
        {
            valueStr = valueStr.PadLeft(padding, ' ');
        }

        return valueStr;
    }

    public string Format(GNumPrefix value) { return Format(value, this.formatter); }

    /// <summary>
    /// Letter-type numerals print their integral text, marked when extended and visible; plain
    /// numeric values print their numeral. A value that is neither gives an empty string, and
    /// padding is applied only when isNum() is true.
    /// </summary>
    public static string Format(GNum value, MeasurementSettings settings)
    {
        string numeral;

        if (value.isLetter() == true)
        {
            numeral = value.GetIntegral().ToText();
            if (settings.IsVisible && value.GetIntegral().IsExtended())
            {
                numeral = CacheDecoder.LookupString(1405706470) + numeral;
            }
        }
        else if (value.isNum() == true)
        {
            numeral = string.Format("{0}", value.GetNumeral());
        }
        else
        {
            numeral = string.Empty;
        }

        if (value.isNum() == true)
        {
            // Padding needs IsHidden or auto-rounding. Zeros are used only for a non-letter
            // numeral with auto-rounding on; otherwise spaces. With a width of 4, numeral 7
            // becomes 0007 under auto-rounding and three spaces followed by 7 when only IsHidden
            // is set.
            if (settings.IsHidden || settings.IsAutoRounded)
            {
                if (value.isLetter() == true || settings.IsAutoRounded == false)
                {
                    numeral = numeral.PadLeft(settings.GetTotalDigits(DataType.Num));
                }
                else
                {
                    numeral = numeral.PadLeft(settings.GetTotalDigits(DataType.Num), '0');
                }
            }
        }

        return numeral;
    }

    public string Format(GNum value) { return Format(value, this.formatter); }

    public static string Format(GCoordinate value, MeasurementSettings settings)
    {
        DataType type = DataType.Neutral;
        int format;
        int minimum;
        string frmt;
        string return_value;

        // The coordinate kind selects the rounding precision, column width and format text. Z and
        // H share the Z settings, B and L are handed to FormatBearing, and any other kind is
        // logged and gives an empty string.
        switch (value.CoordinateKind())
        {
            case GCoordinate.CoordinateType.TypeX:
                type = DataType.X;
                format = settings.GetDisplayPrecision(DataType.X);
                minimum = settings.GetTotalDigits(DataType.X);
                frmt = settings.XText;
                break;
            case GCoordinate.CoordinateType.TypeY:
                type = DataType.Y;
                format = settings.GetDisplayPrecision(DataType.Y);
                minimum = settings.GetTotalDigits(DataType.Y);
                frmt = settings.YText;
                break;
            case GCoordinate.CoordinateType.TypeZ:
            case GCoordinate.CoordinateType.TypeH:
                type = DataType.Z;
                format = settings.GetDisplayPrecision(DataType.Z);
                minimum = settings.GetTotalDigits(DataType.Z);
                frmt = settings.ZText;
                break;
            case GCoordinate.CoordinateType.TypeB:
            case GCoordinate.CoordinateType.TypeL:
                return FormatBearing(value, settings);
            default:
                Logger.Log(CacheDecoder.LookupString(1405685940), type, null, Logger.LogOptions.None);
                return string.Empty;
        }

        // An unset coordinate prints as empty but is still padded below when IsHidden is set, so
        // columns stay aligned.
        if (value.HasValue() == false)
        {
            return_value = string.Empty;
        }
        else
        {
            // Rounding happens before string.Format, so the format text only lays out an already
            // rounded number.
            double number = RoundValue(value.RequireValue(), format, type);
            return_value = string.Format(frmt, number);
        }

        // Thousand grouping runs after formatting and before padding, so the width check sees the
        // grouped text.
        if (settings.IsCompact == true)
        {
            return_value = GroupThousands(return_value);
        }

        if (settings.IsHidden == true)
        {
            return_value = return_value.PadLeft(minimum);
        }

        return return_value;
    }

    public string Format(GCoordinate value) { return Format(value, this.formatter); }

    /// <summary>
    /// Bearings are stored as doubles and read through GAngle in the DistanceFormat unit, not
    /// AngleFormat, so bearings and ordinary angles can use different units; TryParseBearing and
    /// TryParseCoordinate read bearings with the same DistanceFormat.
    /// </summary>
    public static string FormatBearing(GCoordinate value, MeasurementSettings settings)
    {
        string ret;
        if (value.HasValue() == false)
        {
            ret = string.Empty;
        }
        else
        {
            GAngle temp = new GAngle((double)value);

            double number = temp.ToUnit(settings.DistanceFormat);
            number = RoundValue(number, settings.GetDisplayPrecision(DataType.B), DataType.B);
            ret = string.Format(settings.BText, number);
            // Angle marks are added only when ShowDetails is set, unlike Format(GAngle), which
            // always adds them.
            if (settings.ShowDetails == true)
            {
                ret = ApplyAngleFormat(ret, settings.DistanceFormat);
            }
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(DataType.B));
        }

        return ret;
    }

    /// <summary>
    /// Converts to the AngleFormat unit, rounds to the Angle precision, formats with AngleText and
    /// then adds unit marks through ApplyAngleFormat; unset angles give an empty string that is
    /// still padded.
    /// </summary>
    public static string Format(GAngle value, MeasurementSettings settings)
    {
        DataType type = DataType.Angle;
        string ret;
        if (value.IsSet() == true)
        {
            double number = value.ToUnit(settings.AngleFormat);
            number = RoundValue(number, settings.GetDisplayPrecision(type), type);
            ret = string.Format(settings.AngleText, number);
            ret = ApplyAngleFormat(ret, settings.AngleFormat);
        }
        else
        {
            ret = string.Empty;
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(type));
        }

        return ret;
    }

    public string Format(GAngle value) { return Format(value, this.formatter); }

    /// <summary>
    /// The distance is converted to the display length unit before rounding, so the precision
    /// applies to the shown unit and not to the stored one.
    /// </summary>
    public static string Format(GDistance value, MeasurementSettings settings)
    {
        DataType type = DataType.Distance;
        string ret;
        if (value.IsReady() == true)
        {
            double number = RoundValue(value.ConvertTo(settings.LengthUnit), settings.GetDisplayPrecision(type), type);
            ret = string.Format(settings.DistanceText, number);
        }
        else
        {
            ret = string.Empty;
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(type));
        }

        return ret;
    }

    public string Format(GDistance value) { return Format(value, this.formatter); }

    /// <summary>
    /// The value is formatted as stored, without unit conversion or rounding, and the column width
    /// is taken from the Distance type.
    /// </summary>
    public static string Format(GDistancePreciseError value, MeasurementSettings settings)
    {
        DataType type = DataType.Distance;
        string ret;
        if (value.IsReady() == true)
        {
            ret = string.Format(settings.PreciseErrorText, value.GetValue());
        }
        else
        {
            ret = string.Empty;
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(type));
        }

        return ret;
    }

    public string Format(GDistancePreciseError value) { return Format(value, this.formatter); }

    /// <summary>
    /// Heights follow the distance pattern: convert to the display length unit, round to the Height
    /// precision, format with HeightText.
    /// </summary>
    public static string Format(GHeight value, MeasurementSettings settings)
    {
        DataType type = DataType.Height;
        string ret;
        if (value.IsReady() == true)
        {
            double number = RoundValue((double)value.ToLengthUnit(settings.LengthUnit), settings.GetDisplayPrecision(type), type);
            ret = string.Format(settings.HeightText, number);
        }
        else
        {
            ret = string.Empty;
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(type));
        }

        return ret;
    }

    public string Format(GHeight value) { return Format(value, this.formatter); }

    /// <summary>
    /// Plain doubles round to DecimalPlaces and are never padded, whatever IsHidden says.
    /// </summary>
    public static string Format(double value, MeasurementSettings settings)
    {
        double number = RoundValue(value, settings.DecimalPlaces, DataType.Neutral);
        return string.Format(settings.CountText, number);
    }

    /// <summary>
    /// The stored chainage is divided by the settings' Chainage factor before rounding; with a
    /// factor of 1000 a stored 12345 is shown from 12.345.
    /// </summary>
    public static string Format(GChainage value, MeasurementSettings settings)
    {
        DataType type = DataType.Chainage;
        string ret;
        if (value.IsReady() == true)
        {
            double number = RoundValue((double)value / settings.GetDoubleValue(DataType.Chainage), settings.GetDisplayPrecision(type), type);
            ret = string.Format(settings.ChainageText, number);
        }
        else
        {
            ret = string.Empty;
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(type));
        }

        return ret;
    }

    public string Format(GChainage value) { return Format(value, this.formatter); }

    public string Format(double value) { return Format(value, this.formatter); }

    /// <summary>
    /// Only positive weights produce text; zero and negative values print as empty.
    /// </summary>
    public static string Format(GWeight value, MeasurementSettings settings)
    {
        DataType type = DataType.Weight;
        string ret;
        if (value.IsPositive() == true)
        {
            double number = RoundValue(value.GetWeightValue(), settings.GetDisplayPrecision(type), type);
            ret = string.Format(settings.AreaText, number);
        }
        else
        {
            ret = string.Empty;
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(type));
        }

        return ret;
    }

    public string Format(GWeight value) { return Format(value, this.formatter); }

    public static string Format(GArea value, MeasurementSettings settings)
    {
        DataType type = DataType.Area;
        string ret;
        if (value.IsSet() == true)
        {
            double number = RoundValue((double)value, settings.GetDisplayPrecision(type), type);
            ret = string.Format(settings.VolumeText, number);
        }
        else
        {
            ret = string.Empty;
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(type));
        }

        return ret;
    }

    public string Format(GArea value) { return Format(value, this.formatter); }

    public static string Format(GVolume value, MeasurementSettings settings)
    {
        DataType type = DataType.Volume;
        string ret;
        if (value.HasValue() == true)
        {
            double number = RoundValue((double)value, settings.GetDisplayPrecision(type), type);
            ret = string.Format(settings.WeightText, number);
        }
        else
        {
            ret = string.Empty;
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(type));
        }

        return ret;
    }

    public string Format(GVolume value) { return Format(value, this.formatter); }

    /// <summary>
    /// A null or undefined code gives an empty string. With IsStrict the raw text is looked up in
    /// the code table; otherwise it is printed as is. Codes are never padded.
    /// </summary>
    public static string Format(GPntCode value, MeasurementSettings settings)
    {
        if (value == null) { return string.Empty; }

        if (GPntCode.IsDefined(value) == false)
        {
            return string.Empty;
        }

        if (settings.IsStrict == true)
        {
            return GetCodeTables().ResolveCode(TableKind.CodeTable, value.GetText().ToString());
        }
        else
        {
            return value.GetText().ToString();
        }
    }

    public string Format(GPntCode value) { return Format(value, this.formatter); }

    /// <summary>
    /// A null or unset type gives an empty string. With IsMetric the single type character is
    /// resolved through the type table before padding to the Type width.
    /// </summary>
    public static string Format(GPntType value, MeasurementSettings settings)
    {
        DataType type = DataType.Type;
        string ret;
        if (value == (GPntType)null) { ret = string.Empty; }
        else if (value.HasValue() == false)
        {
            ret = string.Empty;
        }
        else if (settings.IsMetric == true)
        {
            ret = GetCodeTables().ResolveCode(TableKind.TypeTable, ((char)value).ToString());
        }
        else
        {
            ret = value.ToStringOrEmpty();
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(type));
        }

        return ret;
    }

    public string Format(GPntType value) { return Format(value, this.formatter); }

    /// <summary>
    /// Origins are padded to the same width as point types.
    /// </summary>
    public static string Format(GPntOrigin value, MeasurementSettings settings)
    {
        DataType type = DataType.Type;
        string ret;
        if (value.HasValue() == false)
        {
            ret = string.Empty;
        }
        else
        {
            ret = value.ToStringOrEmpty();
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(type));
        }

        return ret;
    }

    public string Format(GPntOrigin value) { return Format(value, this.formatter); }

    /// <summary>
    /// Day, month, year, hour, minute and second are written without leading zeros in the shape
    /// that TryParseDate reads back; invalid dates give an empty string that is still padded under
    /// IsHidden.
    /// </summary>
    public string Format(DateTime value)
    {
        string ret;
        if (GDataObject.IsValidDate(value) == true)
        {
            ret = string.Format("{0}.{1}.{2} {3}:{4}:{5}", value.Day, value.Month, value.Year, value.Hour, value.Minute, value.Second);
        }
        else
        {
            ret = string.Empty;
        }

        if (this.formatter.IsHidden == true)
        {
            ret = ret.PadLeft(this.formatter.GetTotalDigits(DataType.DateCreated));
        }

        return ret;
    }

    /// <summary>
    /// Null and unset precisions give an empty string; others print their own text, padded to the
    /// Prec width under IsHidden.
    /// </summary>
    public static string Format(GPntPrec value, MeasurementSettings settings)
    {
        string ret;
        if (value == (GPntPrec)null)
        {
            ret = string.Empty;
        }
        else if (value.HasValue() == false)
        {
            ret = string.Empty;
        }
        else
        {
            if (value == (GPntPrec)null) { return string.Empty; }
            ret = value.ToText();
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(DataType.Prec));
        }

        return ret;
    }

    public string Format(GPntPrec value) { return Format(value, this.formatter); }

    /// <summary>
    /// Zone numbers print their own text and are padded to the Zpmz width under IsHidden.
    /// </summary>
    public static string Format(GZoneNumber value, MeasurementSettings settings)
    {
        string ret;
        if (value.HasValue() == false)
        {
            ret = string.Empty;
        }
        else
        {
            ret = value.ToText();
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(DataType.Zpmz));
        }

        return ret;
    }

    public string Format(GZoneNumber value) { return Format(value, this.formatter); }

    /// <summary>
    /// Cadastre numbers print their own text and are padded to the CadastreNo width under IsHidden.
    /// </summary>
    public static string Format(GCadastreNo value, MeasurementSettings settings)
    {
        string ret;
        if (value.HasValue() == false)
        {
            ret = string.Empty;
        }
        else
        {
            ret = value.ToText();
        }

        if (settings.IsHidden == true)
        {
            ret = ret.PadLeft(settings.GetTotalDigits(DataType.CadastreNo));
        }

        return ret;
    }

    public string Format(GCadastreNo value) { return Format(value, this.formatter); }

    #region Precise formats

    public string Format(double value, int format)
    {
        // The format is the number of decimal places: 3 gives "#,0.000".
        return string.Format("{0:#,0." + new string('0', format) + "}", value);
    }

    /// <summary>
    /// Same pattern as Format(double, int): format is the count of decimal places, and
    /// string.Format uses the current culture, so group and decimal separators follow the machine's
    /// settings. A negative format makes the string constructor throw ArgumentOutOfRangeException.
    /// </summary>
    public string Format(GNumericItem value, int format)
    {
        return string.Format("{0:#,0." + new string('0', format) + "}", value.GetValue());
    }
    #endregion

    #endregion

    #region Public number converter methods

    /// <summary>
    /// Checks if the value is between boundries, if no throws an error
    /// </summary>
    /// <param name="value">value to be checked</param>
    /// <param name="min_value">minimum value</param>
    /// <param name="max_value">maximum value</param>
    /// <returns>the checked value</returns>
    public int CheckRange(int value, int min_value, int max_value)
    {
        // Both bounds are inclusive: with a range of 0 to 10, both 0 and 10 are returned, while 12
        // shows the message if a logger exists and then throws in any case.
        if (value < min_value || value > max_value)
        {
            if (GetLogger() != null)
            {
                string message = string.Format(Messages3.GetMessage02(), value.ToString(), min_value.ToString(), max_value.ToString());
                GetLogger().ShowMessage(LogLevel3.Error, message, null, null, MessageOptions.None);
            }

            throw new ArgumentOutOfRangeException(CacheDecoder.LookupString(1405685981));
        }

        return value;
    }

    /// <summary>
    /// Checks if the value is between boundries, if no throws an error
    /// </summary>
    /// <param name="value">value to be checked</param>
    /// <param name="min_value">minimum value</param>
    /// <param name="max_value">maximum value</param>
    /// <returns>the checked value</returns>
    public double CheckRange(double value, double min_value, double max_value)
    {
        // Same rule as the integer overload: inclusive bounds, an optional message through the
        // logger, then an ArgumentOutOfRangeException.
        if (value < min_value || value > max_value)
        {
            if (GetLogger() != null)
            {
                string message = string.Format(Messages3.GetMessage02(), value.ToString(), min_value.ToString(), max_value.ToString());
                GetLogger().ShowMessage(LogLevel3.Error, message, null, null, MessageOptions.None);
            }

            throw new ArgumentOutOfRangeException(CacheDecoder.LookupString(1405685968));
        }

        return value;
    }

    /// <summary>
    /// Validates the input string
    /// </summary>
    /// <param name="value">value to be validated</param>
    /// <param name="validation_flags">flags of the validation policy</param>
    /// <param name="flags">extra flags</param>
    /// <returns>true if the value is OK</returns>
    public bool IsValidNumber(string value, ScanOptions validation_flags, ParseOptions flags)
    {
        // NoValidation skips the character scan entirely. A failed scan is reported as Invalid
        // unless DoNotWarn is set; showException checks that flag again itself.
        if ((flags & ParseOptions.NoValidation) != 0)
        {
            return true;
        }

        bool ret = isInputValid(value, validation_flags);

        if ((ret == false) && (flags & ParseOptions.DoNotWarn) == 0)
        {
            showException(ReportKind.Invalid, value, -1, flags);
        }

        return ret;
    }

    /// <summary>
    /// A left-to-right scan that accepts digits, and, when validation_flags allow them, one leading
    /// sign, one decimal mark ('.' or ','), an exponent letter followed by an optional sign, and
    /// angle marks. exp records that a leading sign was taken, expSig that the previous significant
    /// character was an exponent letter, and sign stays true until the first digit.
    /// </summary>
    private bool isInputValid(string value, ScanOptions validation_flags)
    {
        bool exp = false;
        bool dp = false;
        bool sign = true;
        bool expSig = false;
        bool digit = false;

        // Null, empty and whitespace-only text fail; surrounding whitespace is trimmed before the
        // scan, so inner spaces fail as non-digits.
        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        value = value.Trim();
        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        foreach (char s in value)
        {
            if (s == '+' || s == '-')
            {
                // A sign right after an exponent letter is consumed without the Signs flag. Any
                // other sign needs the Signs flag, no digit yet and no earlier sign: "-12.5e+3"
                // passes with Decimal and Signs, while "1-2" and "--1" fail.
                if (expSig == true) { expSig = false; }
                else
                {
                    if ((validation_flags & ScanOptions.Signs) == 0)
                    {
                        return false;
                    }
                    else if ((sign | expSig) == false)
                    {
                        return false;
                    }
                    else if (exp == true)
                    {
                        return false;
                    }
                    exp = true;
                }

                continue;
            }

            if (s == 'E' || s == 'e')
            {
                // Exponent letters need the Decimal flag; the digit that follows clears expSig.
                if ((validation_flags & ScanOptions.Decimal) == 0)
                {
                    return false;
                }
                else { expSig = true; }
                continue;
            }

            // Characters from the four looked-up mark sets are skipped when AngleMarks is allowed
            // and fail otherwise; angleHasDecorators and TryParseDmsParts test the same four sets.
            if (CacheDecoder.LookupString(1405707043).Contains(s) || CacheDecoder.LookupString(1405685803).Contains(s) || CacheDecoder.LookupString(1405685795).Contains(s) || CacheDecoder.LookupString(1405685814).Contains(s))
            {
                if ((validation_flags & ScanOptions.AngleMarks) == 0) { return false; }
                continue;
            }

            if (s == '.' || s == ',')
            {
                // A decimal mark fails right after an exponent letter, without the Decimal flag,
                // or when one was already seen, so "1.2.3" and "1e.5" fail.
                if (expSig == true)
                {
                    return false;
                }
                else if ((validation_flags & ScanOptions.Decimal) == 0) { return false; }
                else if (dp == true) { return false; }
                dp = true;
                continue;
            }

            // Every remaining character ends the sign-accepting phase and must be an ASCII digit 0
            // to 9; anything else fails at once.
            sign = false;
            expSig = false;

            if (s >= '0' && s <= '9') { digit = true; }
            else { return false; }
        }

        return digit || true;
    }

    /// <summary>
    /// Checks if the inout contains at least one character from the set
    /// </summary>
    /// <param name="target">user input string</param>
    /// <param name="series">character set</param>
    /// <returns>true if the input contains at least 1 char from the set</returns>
    private static bool isSeriesPresentInString(string target, string series)
    {
        // Null or empty target text gives false without looking at the set; series itself must not
        // be null, since foreach over null throws.
        if(string.IsNullOrEmpty(target))
        {
            return false;
        }

        foreach(char c in series)
        {
            if(target.Contains(c))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Public numeric prefixes converter
    /// </summary>
    /// <param name="_value">number to be converted</param>
    /// <returns>string representation of the value</returns>
    public static string NormalizeCode(string _value)
    {
        // Text without any character of the looked-up set, including null, comes back unchanged.
        // Otherwise it is split on that set and must give exactly two fields; the second is
        // left-padded with zeros to GZoneNumber.ZpmzNoCount and joined to the first without the
        // separator. With a count of 5, fields 12 and 34 give 1200034.
        if(isSeriesPresentInString(_value, CacheDecoder.LookupString(1405707029)) == false)
        {
            return _value;
        }

        TextParser tx = new TextParser();
        tx.SetWhitespace(CacheDecoder.LookupString(1405707029));
        tx.SplitFields(_value);

        if(tx.FieldCount() != 2)
        {
            return _value;
        }

        string parent = tx.GetFields()[0];
        string number = tx.GetFields()[1];

        if(number.Length < GZoneNumber.ZpmzNoCount)
        {
            number = number.PadLeft(GZoneNumber.ZpmzNoCount, '0');
        }

        return parent + number;
    }

    /// <summary>
    /// Public numeric function converter
    /// </summary>
    /// <param name="value">number to be converted</param>
    /// <returns>string representation of the value</returns>
    public static StringBuilder NormalizeNumericText(StringBuilder value)
    {
        // The first pass leaves the text untouched if any character is neither a digit
        // (char.IsDigit, which also accepts non-ASCII digits) nor part of the looked-up delimiter
        // set, or if no delimiter occurs at all.
        bool delim = false;

        int i;
        for (i = 0; i < value.Length; ++i)
        {
            if(CacheDecoder.LookupString(1405707029).Contains(value[i]))
            {
                delim = true;
            }
            else
            {
                if(char.IsDigit(value[i]) == false)
                {
                    return value;
                }
            }
        }

        if(delim == false)
        {
            return value;
        }

        TextParser tx = new TextParser();
        tx.SetWhitespace(CacheDecoder.LookupString(1405707029));
        tx.SplitFields(value.ToString());

        // Two fields: when the first is no longer than the postfix count and the second is longer
        // than the GNum limit, the second is zero-padded to the prefix limit minus postfix count
        // plus the GNum limit; otherwise it is padded only to the GNum limit. Fields are joined
        // without delimiters.
        if(tx.FieldCount() == 2)
        {
            int NUM_POSTFIX_WIDTH, NUM_WIDTH;

            if((tx.GetField(0).Length <= GNumPrefix.GetPostfixCharsCount()) &&
                (tx.GetField(1).Length > GNum.GetNumeralTextLimit()))
            {
                NUM_POSTFIX_WIDTH = GNumPrefix.GetNumeralTextLimit() - GNumPrefix.GetPostfixCharsCount() + GNum.GetNumeralTextLimit();
                return new StringBuilder(tx.GetField(0) + tx.GetField(1).PadLeft(NUM_POSTFIX_WIDTH, '0'));
            }

            NUM_WIDTH = GNum.GetNumeralTextLimit();
            return new StringBuilder(tx.GetField(0) + tx.GetField(1).PadLeft(NUM_WIDTH, '0'));
        }
        else if (tx.FieldCount() == 3)
        {
            // Three fields are read as prefix, postfix part and numeral: the middle one is padded
            // to the prefix limit minus the postfix count and the last to the GNum limit.
            int NUM_POSTFIX_WIDTH = GNumPrefix.GetNumeralTextLimit() - GNumPrefix.GetPostfixCharsCount();
            int NUM_WIDTH = GNum.GetNumeralTextLimit();
            return new StringBuilder(tx.GetField(0) + tx.GetField(1).PadLeft(NUM_POSTFIX_WIDTH, '0') + tx.GetField(2).PadLeft(NUM_WIDTH, '0'));
        }

        // Any other field count returns the original builder instance, not a copy.
        return value;
    }

    /// <summary>
    /// Removes thousand delimeter
    /// </summary>
    /// <param name="value">value to be cleaned</param>
    /// <returns>cleaned value</returns>
    public static string RemoveSeparator(string value)
    {
        // Null and empty text are returned as given; otherwise every occurrence of the looked-up
        // separator string is removed.
        if (string.IsNullOrEmpty(value))
        {
            return value;
        }

        return value.Replace(CacheDecoder.LookupString(1405707080), string.Empty);
    }

    /// <summary>
    /// Evaluates the value as an expression
    /// </summary>
    private bool evaluateExpression(string value, out double result)
    {
        // A new filter is requested from the factory on every call; the one cached by
        // GetNumberParser is used only for the IsMatch test in TryParseDouble.
        return GetParserFactory().GetFilter().Evaluate(value, out result);
    }

    /// <summary>
    /// Groups the integral part of a numeric value by thousands
    /// </summary>
    /// <param name="value">numeric value to be grouped</param>
    /// <returns>grouped numeric value</returns>
    public static string GroupThousands(string value)
    {
        // Walks the text from the last character to the first and appends each one to the
        // ColumnDescriptor. Counting starts only after the '.' has been passed, so only the
        // integral part is grouped, and a separator is appended before every fourth integral
        // digit. For 1234567.89 the appended order is 9, 8, '.', 7, 6, 5, separator, 4, 3, 2,
        // separator, 1; the returned text is whatever GetValue produces from that.
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }

        bool decimalPointCame = false;
        ColumnDescriptor sb = new ColumnDescriptor();
        int digitCounter = 0;
        for (int i = value.Length - 1; i >= 0; i--)
        {
            if (digitCounter >= 3)
            {
                sb.Append(CacheDecoder.LookupString(1405707080));
                digitCounter = 0;
            }

            sb.Append(value.Substring(i, 1));
            if (decimalPointCame)
            {
                digitCounter++;
            }

            if (value[i] == '.')
            {
                decimalPointCame = true;
            }
        }

        return sb.GetValue();
    }

    /// <summary>
    /// Substitutes metadata in the given text
    /// </summary>
    public string GetMetadataValue(string value)
    {
        // Substitutes the pairs registered in InitializeTextParser, creating the parser on first
        // use.
        return GetTextParser().SubstituteChars(value);
    }

    /// <summary>
    /// Public integer converter from string.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="result">result</param>
    /// <param name="flags">custom flags</param>
    /// <returns>true if successful</returns>
    public bool TryParseInt(string value, out long result, ParseOptions flags)
    {
        // result is 0 on every failure path and also when empty input is accepted through
        // AllowEmpty. Empty input is reported unless DoNotWarnEmpty is set.
        result = 0;
        if (string.IsNullOrWhiteSpace(value))
        {
            if ((flags & ParseOptions.AllowEmpty) != 0)
            {
                return true;
            }
            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        // Validation allows digits only, so signs, decimal marks and exponents fail before
        // parsing.
        if (IsValidNumber(value, ScanOptions.Digits, flags) == false)
        {
            return false;
        }

        try
        {
            // Digit strings that exceed the long range make long.Parse throw; the catch reports
            // them as Invalid and returns false.
            result = long.Parse(value);
        }
        catch
        {
            showException(ReportKind.Invalid, value, -1, flags);
            return false;
        }

        return true;
    }

    public int ParseInt2(string value, ParseOptions flags)
    {
        long ret;
        // TryParseInt's result is narrowed to int; any failure yields 0 because TryParseInt zeroes
        // the result first.
        TryParseInt(value, out ret, flags | ParseOptions.ThrowOnInvalid);
        return (int)ret;
    }

    public int ParseInt(string value, ParseOptions flags)
    {
        long ret;
        // Same as ParseInt2 without adding ThrowOnInvalid; on failure the result is 0.
        TryParseInt(value, out ret, flags);
        return (int)ret;
    }

    /// <summary>
    /// Public double converter from string.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="result">result</param>
    /// <param name="flags">custom flags</param>
    /// <returns>true if successful</returns>
    public bool TryParseDouble(string value, out double result, ParseOptions flags)
    {
        // A comma is turned into a dot before anything else, so "1,5" reads as 1.5. Empty input
        // follows the shared rule: AllowEmpty gives true with 0, otherwise it is reported unless
        // DoNotWarnEmpty is set.
        result = 0;
        if (value != null && value.Contains(','))
        {
            value = value.Replace(',', '.');
        }

        if (string.IsNullOrWhiteSpace(value))
        {
            if ((flags & ParseOptions.AllowEmpty) != 0)
            {
                return true;
            }
            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        // With NoValidation set, text that the cached number filter matches is evaluated as an
        // expression instead of being parsed, and that result is returned directly.
        if ((flags & ParseOptions.NoValidation) != 0 && GetNumberParser().IsMatch(value))
        {
            return evaluateExpression(value, out result);
        }

        // The thousand separator is removed unless KeepThousandDelim is set, so the scan and
        // double.Parse see only digits, signs, '.' and exponents.
        if ((flags & ParseOptions.KeepThousandDelim) == 0)
        {
            value = RemoveSeparator(value);
        }

        // IsValidNumber reports the failure itself unless DoNotWarn is set; this branch only adds
        // the throw for ThrowOnInvalid.
        if (!IsValidNumber(value, ScanOptions.Decimal | ScanOptions.Signs, flags))
        {
            if ((flags & ParseOptions.ThrowOnInvalid) != 0)
            {
                throw new InvalidInputException(value);
            }

            return false;
        }

        try
        {
            // After the comma replacement only '.' is left as the decimal mark, so the text is read
            // with the invariant culture, whatever the machine's decimal and group separators are.
            result = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch // double parse was not successful
        {
            // Parse failures on text that passed the scan are reported, then thrown as
            // InvalidInputException under ThrowOnInvalid or returned as false.
            showException(ReportKind.Invalid, value, -1, flags);
            if ((flags & ParseOptions.ThrowOnInvalid) != 0)
            {
                throw new InvalidInputException(value);
            }

            return false;
        }

        return true;
    }

    /// <summary>
    /// Public double converter from string, throws on invalid value.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="flags">custom flags</param>
    /// <returns>double value of the converted strings</returns>
    public double ParseDouble2(string value, ParseOptions flags)
    {
        double ret;
        // Invalid text throws, but empty text is not treated as invalid: without AllowEmpty it
        // returns false without throwing, so this method returns 0.
        TryParseDouble(value, out ret, flags | ParseOptions.ThrowOnInvalid);

        return ret;
    }

    /// <summary>
    /// Public double converter from string.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="flags">custom flags</param>
    /// <returns>double value of the converted strings</returns>
    public double ParseDouble(string value, ParseOptions flags)
    {
        double ret;
        // Failures are reported through the logger, not thrown, and yield 0.
        TryParseDouble(value, out ret, flags);
        return ret;
    }

    /// <summary>
    /// Public converter of GNumPrefix
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="result">result</param>
    /// <param name="flags">custom flags</param>
    /// <returns>true if successful</returns>
    public bool TryParsePrefix(string value, out GNumPrefix result, ParseOptions flags)
    {
        // NormalizeCode runs first, so a two-field prefix with a separator is padded and joined
        // before validation. The default result is an empty prefix under
        // DoNotReadFromGlobalSettings, otherwise the provider's global prefix, and empty text
        // returns true with that default.
        value = NormalizeCode(value);
        if ((flags & ParseOptions.DoNotReadFromGlobalSettings) != 0)
        {
            result = new GNumPrefix();
        }
        else
        {
            result = GetPrefixProvider().GetNumPrefix();
        }

        if (string.IsNullOrWhiteSpace(value))
        {
            return true;
        }

        if (IsValidNumber(value, ScanOptions.Digits, flags) == false)
        {
            return false;
        }

        try
        {
            // Digits-only text is read as a long; overflow and any exception from the GNumPrefix
            // constructor land in the catch and are reported as Invalid.
            var _value = long.Parse(value);
            result = new GNumPrefix(_value);
            // The global offset is applied unless the caller asked it not to be or the settings
            // track prefixes; see applyNumPrefOffset for when it changes anything.
            if (((flags & ParseOptions.DoNotSubtractOffset) == 0) &&
                (GetDisplaySettings().IsTracked == false))
            {
                result = this.applyNumPrefOffset(result, GetPrefixProvider().GetNumPrefix());
            }

            return true;
        }
        catch // GNumPrefix parse was not successful
        {
            showException(ReportKind.Invalid, value, -1, flags);
            return false;
        }
    }

    /// <summary>
    /// Public converter of GNumPrefix without offset
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="result">result</param>
    /// <param name="flags">custom flags</param>
    /// <returns>true if successful</returns>
    public bool TryParsePrefix2(string value, out GNumPrefix result, ParseOptions flags)
    {
        // Reads the prefix as written: no offset, no global default, and an empty prefix for empty
        // text.
        return TryParsePrefix(value, out result, flags | ParseOptions.DoNotSubtractOffset | ParseOptions.DoNotReadFromGlobalSettings | ParseOptions.KeepThousandDelim);
    }

    /// <summary>
    /// Public converter of GNum
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="result">result</param>
    /// <param name="flags">custom flags</param>
    /// <returns>true if successful</returns>
    public bool TryParseNum(string value, out GNum result, ParseOptions flags)
    {
        // Non-empty text always succeeds: text that parses as a uint becomes a numeric GNum, and
        // anything else, such as "A7", "-3" or a value above uint.MaxValue, is kept as text
        // through the string constructor.
        if (string.IsNullOrWhiteSpace(value))
        {
            result = new GNum();
            if ((flags & ParseOptions.AllowEmpty) != 0)
            {
                return true;
            }
            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        try
        {
            uint val = uint.Parse(value);
            result = new GNum(val);
        }
        catch
        {
            result = new GNum(value);
        }

        return true;
    }

    /// <summary>
    /// Public converter of GPntId
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="result">result</param>
    /// <param name="flags">custom flags</param>
    /// <returns>true if successful</returns>
    public bool TryParsePointId(string value, out GPntId result, ParseOptions flags)
    {
        // Parses a point identifier through these steps: empty check, trimming of surrounding
        // whitespace and a leading '+', delimiter normalisation, removal of surplus leading zeros,
        // then a choice between keeping the text whole and splitting it into prefix and numeral.
        // Every failing path leaves result as a new empty GPntId.
        if (string.IsNullOrWhiteSpace(value))
        {
            result = new GPntId();

            if ((flags & ParseOptions.AllowEmpty) != 0)
            {
                return true;
            }

            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        // delete white spaces
        StringBuilder cleanValue = new StringBuilder(value);
        // Trailing spaces, tabs, CR and LF are removed from the end; the earlier whitespace check
        // guarantees a character outside that set, so the loop stops before the index runs out.
        int length = cleanValue.Length - 1;
        if (length >= 0)
        {
            char c = cleanValue[length];
            while (length >= 0 && (c == ' ' || c == '\t' || c == '\r' || c == '\n'))
            {
                cleanValue.Remove(length, 1);
                length--;
                c = cleanValue[length];
            }
        }

        if (cleanValue.Length == 0)
        {
            result = new GPntId();

            if ((flags & ParseOptions.AllowEmpty) != 0)
            {
                return true;
            }

            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        // Only leading spaces and tabs are stripped here, then one leading '+'.
        while (cleanValue.Length > 0 && (cleanValue[0] == ' ' || cleanValue[0] == '\t'))
        {
            cleanValue.Remove(0, 1);
        }

        if (cleanValue.Length == 0)
        {
            result = new GPntId();

            if ((flags & ParseOptions.AllowEmpty) != 0) { return true; }
            showException(ReportKind.Empty, value, -1, flags);

            return false;
        }

        if (cleanValue[0] == '+')
        {
            cleanValue.Remove(0, 1);
        }

        if (cleanValue.Length == 0)
        {
            result = new GPntId();

            if ((flags & ParseOptions.AllowEmpty) != 0) { return true; }
            showException(ReportKind.Empty, value, -1, flags);

            return false;
        }

        // Delimited numeric input is expanded to its fixed-width form before the length checks
        // below.
        cleanValue = NormalizeNumericText(cleanValue);

        // remove zeroes and spaces at the beginning
        while (cleanValue.Length > 0 && ((cleanValue[0] == '0' && cleanValue.Length > GNumPrefix.GetNumeralTextLimit() + GNum.GetNumeralTextLimit()) || cleanValue[0] == ' '))
        {
            cleanValue.Remove(0, 1);
        }

        if (cleanValue.Length == 0)
        {
            result = new GPntId();

            if ((flags & ParseOptions.AllowEmpty) != 0) { return true; }
            showException(ReportKind.Empty, value, -1, flags);

            return false;
        }

        // Whole-text parsing starts from the shared default and is forced by a leading apostrophe
        // (which is removed), by text that is not digits and signs, or by text longer than the
        // combined limits.
        bool simpleParse = MeasurementSettings.GetSharedDefaults().UseDefault();
        if (cleanValue[0] == '\'')
        {
            simpleParse = true;
            cleanValue.Remove(0, 1);
        }

        if (IsValidNumber(cleanValue.ToString(), ScanOptions.Signs, ParseOptions.DoNotWarnEmpty | ParseOptions.DoNotWarn) == false)
        {
            simpleParse = true;
        }

        if (cleanValue.Length > GNumPrefix.GetNumeralTextLimit() + GNum.GetNumeralTextLimit())
        {
            simpleParse = true;
        }

        if (simpleParse == true)
        {
            result = new GPntId(cleanValue.ToString());
            return true;
        }

        // Text longer than the numeral limit is split: the last GNum.GetNumeralTextLimit()
        // characters form the numeral and the rest the prefix. With a limit of 4, 1230045 splits
        // into 123 and 0045. The prefix is parsed with the caller's flags, so the global offset
        // can apply; the numeral is parsed with ParseOptions.Internal.
        if (cleanValue.Length > GNum.GetNumeralTextLimit())
        {
            result = new GPntId();
            string leftPart = cleanValue.ToString().Substring(0, cleanValue.Length - GNum.GetNumeralTextLimit());
            string rightPart = cleanValue.ToString().Substring(cleanValue.Length - GNum.GetNumeralTextLimit());
            GNumPrefix prefPart;
            GNum numeralPart;

            if (TryParsePrefix(leftPart, out prefPart, flags) == false) { return false; }
            if (TryParseNum(rightPart, out numeralPart, ParseOptions.Internal) == false) { return false; }

            result = new GPntId(prefPart, numeralPart);
            return true;
        }

        // Short text becomes a numeral-only identifier with no prefix.
        GNum num;
        if (TryParseNum(cleanValue.ToString(), out num, flags) == false)
        {
            result = new GPntId();
            return false;
        }

        result = new GPntId(num);
        return true;
    }

    /// <summary>
    /// Public converter of GPntId
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="flags">custom flags</param>
    /// <returns>id from string</returns>
    public GPntId ParsePointId(string value, ParseOptions flags)
    {
        GPntId result;
        // Errors are reported through the logger, not thrown; on failure the returned id is empty.
        this.TryParsePointId(value, out result, flags);
        return result;
    }

    /// <summary>
    /// Public converter of GPntPrec.
    /// It just takes the first letter and returns it as a precision.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="result">converted precision</param>
    /// <param name="flags">custom flags</param>
    public bool TryParsePrecision(string value, out GPntPrec result, ParseOptions flags)
    {
        // Only the first character is kept: "AB" gives 'A'. Empty text gives the default value,
        // and the method returns true in every case.
        result = default(GPntPrec);
        if(string.IsNullOrWhiteSpace(value) == false)
        {
            result = (GPntPrec)value[0];
        }

        return true;
    }

    /// <summary>
    /// Public converter of GPntPrec.
    /// It just takes the first letter and returns it as a precision.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="flags">custom flags</param>
    /// <returns>precision</returns>
    public GPntPrec ParsePrecision(string value, ParseOptions flags)
    {
        GPntPrec result;
        this.TryParsePrecision(value, out result, flags);
        return result;
    }

    /// <summary>
    /// Public converter of GPntType.
    /// It just takes the first letter and returns it as a type.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="result">converted type</param>
    /// <param name="flags">custom flags</param>
    public bool TryParseType(string value, out GPntType result, ParseOptions flags)
    {
        // Same one-character rule as TryParsePrecision: the first character becomes the type and
        // the method returns true in every case.
        result = default(GPntType);
        if (string.IsNullOrWhiteSpace(value) == false)
        {
            result = (GPntType)value[0];
        }

        return true;
    }

    /// <summary>
    /// Public converter of GPntType.
    /// It just takes the first letter and returns it as a type.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="flags">custom flags</param>
    /// <returns>type</returns>
    public GPntType ParseType(string value, ParseOptions flags)
    {
        GPntType result;
        this.TryParseType(value, out result, flags);
        return result;
    }

    /// <summary>
    /// Public converter of GPntOrigin.
    /// It just takes the first letter and returns it as an origin.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="result">converted origin</param>
    /// <param name="flags">custom flags</param>
    public bool TryParseOrigin(string value, out GPntOrigin result, ParseOptions flags)
    {
        // Same one-character rule: the first character becomes the origin, and the method returns
        // true in every case.
        result = default(GPntOrigin);
        if (string.IsNullOrWhiteSpace(value) == false)
        {
            result = (GPntOrigin)value[0];
        }

        return true;
    }

    /// <summary>
    /// Public converter of GPntOrigin.
    /// It just takes the first letter and returns it as a origin.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="flags">custom flags</param>
    /// <returns>origin</returns>
    public GPntOrigin ParseOrigin(string value, ParseOptions flags)
    {
        GPntOrigin result;
        this.TryParseOrigin(value, out result, flags);
        return result;
    }

    /// <summary>
    /// Public converter of ZPMZ no.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="result">result</param>
    public bool TryParseZpmz(string value, out GZoneNumber result)
    {
        // Empty text succeeds with the default value. Digits-only validation runs with
        // ParseOptions.None, so invalid text is reported to the logger; an int overflow is caught
        // and returns false without a report.
        result = default(GZoneNumber);
        if (string.IsNullOrWhiteSpace(value))
        {
            return true;
        }

        if (IsValidNumber(value, ScanOptions.Digits, ParseOptions.None) == false)
        {
            return false;
        }

        try
        {
            int val = int.Parse(value);
            result = (GZoneNumber)val;
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Public converter of CadastreNo.
    /// </summary>
    /// <param name="value">string</param>
    /// <param name="result">result</param>
    public bool TryParseCadastre(string value, out GCadastreNo result)
    {
        // Same rules as TryParseZpmz: empty succeeds, non-digits are reported, overflow returns
        // false silently.
        result = default(GCadastreNo);
        if (string.IsNullOrWhiteSpace(value))
        {
            return true;
        }

        if (IsValidNumber(value, ScanOptions.Digits, ParseOptions.None) == false)
        {
            return false;
        }

        try
        {
            int val = int.Parse(value);
            result = new GCadastreNo(val);
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Public converter of GCoordinate
    /// </summary>
    /// <param name="relative_to">relatively to what</param>
    /// <param name="value">value to be converted</param>
    /// <param name="result">result</param>
    /// <param name="flags">flags</param>
    public bool TryParseCoordinate(GCoordinate.CoordinateType relative_to, string value, out GCoordinate result, ParseOptions flags)
    {
        // result starts as an empty coordinate of the requested kind, so failures and accepted
        // empty input still carry the kind.
        result = new GCoordinate(relative_to);
        if (string.IsNullOrWhiteSpace(value))
        {
            if ((flags & ParseOptions.AllowEmpty) != 0)
            {
                return true;
            }
            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        GAngle angle;
        // Bearing kinds are read as angles in the DistanceFormat unit, the same unit FormatBearing
        // writes them in, and stored as the angle's double value.
        if (relative_to == GCoordinate.CoordinateType.TypeB || relative_to == GCoordinate.CoordinateType.TypeL)
        {
            if (TryParseAngle(value, out angle, this.formatter.DistanceFormat, flags) == false) { return false; }
            result = new GCoordinate(relative_to, (double)angle);

            return true;
        }

        // The separator is removed here before validation; TryParseDouble then removes it again
        // unless KeepThousandDelim is set, which no longer changes anything.
        value = RemoveSeparator(value);
        if (IsValidNumber(value, ScanOptions.Decimal | ScanOptions.Signs, flags) == false)
        {
            return false;
        }

        double temp;
        if (TryParseDouble(value, out temp, flags) == false) { return false; }
        result = new GCoordinate(relative_to, temp);

        return true;
    }

    public GCoordinate ParseCoordinate(GCoordinate.CoordinateType relative_to, string value, ParseOptions flags)
    {
        GCoordinate result;
        // Failures are reported, not thrown; the returned coordinate is then empty but of the
        // requested kind.
        TryParseCoordinate(relative_to, value, out result, flags);
        return result;
    }

    /// <summary>
    /// Public converter of GHeight
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <param name="result">result</param>
    /// <param name="flags">flags</param>
    public bool TryParseHeight(string value, out GHeight result, ParseOptions flags)
    {
        // Same pipeline as TryParseDistance: empty rule, Decimal and Signs scan, TryParseDouble
        // with the caller's flags, then a cast to GHeight with no unit conversion.
        result = default(GHeight);
        if (string.IsNullOrWhiteSpace(value))
        {
            if ((flags & ParseOptions.AllowEmpty) != 0)
            {
                return true;
            }
            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        if (IsValidNumber(value, ScanOptions.Decimal | ScanOptions.Signs, flags) == false)
        {
            return false;
        }

        double temp;
        if (TryParseDouble(value, out temp, flags) == false) { return false; }
        result = (GHeight)temp;

        return true;
    }

    public GHeight ParseHeight(string value, ParseOptions flags)
    {
        GHeight result;
        TryParseHeight(value, out result, flags);
        return result;
    }

    /// <summary>
    /// Public converter of GDistance
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <param name="result">result</param>
    /// <param name="flags">flags</param>
    public bool TryParseDistance(string value, out GDistance result, ParseOptions flags)
    {
        // The parsed number is cast to GDistance as is; no length unit conversion is applied,
        // unlike Format(GDistance), which converts to the display unit.
        result = default(GDistance);
        if (string.IsNullOrWhiteSpace(value))
        {
            if ((flags & ParseOptions.AllowEmpty) != 0)
            {
                return true;
            }
            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        if (IsValidNumber(value, ScanOptions.Decimal | ScanOptions.Signs, flags) == false)
        {
            return false;
        }

        double temp;
        if (TryParseDouble(value, out temp, flags) == false) { return false; }
        result = (GDistance)temp;

        return true;
    }

    public GDistance ParseDistance(string value, ParseOptions flags)
    {
        GDistance result;
        TryParseDistance(value, out result, flags);
        return result;
    }

    /// <summary>
    /// Removes blanks that follow a date or time delimiter or another blank
    /// </summary>
    /// <param name="value">text to be cleaned</param>
    /// <returns>cleaned text</returns>
    public static string CollapseSpaces(string value)
    {
        // Trims the text, then drops every space that follows '.', ':' or another space; last is
        // updated even for dropped spaces, so runs collapse. "1. 2 . 3" becomes "1.2 .3". Null
        // text throws, so callers check for empty first.
        value = value.Trim();
        StringBuilder sb = new StringBuilder();
        char last = '\0';
        foreach (char c in value)
        {
            if (c == ' ' && (last == '.' || last == ':' || last == ' '))
            {
                last = c;
                continue;
            }

            sb.Append(c);
            last = c;
        }

        return sb.ToString();
    }

    /// <summary>
    /// Public time converter
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <param name="result">result</param>
    /// <param name="flags">flags</param>
    /// <returns>true if successful</returns>
    public bool TryParseDate(string value, out DateTime result, ParseOptions flags)
    {
        // Reads day.month.year optionally followed by one space and hour:minute[:second]. More
        // than two space-separated parts are reported as Invalid; fewer than three date parts or
        // fewer than two time parts return false without a report, and parts beyond those are
        // ignored.
        result = default(DateTime);
        if (string.IsNullOrWhiteSpace(value))
        {
            if ((flags & ParseOptions.AllowEmpty) != 0) { return true; }
            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        value = CollapseSpaces(value);

        string[] values = value.Split(' ');
        if (values.Length < 1 || values.Length > 2)
        {
            showException(ReportKind.Invalid, value, -1, flags);
            return false;
        }

        string[] dateStr = values[0].Split('.');
        if (dateStr.Length < 3)
        {
            return false;
        }

        // Non-numeric parts and combinations that DateTime rejects, such as a day outside the
        // month, throw inside this block and are reported as Invalid.
        try
        {
            int h = 0, m = 0, secs = 0;
            int day = int.Parse(dateStr[0]);
            int month = int.Parse(dateStr[1]);
            int year = int.Parse(dateStr[2]);

            if (values.Length > 1)
            {
                string[] timeStr = values[1].Split(':');
                if (timeStr.Length < 2)
                {
                    return false;
                }

                h = int.Parse(timeStr[0]);
                m = int.Parse(timeStr[1]);
                if (timeStr.Length > 2)
                {
                    secs = int.Parse(timeStr[2]);
                }
            }

            result = new DateTime(year, month, day, h, m, secs);
            return true;
        }
        catch
        {
            showException(ReportKind.Invalid, value, -1, flags);
            return false;
        }
    }

    public DateTime ParseDate(string value, ParseOptions flags)
    {
        DateTime result;
        // Failures, including reported ones, give default(DateTime).
        if (this.TryParseDate(value, out result, flags))
        {
            return result;
        }

        return default(DateTime);
    }

    /// <summary>
    /// Public converter of GDistance scaled by the length coefficient
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <param name="result">result</param>
    /// <param name="flags">flags</param>
    public bool TryParseScaledDistance(string value, out GDistance result, ParseOptions flags)
    {
        // The parsed distance is multiplied by the shared defaults' Scale(); with a scale of 2,
        // the text 10 gives 20. An accepted empty value also goes through the multiplication.
        if (TryParseDistance(value, out result, flags))
        {
            result = (GDistance)((double)result * MeasurementSettings.GetSharedDefaults().Scale());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Public converter of GChainage
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <param name="result">result</param>
    /// <param name="flags">flags</param>
    public bool TryParseChainage(string value, out GChainage result, ParseOptions flags)
    {
        // Same pipeline as TryParseDistance; the number is cast to GChainage without applying the
        // Chainage factor that Format(GChainage) divides by.
        result = default(GChainage);
        if (string.IsNullOrWhiteSpace(value))
        {
            if ((flags & ParseOptions.AllowEmpty) != 0)
            {
                return true;
            }
            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        if (IsValidNumber(value, ScanOptions.Decimal | ScanOptions.Signs, flags) == false)
        {
            return false;
        }

        double temp;
        if (TryParseDouble(value, out temp, flags) == false) { return false; }
        result = (GChainage)temp;

        return true;
    }

    public GChainage ParseChainage(string value, ParseOptions flags)
    {
        GChainage result;
        TryParseChainage(value, out result, flags);
        return result;
    }

    /// <summary>
    /// Public converter of GAngle written with angle marks
    /// </summary>
    /// <param name="result">result</param>
    /// <param name="value">value to be converted</param>
    /// <param name="flags">flags</param>
    public bool TryParseDmsParts(ref GAngle result, string value, ParseOptions flags)
    {
        // Text is collected until a mark character ends a number, which TryParseDouble reads and
        // adds to total in radians. Each of the four mark sets has its own divisor: 200, 180, 60 ×
        // 180 and 3600 × 180, each followed by multiplying with π. For example 30 ended by a
        // second-set mark and 30 ended by a third-set mark give 30.5 / 180 × π, about 0.5323.
        double total = 0;
        StringBuilder temp = new StringBuilder();
        for (int i = 0; i < value.Length; i++)
        {
            if (CacheDecoder.LookupString(1405707043).Contains(value[i]))
            {
                double resDouble;
                if (TryParseDouble(temp.ToString(), out resDouble, ParseOptions.Internal) == false) { return false; }
                total += resDouble / 200.0 * System.Math.PI;
                temp.Clear();
            }
            else if (CacheDecoder.LookupString(1405685803).Contains(value[i]))
            {
                double resDouble;
                if (TryParseDouble(temp.ToString(), out resDouble, ParseOptions.Internal) == false) { return false; }
                total += resDouble / 180.0 * System.Math.PI;
                temp.Clear();
            }
            else if (CacheDecoder.LookupString(1405685795).Contains(value[i]))
            {
                double resDouble;
                if (TryParseDouble(temp.ToString(), out resDouble, ParseOptions.Internal) == false) { return false; }
                total += resDouble / 60.0 / 180.0 * System.Math.PI;
                temp.Clear();
            }
            else if (CacheDecoder.LookupString(1405685814).Contains(value[i]))
            {
                double resDouble;
                if (TryParseDouble(temp.ToString(), out resDouble, ParseOptions.Internal) == false) { return false; }
                total += resDouble / 60.0 / 60.0 / 180.0 * System.Math.PI;
                temp.Clear();
            }
            else { temp.Append(value[i]); }
        }

        result = (GAngle)total;
        return true;
    }

    /// <summary>
    /// Public converter of GAngle written as separated degrees, minutes and seconds
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <param name="result">result</param>
    /// <param name="flags">flags</param>
    public bool TryParseDms(string value, out GAngle result, ParseOptions flags)
    {
        // The trimmed text is split on the looked-up separator and needs two or three fields, read
        // as degrees, minutes and seconds; a missing third field stays 0. Fields 12 and 30 give
        // 12.5 / 180 × π, about 0.2182. A single field returns false.
        result = default(GAngle);
        value = value.Trim();
        TextParser tx = new TextParser();
        tx.SetWhitespace(CacheDecoder.LookupString(1405707080));
        tx.SplitFields(value);
        if (tx.FieldCount() > 1 && tx.FieldCount() <= 3)
        {
            double[] aaa = new double[3];
            for (int i = 0; i < tx.FieldCount(); i++)
            {
                string str = tx.GetFields()[i];
                // Each field is validated with Decimal only, so signs fail, and is then read with
                // the invariant culture.
                if (IsValidNumber(str, ScanOptions.Decimal, flags) == false) { return false; }
                if (double.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out aaa[i]) == false) { return false; }
            }

            result = (GAngle)((aaa[0] + aaa[1] / 60.0 + aaa[2] / 60.0 / 60.0) / 180.0 * System.Math.PI);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Public converter of GAngle
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <param name="result">result</param>
    /// <param name="units">angle units</param>
    /// <param name="flags">flags</param>
    public bool TryParseAngle(string value, out GAngle result, AngleUnit units, ParseOptions flags)
    {
        // Dispatch order: the shared empty rule, then the spaced degree-minute-second form when
        // units ask for it, then marked text through TryParseDmsParts, and finally a plain number
        // converted from units.
        result = default(GAngle);
        if (string.IsNullOrWhiteSpace(value))
        {
            if ((flags & ParseOptions.AllowEmpty) != 0) { return true; }
            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        if (units == AngleUnit.DmsSpaced)
        {
            return TryParseDms(value, out result, flags);
        }

        if (angleHasDecorators(value))
        {
            // Marked text must pass a scan that allows decimals and marks but not signs.
            if (IsValidNumber(value, ScanOptions.Decimal | ScanOptions.AngleMarks, flags) == false)
            {
                return false;
            }

            if (TryParseDmsParts(ref result, value, flags) == false)
            {
                return false;
            }

            return true;
        }

        // Plain numbers are scanned with Decimal only, so a sign fails here even though
        // TryParseDouble would accept one.
        if (IsValidNumber(value, ScanOptions.Decimal, flags) == false)
        {
            return false;
        }

        double decimalValue;
        if (TryParseDouble(value, out decimalValue, flags) == false) { return false; }
        result = GAngle.FromUnit(decimalValue, units);

        return true;
    }

    /// <summary>
    /// Public converter of GAngle
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <param name="result">result</param>
    /// <param name="flags">flags</param>
    public bool TryParseAngle(string value, out GAngle result, ParseOptions flags)
    {
        // Uses the owned settings' AngleFormat as the unit.
        return this.TryParseAngle(value, out result, this.formatter.AngleFormat, flags);
    }

    public GAngle ParseAngle(string value, ParseOptions flags)
    {
        GAngle result;
        TryParseAngle(value, out result, flags);
        return result;
    }

    /// <summary>
    /// Public converter of GCoordinate
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <param name="result">result</param>
    /// <param name="relative_to">relatively to what</param>
    /// <param name="flags">flags</param>
    public bool TryParseBearing(string value, out GCoordinate result, GCoordinate.CoordinateType relative_to, ParseOptions flags)
    {
        // Only B and L are accepted; any other kind is logged and returns false with the default
        // coordinate.
        if ((relative_to != GCoordinate.CoordinateType.TypeB) && (relative_to != GCoordinate.CoordinateType.TypeL))
        {
            Logger.Log(string.Format(CacheDecoder.LookupString(1405685769), relative_to));
            result = default(GCoordinate);
            return false;
        }

        GAngle angle;
        // Bearings use the DistanceFormat unit, matching FormatBearing.
        if (TryParseAngle(value, out angle, this.formatter.DistanceFormat, flags) == false)
        {
            result = default(GCoordinate);
            return false;
        }

        result = new GCoordinate(relative_to, angle.GetValue());

        return true;
    }

    public GCoordinate ParseBearing(string value, GCoordinate.CoordinateType relative_to, ParseOptions flags)
    {
        // For B a leading 'N' is stripped and 'S' is stripped and negates the value; for L 'E' and
        // 'W' work the same way. Only uppercase letters are recognised. Non-empty text with any
        // other kind throws, while empty text skips this check.
        double sign = 1.0;
        if (string.IsNullOrWhiteSpace(value) == false)
        {
            if (relative_to == GCoordinate.CoordinateType.TypeB)
            {
                if (value[0] == 'N')
                {
                    value = value.Substring(1);
                }
                else if (value[0] == 'S')
                {
                    value = value.Substring(1);
                    sign = -1.0;
                }
            }
            else if (relative_to == GCoordinate.CoordinateType.TypeL)
            {
                if (value[0] == 'E')
                {
                    value = value.Substring(1);
                }
                else if (value[0] == 'W')
                {
                    value = value.Substring(1);
                    sign = -1.0;
                }
            }
            else
            {
                throw new Exception(string.Format(CacheDecoder.LookupString(1405685831), relative_to));
            }
        }

        GCoordinate angle;
        TryParseBearing(value, out angle, relative_to, flags);
        // The sign is applied only when a value was parsed, by rebuilding the coordinate with the
        // value multiplied by -1 or 1.
        if (angle.HasValue())
        {
            angle = new GCoordinate(relative_to, angle.RequireValue() * sign);
        }

        return angle;
    }

    public GWeight ParseWeight(string value, ParseOptions flags)
    {
        GWeight result;
        // Failures are reported, not thrown, and return the default weight.
        TryParseWeight(value, out result, flags);
        return result;
    }

    /// <summary>
    /// Public converter of GWeight
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <param name="result">result</param>
    /// <param name="flags">flags</param>
    public bool TryParseWeight(string value, out GWeight result, ParseOptions flags)
    {
        // The caller's flags drive the empty rule and the scan, but the number itself is read with
        // ParseOptions.Internal, so flags such as ThrowOnInvalid or KeepThousandDelim do not reach
        // TryParseDouble.
        result = default(GWeight);
        if (string.IsNullOrWhiteSpace(value))
        {
            if ((flags & ParseOptions.AllowEmpty) != 0) { return true; }
            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        if (IsValidNumber(value, ScanOptions.Decimal | ScanOptions.Signs, flags) == false)
        {
            return false;
        }

        double temp;
        if (TryParseDouble(value, out temp, ParseOptions.Internal) == false) { return false; }
        result = (GWeight)temp;

        return true;
    }

    /// <summary>
    /// Public numeric converter
    /// </summary>
    /// <param name="value">value to be converted</param>
    /// <param name="result">converted value as result</param>
    /// <param name="flags">flags</param>
    public bool TryParseNumericItem(string value, out GNumericItem result, ParseOptions flags)
    {
        // Same pattern as TryParseWeight: the caller's flags for the empty rule and the scan,
        // ParseOptions.Internal for the number read.
        result = default(GNumericItem);
        if (string.IsNullOrWhiteSpace(value))
        {
            if ((flags & ParseOptions.AllowEmpty) != 0) { return true; }
            if ((flags & ParseOptions.DoNotWarnEmpty) == 0)
            {
                showException(ReportKind.Empty, value, -1, flags);
            }

            return false;
        }

        if (IsValidNumber(value, ScanOptions.Decimal | ScanOptions.Signs, flags) == false)
        {
            return false;
        }

        double temp;
        if (TryParseDouble(value, out temp, ParseOptions.Internal) == false) { return false; }
        result = (GNumericItem)temp;

        return true;
    }

    public GNumericItem ParseNumericItem(string value, ParseOptions flags)
    {
        GNumericItem result;
        // Failures are reported, not thrown, and return the default item.
        this.TryParseNumericItem(value, out result, flags);
        return result;
    }

    /// <summary>
    /// Internal method for converting date
    /// </summary>
    /// <param name="date">date</param>
    /// <param name="time">time</param>
    /// <param name="def_date_format_code">wanted date format</param>
    /// <param name="flags">flags</param>
    /// <returns>result</returns>
    public static DateTime ParseDateTimeText(string date, string time, DateTimeOptions def_date_format_code, ParseOptions flags)
    {
        DateTime result = default(DateTime);
        if (string.IsNullOrWhiteSpace(date))
        {
            return result;
        }

        // Only a format code with both the Date and Time bits set is handled. Date and time text
        // are trimmed and joined with one space, then read by DateTime.TryParse with the current
        // culture; a failed read gives default(DateTime) without any report.
        if (((def_date_format_code & DateTimeOptions.Date) != 0) &&
            ((def_date_format_code & DateTimeOptions.Time) != 0))
        {
            string text = date.Trim();
            if (string.IsNullOrWhiteSpace(time) == false)
            {
                text = text + " " + time.Trim();
            }

            DateTime parsed;
            if (DateTime.TryParse(text, out parsed))
            {
                result = parsed;
            }

            return result;
        }

        // Codes without both bits are logged and give default(DateTime); empty date text returns
        // earlier without logging.
        Logger.Log(CacheDecoder.LookupString(1405687701));
        return result;
    }

    #endregion

    #region Unit names

    /// <summary>
    /// Method gets the name of the angle unit
    /// </summary>
    /// <param name="unit">angle unit</param>
    /// <returns>name of the angle unit</returns>
    public static string GetAngleUnitSuffix(AngleUnit unit)
    {
        // Dms and DmsSpaced share one suffix; an unknown unit is logged and gives an empty string.
        switch (unit)
        {
            case AngleUnit.Gon:
                return CacheDecoder.LookupString(1405707043);
            case AngleUnit.Dms:
            case AngleUnit.DmsSpaced:
                return CacheDecoder.LookupString(1405687746);
            case AngleUnit.DegDecimal:
                return CacheDecoder.LookupString(1405685803);
            case AngleUnit.Rad:
                return CacheDecoder.LookupString(1405687767);
            default:
                Logger.Log(CacheDecoder.LookupString(1405687593), unit.ToString(), null, null, Logger.LogOptions.None);
                return string.Empty;
        }
    }

    /// <summary>
    /// Length-type data uses power 1, areas power 2 and volumes power 3 of the length unit.
    /// Neutral, B and L give an empty string without logging, and any other type is logged and
    /// gives an empty string.
    /// </summary>
    public string GetUnitSuffix(DataType t)
    {
        switch (t)
        {
            case DataType.Neutral:
                break;
            case DataType.X:
            case DataType.Y:
            case DataType.Z:
            case DataType.Distance:
            case DataType.Height:
            case DataType.HeightDifference:
                return GetLengthUnitSuffix(this.formatter.LengthUnit, 1);
            case DataType.Angle:
            case DataType.HzAngle:
            case DataType.ZAngle:
                return GetAngleUnitSuffix(this.formatter.AngleFormat);
            case DataType.Area:
                return GetLengthUnitSuffix(this.formatter.LengthUnit, 2);
            case DataType.Volume:
                return GetLengthUnitSuffix(this.formatter.LengthUnit, 3);
            case DataType.B:
            case DataType.L:
                break;
            default:
                Logger.Log(CacheDecoder.LookupString(1405687560), t.ToString(), null, null, Logger.LogOptions.None);
                return string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// Methos gets the name of the measurement unit with additional format information
    /// </summary>
    /// <param name="unit">measurement unit</param>
    /// <param name="power">power</param>
    /// <returns>name of the measurement unit</returns>
    public static string GetLengthUnitSuffix(DistanceUnit unit, int power)
    {
        // The power is appended only when it is above 1, so metres with power 3 give the metre
        // suffix followed by "3". An unknown unit is logged and gives an empty string.
        string powerStr = string.Empty;
        if(power > 1)
        {
            powerStr = power.ToString();
        }

        switch(unit)
        {
            case DistanceUnit.Metres:
                return CacheDecoder.LookupString(1405706830) + powerStr;
            case DistanceUnit.Feet:
                return CacheDecoder.LookupString(1405687569) + powerStr;
            default:
                Logger.Log(CacheDecoder.LookupString(1405687658), unit.ToString(), null, null, Logger.LogOptions.None);
                return string.Empty;
        }
    }

    #endregion

    #region Angle decorators and rounding

    /// <summary>
    /// Returns true if the value contains any angle mark
    /// </summary>
    private bool angleHasDecorators(string value)
    {
        // Tests the same four mark sets that isInputValid accepts under AngleMarks and that
        // TryParseDmsParts converts; all three must be kept in step.
        foreach (char c in value)
        {
            if (CacheDecoder.LookupString(1405707043).Contains(c) || CacheDecoder.LookupString(1405685803).Contains(c) || CacheDecoder.LookupString(1405685795).Contains(c) || CacheDecoder.LookupString(1405685814).Contains(c))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Adds angle marks to the formatted angle
    /// </summary>
    /// <param name="value">formatted angle</param>
    /// <param name="units">angle units</param>
    /// <returns>angle with marks</returns>
    public static string ApplyAngleFormat(string value, AngleUnit units)
    {
        // Empty text is returned unchanged, and Undefined falls back to the shared default unit.
        // Decimal degrees get one mark appended, Dms and DmsSpaced are rebuilt, and every other
        // unit is returned unchanged.
        if (string.IsNullOrWhiteSpace(value))
        {
            return value;
        }

        if (units == AngleUnit.Undefined)
        {
            units = MeasurementSettings.GetSharedDefaults().AngleUnit();
        }

        switch (units)
        {
            case AngleUnit.DegDecimal:
                return value + CacheDecoder.LookupString(1405685803);
            case AngleUnit.Dms:
            case AngleUnit.DmsSpaced:
                // The text before '.' becomes the degrees. The next two digits become minutes and
                // the two after that seconds; any remaining digits follow a '.' as fractional
                // seconds. Dms places the first character of each mark string after degrees,
                // minutes and seconds, while DmsSpaced uses spaces and puts nothing after the
                // seconds. For Dms, 12.3045 becomes 12, degree mark, 30, minute mark, 45, second
                // mark, and 12.304512 turns the seconds into 45.12.
                int length = value.Length;
                StringBuilder sb = new StringBuilder();
                int i = 0;
                for (; i < length; i++)
                {
                    if (value[i] == '.')
                    {
                        i++;
                        break;
                    }

                    sb.Append(value[i]);
                }

                sb.Append(units == AngleUnit.Dms ? CacheDecoder.LookupString(1405685803)[0] : ' ');
                if (i < length - 1)
                {
                    sb.Append(value[i++]);
                    sb.Append(value[i++]);
                    sb.Append(units == AngleUnit.Dms ? CacheDecoder.LookupString(1405685795)[0] : ' ');
                    if (i < length - 1)
                    {
                        sb.Append(value[i++]);
                        sb.Append(value[i++]);
                        if (i < length)
                        {
                            sb.Append('.');
                            TextUtil.AppendTail(sb, value, i);
                        }

                        if (units == AngleUnit.Dms)
                        {
                            sb.Append(CacheDecoder.LookupString(1405685814)[0]);
                        }
                    }
                }

                return sb.ToString();
            default:
                return value;
        }
    }

    public GAngle RoundAngle(GAngle value)
    {
        // Converts to the display unit, rounds to the Angle precision and converts back, so the
        // stored angle matches what Format(GAngle) shows.
        return new GAngle((double)GAngle.FromUnit(RoundValue(value.ToUnit(this.formatter.AngleFormat), this.formatter.GetDisplayPrecision(DataType.Angle), DataType.Angle), this.formatter.AngleFormat));
    }

    public GDistance RoundDistance(GDistance value)
    {
        // Same round trip as RoundAngle through the display length unit and the Distance
        // precision.
        return new GDistance(GDistance.FromLength(RoundValue(value.ConvertTo(this.formatter.LengthUnit), this.formatter.GetDisplayPrecision(DataType.Distance), DataType.Distance), this.formatter.LengthUnit));
    }

    /// <summary>
    /// Rounds the value to the given number of digits
    /// </summary>
    public static double RoundValue(double value, int digits, DataType type)
    {
        // Rounding is delegated to the shared converter, so GetCatalog must be able to resolve
        // one; type does not affect the result here.
        return GetCatalog().Round(value, digits);
    }

    public GCoordinate RoundCoordinate(GCoordinate value, int digits)
    {
        // An unset coordinate is logged and returned unchanged. digits of -1 means the display
        // precision of the coordinate's own kind. Only X, Y and Z are rounded; H, B and L are
        // logged and returned unchanged.
        if (value.HasValue() == false)
        {
            Logger.Log(CacheDecoder.LookupString(1405687620));
            return value;
        }

        switch (value.CoordinateKind())
        {
            case GCoordinate.CoordinateType.TypeX:
                return new GCoordinate(value.CoordinateKind(), RoundValue((double)value, digits == -1 ? this.formatter.GetDisplayPrecision(DataType.X) : digits, DataType.X));
            case GCoordinate.CoordinateType.TypeY:
                return new GCoordinate(value.CoordinateKind(), RoundValue((double)value, digits == -1 ? this.formatter.GetDisplayPrecision(DataType.Y) : digits, DataType.Y));
            case GCoordinate.CoordinateType.TypeZ:
                return new GCoordinate(value.CoordinateKind(), RoundValue((double)value, digits == -1 ? this.formatter.GetDisplayPrecision(DataType.Z) : digits, DataType.Z));
            default:
                Logger.Log(CacheDecoder.LookupString(1405687463));
                return value;
        }
    }

    public GHeight RoundHeight(GHeight value)
    {
        // Unset heights are logged and returned unchanged; others round to the Height precision in
        // their stored unit.
        if (value.IsReady() == false)
        {
            Logger.Log(CacheDecoder.LookupString(1405687427));
            return value;
        }

        return new GHeight(RoundValue((double)value, this.formatter.GetDisplayPrecision(DataType.Height), DataType.Height));
    }

    /// <summary>
    /// Applies the numeric prefix offset to the prefix without postfix
    /// </summary>
    private GNumPrefix applyNumPrefOffset(GNumPrefix value, GNumPrefix offset)
    {
        // The offset changes the value only when the shared defaults show the grid, a global
        // prefix exists, the parsed prefix has a value and its suffix is 0. The parsed prefix then
        // takes the offset's suffix; TryParsePrefix passes the provider's global prefix as the
        // offset, the same object the condition checks.
        if (MeasurementSettings.GetSharedDefaults().ShowGrid() && GetPrefixProvider().GetNumPrefix().HasValue() && value.HasValue() && (int)value.GetSuffix() == 0)
        {
            return value.WithSuffix((int)offset.GetSuffix());
        }

        return value;
    }

    #endregion
}
