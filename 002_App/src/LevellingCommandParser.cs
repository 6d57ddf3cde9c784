/*
 * Parses lines of levelling input into the import state held by a DocumentState. ParseLine routes
 * each line to one of two readers: ApplyTokens reads space-separated name and value fields, and
 * ApplyPairs reads adjacent fields split on a delimiter. Both store point IDs, height differences
 * and distances through the FieldParserBase helpers, then run the state's point-mode callback once
 * a point ID is ready. GetItems describes this parser as a single cached archive entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zalsatra.Core.BaseTypes;
using static Zalsatra.Core.Data.DataSource.GDataSource;

/// <summary>
/// 水準入力の解析
/// </summary>
public sealed class LevellingCommandParser : FieldParserBase, IRepository
{
    /// <summary>
    /// Line layouts that ParseLine can switch between.
    /// </summary>
    private enum InputFormat
    {
        Tokens = 0,
        Pairs = 1,
    }

    public LevellingCommandParser()
    {
    }

    /// <summary>
    /// One reader is shared by both Apply methods, so each method sets its own separator before
    /// splitting.
    /// </summary>
    private readonly TextParser strReader = new TextParser();

    /// <summary>
    /// Starts as Pairs and only ever moves to Tokens, so the mode sticks for every later line
    /// parsed by this instance.
    /// </summary>
    private InputFormat format = InputFormat.Pairs;

    /// <summary>
    /// Static cache built by the first GetItems call and shared by every instance.
    /// </summary>
    private static List<ArchiveEntry> TypeListVar;

    /// <summary>
    /// Shared identity that GetItems binds into its archive entry.
    /// </summary>
    public static readonly UniqueId Defaults = new UniqueId();

    /// <summary>
    /// 測定引数の形成
    /// </summary>
    public List<ArchiveEntry> GetItems()
    {
        // Every call returns the same list object, so a caller that changes it changes it for all
        // later calls.
        if (TypeListVar == null)
        {
            List<ArchiveEntry> Lists = new List<ArchiveEntry>();

            {
                ArchiveEntry t = new ArchiveEntry();
                t.SetContentsType(DataContentsTypes.Levelling);
                t.SetFlags(FieldDescriptor.ColumnFlags.Input | FieldDescriptor.ColumnFlags.Text);
                t.SetDataKind(MeasurementImporter2.ImportMode.Text);
                t.SetSegments(new FileExtension[] { (FileExtension)CacheDecoder.LookupString(1405647350) });
                t.SetPrefix(ResourceStrings.ResourceText115());
                t.SetBinding(Defaults);
                t.SetContent(CacheDecoder.LookupString(1405647305));
                t.SetIndex(31010);
                t.SetShowInBatchInterfaces(true);
                Lists.Add(t);
            }

            TypeListVar = Lists;
        }

        return TypeListVar;
    }

    /// <summary>
    /// 入力支援
    /// </summary>
    public MeasurementImporter2.ImportStatus ApplyTokens(string aStr, DocumentState ammg)
    {
        // Blank input returns Ok without touching the import state.
        if (string.IsNullOrWhiteSpace(aStr))
            return MeasurementImporter2.ImportStatus.Ok;

        ImportState state = ammg.GetSettings();

        strReader.SetWhitespace(CacheDecoder.LookupString(1405698156));
        strReader.SplitFields(aStr);

        string name;
        string value;

        foreach (string s in strReader.GetFields())
        {
            string t = s.Trim();
            // The delimiter tested here is the same looked-up string that ApplyPairs uses as its
            // field separator.
            if (!t.Contains(CacheDecoder.LookupString(1405707080)))
                continue;
            // Because t is already trimmed, this skips only fields with no inner space, which
            // cannot be split into a name and a value.
            if ((t.IndexOf(' ') < 1)) continue;

            {
                name = StringExtensions.Left(t, t.IndexOf(' ')).Trim();
                // The name is the text before the first space, and the value is the rest, trimmed
                // and cut off before the delimiter.
                value = StringExtensions.SubstringBefore(t.Substring(t.IndexOf(' ')).Trim(), CacheDecoder.LookupString(1405707080));
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(value))
                    continue;
            }

            // Orientation is reset first and turned on only by leading '#' marks.
            if (name == CacheDecoder.LookupString(1405647318) || name == CacheDecoder.LookupString(1405647144) || name == CacheDecoder.LookupString(1405647138))
            {
                state.GetPrimaryMeasData().GetMeasData().SetOrientation(false);
                // Each pass strips one '#' and trims, so "# #P1" becomes "P1" with orientation
                // set.
                while (value.Length > 0 && value[0] == '#')
                {
                    state.GetPrimaryMeasData().GetMeasData().SetOrientation(true);
                    value = value.Substring(1).Trim();
                }

                // A failed read stops the line, but fields handled earlier in the same line stay
                // applied to the state.
                if (!ReadPointId(value, ammg, ValueFormatter.ParseOptions.PointId))
                    return MeasurementImporter2.ImportStatus.InvalidValue;
            }
            else if (name == CacheDecoder.LookupString(1405647163))
            {
                GHeight Hi;
                // The height is parsed into a local first, so a bad value leaves the stored back
                // value unchanged.
                if (!TryParseHeightDifferenceOut(value, out Hi, ammg, ValueFormatter.ParseOptions.Measurement))
                    return MeasurementImporter2.ImportStatus.InvalidValue;

                state.GetPrimaryMeasData().GetMeasData().SetLevellingBack(Hi);
            }
            else if (name == CacheDecoder.LookupString(1405647116))
            {
                GHeight Fs;
                if (!TryParseHeightDifferenceOut(value, out Fs, ammg, ValueFormatter.ParseOptions.Measurement))
                    return MeasurementImporter2.ImportStatus.InvalidValue;

                state.GetPrimaryMeasData().GetMeasData().SetLevellingForward(Fs);
            }
            else if (name == CacheDecoder.LookupString(1405647109))
            {
                GHeight Bs;
                if (!TryParseHeightDifferenceOut(value, out Bs, ammg, ValueFormatter.ParseOptions.Measurement))
                    return MeasurementImporter2.ImportStatus.InvalidValue;

                state.GetPrimaryMeasData().GetMeasData().SetLevellingSide(Bs);
            }
            else if (name == CacheDecoder.LookupString(1405707051) || name == CacheDecoder.LookupString(1405645505))
            {
                // Either of the two names is accepted, and a successful parse also marks the
                // distance as horizontal.
                if (!TryParseDistanceToJob(value, ammg, ValueFormatter.ParseOptions.Measurement))
                    return MeasurementImporter2.ImportStatus.InvalidValue;

                state.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_HORIZONTAL);
            }
        }

        // This runs after every line, so the station ID takes whatever point ID the state holds,
        // even if this line had none.
        state.GetPrimaryMeasData().GetMeasData().SetStationId(state.GetPrimaryMeasData().GetMeasData().PntId().GetTypedItem());
        // A false result from the point-mode callback aborts the import.
        if (state.GetPrimaryMeasData().GetMeasData().PntId().IsReady() && !state.GetPointMode().Invoke(ammg, null))
            return MeasurementImporter2.ImportStatus.Aborted;

        return MeasurementImporter2.ImportStatus.Ok;
    }

    public MeasurementImporter2.ImportStatus ApplyPairs(string aStr, DocumentState ammg)
    {
        if (string.IsNullOrWhiteSpace(aStr))
            return MeasurementImporter2.ImportStatus.Ok;

        ImportState state = ammg.GetSettings();
        // The station flag is cleared for each line and set again only when the station name
        // appears.
        state.GetPrimaryMeasData().GetMeasData().SetStation(false);

        strReader.SetWhitespace(CacheDecoder.LookupString(1405707080));
        strReader.SplitFields(aStr);
        // At least two fields are needed, because field 1 is always read as the point ID.
        if (strReader.FieldCount() < 2)
            return MeasurementImporter2.ImportStatus.MissingFields;

        if (!ReadPointId(strReader.GetFields()[1], ammg, ValueFormatter.ParseOptions.PointId))
            return MeasurementImporter2.ImportStatus.InvalidValue;

        // The pairs overlap: with fields a, b, c the loop reads (a, b) and then (b, c), so each
        // field serves as both the value of one pair and the name of the next. Names here are
        // compared without regard to case.
        for (int i = 1; i < strReader.FieldCount(); i++)
        {
            string name = strReader.GetFields()[i - 1];
            string value = strReader.GetFields()[i];

            // Returning here skips the remaining fields and the point-mode callback.
            if (StringExtensions.EqualsIgnoreCase(name, CacheDecoder.LookupString(1405645312)))
            {
                state.GetPrimaryMeasData().GetMeasData().SetStation(true);
                return MeasurementImporter2.ImportStatus.Ok;
            }
            if (StringExtensions.EqualsIgnoreCase(name, CacheDecoder.LookupString(1405647163)))
            {
                GHeight Hi;
                if (!TryParseHeightDifferenceOut(value, out Hi, ammg, ValueFormatter.ParseOptions.Measurement))
                    return MeasurementImporter2.ImportStatus.InvalidValue;

                state.GetPrimaryMeasData().GetMeasData().SetLevellingBack(Hi);
            }
            if (StringExtensions.EqualsIgnoreCase(name, CacheDecoder.LookupString(1405647116)))
            {
                GHeight Fs;
                if (!TryParseHeightDifferenceOut(value, out Fs, ammg, ValueFormatter.ParseOptions.Measurement))
                    return MeasurementImporter2.ImportStatus.InvalidValue;

                state.GetPrimaryMeasData().GetMeasData().SetLevellingForward(Fs);
            }
            if (StringExtensions.EqualsIgnoreCase(name, CacheDecoder.LookupString(1405647109)))
            {
                GHeight Bs;
                if (!TryParseHeightDifferenceOut(value, out Bs, ammg, ValueFormatter.ParseOptions.Measurement))
                    return MeasurementImporter2.ImportStatus.InvalidValue;

                state.GetPrimaryMeasData().GetMeasData().SetLevellingSide(Bs);
            }
            if (StringExtensions.EqualsIgnoreCase(name, CacheDecoder.LookupString(1405645505)))
            {
                if (!TryParseDistanceToJob(value, ammg, ValueFormatter.ParseOptions.Measurement))
                    return MeasurementImporter2.ImportStatus.InvalidValue;

                state.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_HORIZONTAL);
            }
        }

        if (state.GetPrimaryMeasData().GetMeasData().PntId().IsReady() && !state.GetPointMode().Invoke(ammg, null))
            return MeasurementImporter2.ImportStatus.Aborted;

        return MeasurementImporter2.ImportStatus.Ok;
    }

    public override MeasurementImporter2.ImportStatus ParseLine(string aStr, DocumentState ammg)
    {
        if (aStr == null)
            return MeasurementImporter2.ImportStatus.Ok;

        // A line containing the marker switches this instance to token mode for good.
        if (format == InputFormat.Tokens || aStr.Contains(CacheDecoder.LookupString(1405647134)))
        {
            format = InputFormat.Tokens;
            return ApplyTokens(aStr, ammg);
        }

        return ApplyPairs(aStr, ammg);
    }
}
