/*
 * Reads and writes a line-based measurement file through IniFile, and packs colour channels into a
 * 16-bit value. ReadRecord parses the header section into a FileHeader and WriteRecordHeader
 * produces one. ReadMeasurements and WriteMeasurements handle the body: a station line first, then
 * one line per observation. Each observation line carries point keys, measurement keys and an
 * optional visibility flag, read by ParsePoint, ParseMeasData and a direct key scan. All keys and
 * format strings come from CacheDecoder.LookupString, so reader and writer must use the same ids
 * to stay compatible.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Media;
using Zalsatra.Core.BaseTypes;

//load / save helper for simple measurement file
public static class RecordFormat
{
    /// <summary>
    /// int.Parse uses the current culture and throws FormatException or OverflowException on bad
    /// input; it never returns a fallback value.
    /// </summary>
    public static int ParseInt(string str)
    {
        return int.Parse(str);
    }

    /// <summary>
    /// double.Parse follows the current culture, so the decimal separator it accepts depends on the
    /// machine's settings.
    /// </summary>
    public static double ParseDouble(string str)
    {
        return double.Parse(str);
    }

    /// <summary>
    /// Returns null when the header section is missing or the parsed version does not equal the
    /// expected looked-up value. Otherwise it returns a FileHeader filled from whichever known keys
    /// appeared.
    /// </summary>
    public static FileHeader ReadRecord(IniFile file_str)
    {
        FileHeader rtn = new FileHeader();

        // The section check comes before any reading, so a file without it is rejected without
        // consuming lines.
        if (!file_str.HasSection(CacheDecoder.LookupString(1405700709)))
            return null;

        string s;
        ParameterBag head_param;
        // Reads every remaining line of the file, not only the header section; a known key seen
        // again later overwrites the earlier value.
        while ((s = file_str.ReadNextLine()) != null)
        {
            head_param = IniFile.ParseRow(s, null);

            // Rows that ParseRow cannot turn into key/value pairs are skipped rather than ending
            // the read.
            if (head_param == null)
                continue;

            // Keys that match none of the branches are ignored.
            for (int i = 0; i < head_param.GetCount(); i++)
            {
                if (head_param.GetKey(i) == CacheDecoder.LookupString(1405689376))
                {
                    rtn.FileVersion = head_param.GetValue(i);
                }
                else if (head_param.GetKey(i) == CacheDecoder.LookupString(1405689394))
                {
                    rtn.ProjCode = head_param.GetValue(i);
                }
                else if (head_param.GetKey(i) == CacheDecoder.LookupString(1405689351))
                {
                    rtn.ProjName = head_param.GetValue(i);
                }
                else if (head_param.GetKey(i) == CacheDecoder.LookupString(1405704876))
                {
                    rtn.CreateTime = head_param.GetValue(i);
                }
                else if (head_param.GetKey(i) == CacheDecoder.LookupString(1405702974))
                {
                    rtn.ModifyTime = head_param.GetValue(i);
                }
                else if (head_param.GetKey(i) == CacheDecoder.LookupString(1405689444))
                {
                    rtn.FileTag = head_param.GetValue(i);
                }
                else if (head_param.GetKey(i) == CacheDecoder.LookupString(1405689370))
                {
                    rtn.ExportTime = head_param.GetValue(i);
                }
                else if (head_param.GetKey(i) == CacheDecoder.LookupString(1405689423))
                {
                    // A non-numeric export code leaves ExportCode at its default instead of
                    // failing the whole header.
                    if (int.TryParse(head_param.GetValue(i), out int res))
                        rtn.ExportCode = res;
                }
            }
        }

        // The version gate is checked after the whole loop, so a matching version anywhere in the
        // file is enough.
        if (rtn.FileVersion == CacheDecoder.LookupString(1405706637))
            return rtn;

        return null;
    }

    /// <summary>
    /// Always returns true. The version line is written with only the key as its format argument,
    /// while ProjCode and ProjName are written even when empty.
    /// </summary>
    public static bool WriteRecordHeader(IniFile file_str, FileHeader header_info)
    {
        file_str.WriteSection(CacheDecoder.LookupString(1405700709));

        file_str.WriteLine(string.Format(CacheDecoder.LookupString(1405689471),
            CacheDecoder.LookupString(1405689376))
            );

        file_str.WriteLine(string.Format(CacheDecoder.LookupString(1405706046),
            CacheDecoder.LookupString(1405689394),
            header_info.ProjCode)
            );

        file_str.WriteLine(string.Format(CacheDecoder.LookupString(1405706046),
            CacheDecoder.LookupString(1405689351),
            header_info.ProjName)
            );

        // CreateTime and ExportTime are written only when non-empty, and ExportCode only when
        // above zero, so ReadRecord leaves those fields unset on reload.
        if (!string.IsNullOrEmpty(header_info.CreateTime))
        {
            file_str.WriteLine(string.Format(CacheDecoder.LookupString(1405706046),
                CacheDecoder.LookupString(1405704876),
                header_info.CreateTime)
                );
        }

        if (header_info.ExportCode > 0)
        {
            file_str.WriteLine(string.Format(CacheDecoder.LookupString(1405706046),
                CacheDecoder.LookupString(1405689423),
                header_info.ExportCode)
                );
        }

        if (!string.IsNullOrEmpty(header_info.ExportTime))
        {
            file_str.WriteLine(string.Format(CacheDecoder.LookupString(1405706046),
                CacheDecoder.LookupString(1405689370),
                header_info.ExportTime)
                );
        }

        // The clock is read once so that the date and time lines come from the same instant.
        DateTime now = DateTime.Now;

        // The date goes under the key ReadRecord stores into ModifyTime. Month and day are padded
        // with a looked-up numeric format; for example, March 5 formats its month and day through
        // that same format.
        file_str.WriteLine(string.Format(CacheDecoder.LookupString(1405689433),
            CacheDecoder.LookupString(1405702974),
            now.Year,
            now.Month.ToString(CacheDecoder.LookupString(1405689255)),
            now.Day.ToString(CacheDecoder.LookupString(1405689255)))
            );

        // The time of day is written under the key that ReadRecord stores into FileTag.
        file_str.WriteLine(string.Format(CacheDecoder.LookupString(1405689272),
            CacheDecoder.LookupString(1405689444),
            now.Hour,
            now.Minute.ToString(CacheDecoder.LookupString(1405689255)),
            now.Second.ToString(CacheDecoder.LookupString(1405689255)))
            );

        return true;
    }

    /// <summary>
    /// Builds one line: the point id first in Short form, then each of the three coordinates only
    /// when the point has it, then the precision only when ValidationRules reports it as set.
    /// </summary>
    public static string FormatPoint(GPoint bp)
    {
        StringBuilder sb = new StringBuilder(string.Format(CacheDecoder.LookupString(1405700675), GeometryFactory.GetFormatter().Format(bp.PntId(), ValueFormatter.FormatOptions.Short)));

        if (bp.HasCoordinateA())
        {
            sb.Append(string.Format(CacheDecoder.LookupString(1405689222),
                GeometryFactory.GetFormatter().Format(bp.GetCoordinateA())));
        }

        if (bp.HasCoordinateB())
        {
            sb.Append(string.Format(CacheDecoder.LookupString(1405689243),
                GeometryFactory.GetFormatter().Format(bp.GetCoordinateB())));
        }

        if (bp.HasCoordinateC())
        {
            sb.Append(string.Format(CacheDecoder.LookupString(1405689320),
                GeometryFactory.GetFormatter().Format(bp.GetCoordinateC())));
        }

        if (ValidationRules.IsPrecisionSet(bp.GetPrecision()))
        {
            sb.Append(string.Format(CacheDecoder.LookupString(1405700540),
                bp.GetPrecision()));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Fills the supplied bp in place and returns that same instance. It returns null only when
    /// ParseRow yields nothing. str_prcode_out is passed straight to ParseRow.
    /// </summary>
    public static GPoint ParsePoint(string str, GPoint bp, string str_prcode_out)
    {
        ParameterBag param_all = IniFile.ParseRow(str, str_prcode_out);
        if (param_all == null)
            return null;

        // Keys are compared one by one against looked-up names. Unknown keys are skipped, and a
        // repeated key overwrites the earlier value.
        for (int i = 0; i < param_all.GetCount(); i++)
        {
            if (param_all.GetKey(i) == CacheDecoder.LookupString(1405699596))
            {
                bp.SetPntId(GeometryFactory.GetFormatter().ParsePointId(param_all.GetValue(i), ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405707203))
            {
                bp.SetX(GeometryFactory.GetFormatter().ParseCoordinate(
                    GCoordinate.CoordinateType.TypeX,
                    param_all.GetValue(i),
                    ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405699590))
            {
                bp.SetY(GeometryFactory.GetFormatter().ParseCoordinate(
                    GCoordinate.CoordinateType.TypeY,
                    param_all.GetValue(i),
                    ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405701194))
            {
                bp.SetZ(GeometryFactory.GetFormatter().ParseCoordinate(
                    GCoordinate.CoordinateType.TypeZ,
                    param_all.GetValue(i),
                    ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405699614))
            {
                bp.SetPrecision(GeometryFactory.GetFormatter().ParsePrecision(param_all.GetValue(i), ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405689341))
            {
                bp.SetOrigin(GeometryFactory.GetFormatter().ParseOrigin(param_all.GetValue(i), ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405705208))
            {
                // The point code is set by a direct cast from the raw string value, with no
                // formatter parsing.
                bp.SetPntCode((GPntCode)param_all.GetValue(i));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405689330))
            {
                // These three coordinate keys and the precision key below write into the secondary
                // geometry returned by bp, not into bp's own coordinates.
                bp.GetSecondaryGeometry().SetX(GeometryFactory.GetFormatter().ParseCoordinate(
                           GCoordinate.CoordinateType.TypeX,
                           param_all.GetValue(i),
                           ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405689287))
            {
                bp.GetSecondaryGeometry().SetY(GeometryFactory.GetFormatter().ParseCoordinate(
                           GCoordinate.CoordinateType.TypeY,
                           param_all.GetValue(i),
                           ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405689300))
            {
                bp.GetSecondaryGeometry().SetZ(GeometryFactory.GetFormatter().ParseCoordinate(
                           GCoordinate.CoordinateType.TypeZ,
                           param_all.GetValue(i),
                           ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405689129))
            {
                bp.GetSecondaryGeometry().SetPrecision(GeometryFactory.GetFormatter().ParsePrecision(
                           param_all.GetValue(i),
                           ValueFormatter.ParseOptions.Default));
            }
        }

        return bp;
    }

    /// <summary>
    /// Convenience overload that parses into a new GPoint created with no creation options.
    /// </summary>
    public static GPoint ParsePoint(string str, string str_prcode_out)
    {
        GPoint bp = new GPoint(GDataObject.CreationOptions.None);
        return ParsePoint(str, bp, str_prcode_out);
    }

    /// <summary>
    /// The id always comes first. Each angle, the distance and each height is appended only when
    /// present, with the target height written before the height difference.
    /// </summary>
    public static string FormatMeasData(GMeasData md)
    {
        StringBuilder sb = new StringBuilder(string.Format(CacheDecoder.LookupString(1405689145), GeometryFactory.GetFormatter().Format(md.PntId(), ValueFormatter.FormatOptions.Short)));

        if (md.HasHzAngle())
        {
            sb.Append(string.Format(CacheDecoder.LookupString(1405689096),
                GeometryFactory.GetFormatter().Format(md.GetHzAngle())));
        }

        if (md.HasZenithAngle())
        {
            sb.Append(string.Format(CacheDecoder.LookupString(1405689118),
                GeometryFactory.GetFormatter().Format(md.GetZenithAngle())));
        }

        if (md.HasDistance())
        {
            sb.Append(string.Format(CacheDecoder.LookupString(1405699477),
                GeometryFactory.GetFormatter().Format(md.GetDistance())));
        }

        if (md.HasTargetHeight())
        {
            sb.Append(string.Format(CacheDecoder.LookupString(1405689198),
                GeometryFactory.GetFormatter().Format(md.GetTargetHeight())));
        }

        if (md.HasHeightDifference())
        {
            sb.Append(string.Format(CacheDecoder.LookupString(1405689208),
                GeometryFactory.GetFormatter().Format(md.GetHeightDifference())));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Builds a new GMeasData from one row. Angles, distance and heights are each set only when
    /// their key is present.
    /// </summary>
    public static GMeasData ParseMeasData(string str)
    {
        ParameterBag param_all = IniFile.ParseRow(str, null);
        if (param_all == null)
            return null;

        GMeasData rtn = new GMeasData();

        for (int i = 0; i < param_all.GetCount(); i++)
        {
            if (param_all.GetKey(i) == CacheDecoder.LookupString(1405689166))
            {
                rtn.SetPntId(GeometryFactory.GetFormatter().ParsePointId(param_all.GetValue(i), ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405689153))
            {
                rtn.SetHzAngle(GeometryFactory.GetFormatter().ParseAngle(
                    param_all.GetValue(i),
                    ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405689178))
            {
                rtn.SetZenithAngle(GeometryFactory.GetFormatter().ParseAngle(
                    param_all.GetValue(i),
                    ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405699601))
            {
                rtn.SetDistance(GeometryFactory.GetFormatter().ParseDistance(
                    param_all.GetValue(i),
                    ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405689005))
            {
                rtn.SetTargetHeight(GeometryFactory.GetFormatter().ParseHeight(
                    param_all.GetValue(i),
                    ValueFormatter.ParseOptions.Default));
            }
            else if (param_all.GetKey(i) == CacheDecoder.LookupString(1405703094))
            {
                rtn.SetHeightDifference(GeometryFactory.GetFormatter().ParseHeight(
                    param_all.GetValue(i),
                    ValueFormatter.ParseOptions.Default));
            }
        }

        // A row that parsed but carries no assigned point number is rejected with null, so the id
        // key is effectively required.
        if (!rtn.PntId().IsNumberAssigned())
            return null;

        return rtn;
    }

    /// <summary>
    /// Loads a station and its observations into proj, replacing what it held. Returns false when
    /// the file has no line left or the first line does not parse as a point. In both cases proj
    /// has already been reset.
    /// </summary>
    internal static bool ReadMeasurements(IniFile file_str, StationAdjustment proj)
    {
        // The reset runs before any reading, so a failed load leaves proj emptied rather than
        // holding its previous data.
        proj.Reset2();

        string s = file_str.ReadNextLine();
        if (s == null)
            return false;

        // The first remaining line is always taken as the station.
        proj.SetStation(ParsePoint(s, null));
        if (proj.GetStation() == null)
            return false;

        // Every following line becomes one observation, up to the end of the file.
        while ((s = file_str.ReadNextLine()) != null)
        {
            // The same line is parsed three times: as a point, as measurement data and as raw
            // parameters for the visibility flag.
            MeasureErrorState e = new MeasureErrorState();
            e.SetPoint(ParsePoint(s, null));
            e.SetMeasData(ParseMeasData(s));

            ParameterBag param_all = IniFile.ParseRow(s, null);
            for (int i = 0; i < param_all.GetCount(); i++)
            {
                if (param_all.GetKey(i) == CacheDecoder.LookupString(1405704274))
                {
                    // AllVisible becomes false only when the value equals this looked-up string;
                    // any other value makes it true. Without the key, it keeps whatever
                    // MeasureErrorState sets on construction.
                    e.AllVisible = param_all.GetValue(i) != CacheDecoder.LookupString(1405699136);
                }
            }

            proj.AddObservation(e);
        }

        return true;
    }

    /// <summary>
    /// Writes the body in the order ReadMeasurements reads it: the station line first, if there is
    /// one, then one line per observation. Always returns true.
    /// </summary>
    internal static bool WriteMeasurements(IniFile file_str, StationAdjustment proj)
    {
        string s;
        if (proj.GetStation() != null)
        {
            s = FormatPoint(proj.GetStation());
            file_str.WriteLine(s);
        }

        foreach (MeasureErrorState medatap in proj.Observations)
        {
            // The point and the measurement parts of an observation share one line, joined by a
            // looked-up separator, so that ReadMeasurements can parse both from the same row.
            s = FormatPoint(medatap.Point()) + CacheDecoder.LookupString(1405707037) + FormatMeasData(medatap.GetMeasData());
            // A suffix is appended only for observations that are not all visible; visible ones
            // carry no flag at all.
            if (!medatap.AllVisible)
                s += CacheDecoder.LookupString(1405706178);
            file_str.WriteLine(s);
        }

        return true;
    }
}


/// <summary>
/// With Pack = 1 the two ushort fields take 4 bytes, laid out in declaration order, colour value
/// first.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)] // never reorganize the struct's memory layout
internal struct Rgb565Pixel
{
    /// <summary>
    /// Red is in bits 11–15 (5 bits), green in bits 5–10 (6 bits) and blue in bits 0–4 (5 bits).
    /// For example, 0xFFFF gives red 31, green 63 and blue 31.
    /// </summary>
    private ushort _RGB565;
    /// <summary>
    /// Only occupies space; no method reads or writes it.
    /// </summary>
    private readonly ushort _padding;

    internal byte GetRed()
    {
        // Shifting right by 11 and masking with 31 isolates the top five bits.
        return (byte)((this._RGB565 >> 11) & 31);
    }

    internal void SetRed(byte value)
    {
        // 63488 is 0xF800, the red bit mask, which is cleared before the new value is ORed in. The
        // value is not masked, so it must stay within 0–31. For example, SetRed(10) on zero gives
        // 10 << 11 = 20480.
        this._RGB565 = (ushort)((this._RGB565 & (~63488)) | (value << 11));
    }

    internal byte GetGreen()
    {
        // Green uses a 6-bit mask (63), so it ranges 0–63, unlike red and blue.
        return (byte)((this._RGB565 >> 5) & 63);
    }

    internal void SetGreen(byte value)
    {
        // 2016 is 0x07E0, the green bit mask. The value must stay within 0–63, or it spills into
        // the red bits.
        this._RGB565 = (ushort)((this._RGB565 & (~2016)) | (value << 5));
    }

    internal byte GetBlue()
    {
        // Blue needs no shift because it occupies the lowest five bits.
        return (byte)((this._RGB565) & 31);
    }

    internal void SetBlue(byte value)
    {
        // Clears the low five bits and ORs in the value unshifted, so values above 31 would alter
        // green.
        this._RGB565 = (ushort)((this._RGB565 & (~31)) | value);
    }
}
