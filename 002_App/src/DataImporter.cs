/*
 * Imports survey measurements from text in two ways. FindItemByRef reads a stream of
 * underscore-separated fields and builds each point from an id, a measurement field, a code field
 * and a signal height field, committing it through GetPointMode. ParseLine handles one row at a
 * time: coordinate rows become points at once, while polar rows start with a keyword that selects
 * station, target, orientation, angle, code or offset handling. In ParseLine, hasPoint and
 * hasAngle carry a target across rows until it is committed. GetItems describes the three import
 * kinds this class offers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using ImportStatus = MeasurementImporter2.ImportStatus;
using ParseOptions = ValueFormatter.ParseOptions;

public sealed class DataImporter : FieldParserBase, IRepository
{
    ////
    public static readonly UniqueId PolarDistanceSource = new UniqueId();
    public static readonly UniqueId CoordsSource = new UniqueId();
    public static readonly UniqueId PolarSlopeSource = new UniqueId();
    ////

    private static List<ArchiveEntry> supportedTypes;
    /// <summary>
    /// Numeric tokens from the most recent SplitValues call, read by FindItemByRef by position;
    /// every slot is reset to null at the start of each split.
    /// </summary>
    private string[] fieldValues = new string[10];
    ////
    private readonly TextParser parser = new TextParser();
    ////
    private bool hasPoint = false;
    /// <summary>
    /// Together with hasPoint, records that ParseLine has read a target id and a horizontal angle
    /// that are not yet committed; a point is committed only when both are set, at the next
    /// station, target or orientation keyword or at ReadMode.End.
    /// </summary>
    private bool hasAngle = false;

    ////
    public List<ArchiveEntry> GetItems()
    {
        // Built on the first call and cached in the static supportedTypes, so later calls and
        // every instance return the same list object.
        if (supportedTypes == null)
        {
            List<ArchiveEntry> list = new List<ArchiveEntry>();
            // Polar entry with standard import mode and the Polar column flag, bound to
            // PolarDistanceSource.
            ArchiveEntry entry = new ArchiveEntry();
            entry.SetContentsType(GDataSource.DataContentsTypes.Polar);
            entry.SetFlags(FieldDescriptor.ColumnFlags.Import | FieldDescriptor.ColumnFlags.Polar);
            entry.SetDataKind(MeasurementImporter2.ImportMode.Standard);
            // All three entries use the same looked-up extension, so they differ only by content
            // type, flags, data kind, binding, text and index.
            entry.SetSegments(new FileExtension[]
                    {
                        (FileExtension)CacheDecoder.LookupString(1405719927)
                    });
            entry.SetPrefix(ResourceStrings.ResourceText131());
            entry.SetBinding(PolarDistanceSource);
            entry.SetContent(CacheDecoder.LookupString(1405646681));
            entry.SetIndex(16010);
            entry.SetEnabled(true);
            list.Add(entry);

            // Coordinate entry; it carries only the Import flag, without the Polar flag.
            entry = new ArchiveEntry();
            entry.SetContentsType(GDataSource.DataContentsTypes.Coords);
            entry.SetFlags(FieldDescriptor.ColumnFlags.Import);
            entry.SetDataKind(MeasurementImporter2.ImportMode.Standard);
            entry.SetSegments(new FileExtension[]
                    {
                        (FileExtension)CacheDecoder.LookupString(1405719927)
                    });
            entry.SetPrefix(ResourceStrings.ResourceText042());
            entry.SetBinding(CoordsSource);
            entry.SetContent(CacheDecoder.LookupString(1405646503));
            entry.SetIndex(16020);
            entry.SetEnabled(true);
            list.Add(entry);

            // Second polar entry, which differs from the first by the Slope data kind and its
            // PolarSlopeSource binding.
            entry = new ArchiveEntry();
            entry.SetContentsType(GDataSource.DataContentsTypes.Polar);
            entry.SetFlags(FieldDescriptor.ColumnFlags.Import | FieldDescriptor.ColumnFlags.Polar);
            entry.SetDataKind(MeasurementImporter2.ImportMode.Slope);
            entry.SetSegments(new FileExtension[]
                    {
                        (FileExtension)CacheDecoder.LookupString(1405719927)
                    });
            entry.SetPrefix(ResourceStrings.ResourceText130());
            entry.SetBinding(PolarSlopeSource);
            entry.SetContent(CacheDecoder.LookupString(1405646477));
            entry.SetIndex(16030);
            entry.SetEnabled(true);
            list.Add(entry);

            supportedTypes = list;
        }
        return supportedTypes;
    }

    ///
    private static bool ReadLine(DocumentState state, LineBuffer buffer)
    {
        // Returns false only at end of input. A line that is empty once its framing is removed, or
        // has 4 or fewer characters left, returns true and appends nothing, as does an empty raw line.
        string strLine = state.GetFile().ReadLine();
        if (strLine == null)
            return false;
        // Each raw line is recorded in the settings before any stripping, including lines that end
        // up adding nothing to the buffer.
        state.GetSettings().AddPoint(strLine);
        state.GetSettings().AddLine(strLine);
        int m1 = 0;
        if (strLine.Length > 0)
        {
            // A leading control character 2 (STX) is dropped.
            if (strLine[m1] == (char)2)
                strLine = strLine.Substring(1);
            // Checked again because a line made only of that start character is empty now, and the
            // next index would be out of range.
            if(String.IsNullOrEmpty(strLine))
                return true;
            // A trailing control character 3 (ETX) is dropped.
            if (strLine[strLine.Length-1] == (char)3)
                strLine = StringExtensions.Left(strLine, (strLine.Length - 1));
            if (strLine.Length <= 4)
                return true;

            // The last four remaining characters are cut off and the rest is appended with no
            // separator, so consecutive lines form one continuous text; for example "ab_cdWXYZ"
            // adds "ab_cd".
            strLine = StringExtensions.Left(strLine, (strLine.Length - 4));
            buffer.Text.Append(strLine);

        }

        return true;
    }

    ///
    private static string StripPrefix(string field)
    {
        // Null comes back as null, so ReadField must not pass null; it passes the text before an
        // underscore, which is never null.
        if (field == null)
            return field;
        // Everything up to and including the first backtick is removed; a field with no backtick,
        // or whose first backtick is its last character, is returned unchanged. Example: "12`ABC"
        // gives "ABC".
        int i = field.IndexOf('`');
        if (i < 0)
            return field;
        if (i >= field.Length - 1)
            return field;
        string s;
        // When the field started with a single quote, a looked-up string is put in front of the
        // remainder instead of the quote being lost with the removed part.
        if (field[0] == '\'')
            s = CacheDecoder.LookupString(1405706470) + field.Substring(i + 1);
        else
            s = field.Substring(i + 1);
        return s;
    }

    // Get Field
    private string ReadField(DocumentState state, LineBuffer buffer)
    {
        int i = 0;
        string strField;
        do
        {
            // Each attempt scans the buffer from its start for the next underscore.
            i = 0;
            strField = null;
            while (true)
            {
                // Keeps at least 80 characters buffered so that a field split across input lines
                // is joined. Lines are read until enough text is buffered or the input ends, so the
                // end of input shows up only as an empty buffer.
                while (buffer.Text.Length < 80 && ReadLine(state, buffer))
                    ;
                // Refilling stops at end of input, so an empty buffer here means all input has
                // been used.
                if (buffer.Text.Length <= 0)
                    return null;
                //
                if (i >= buffer.Text.Length)
                    return null;
                // If the scan reaches the end of the buffered text without an underscore, null is
                // returned, so text after the last underscore is never returned as a field.
                if (i < buffer.Text.Length && buffer.Text[i] == '_')
                    break;
                i++;
            }
            // The field is the text before the underscore; removing i + 1 characters also drops
            // the underscore itself.
            strField = buffer.Text.ToString(0, i);
            buffer.Text.Remove(0, i + 1);
            strField = StripPrefix(strField);
            i = strField.Length;
            int k = 0;
            for (; k < i; k++)
            {
                if (strField[k] != ' ') break;
            }
            // A field that is empty or all spaces gets i = 0, and the loop condition then discards
            // it, as it does a field equal to a looked-up marker string, and reads the next one.
            if (k >= i) i = 0;
        }
        while ((i <= 0) || (strField == CacheDecoder.LookupString(1405699485)));

        if (i > 0)
            return strField;
        else
            return null;
    }

    ///
    private int SplitValues(string text)
    {
        // All 10 slots are cleared so that slots beyond this split's count read as null.
        int m = 0;
        for (m = 0; m < 10; m++)
            fieldValues[m] = null;
        m = 0;
        int i = 0;
        while(i < text.Length)
        {
            // At most 10 tokens are kept; any further text is ignored.
            if (m >= 10) break;
            StringBuilder s = new StringBuilder();

            // Skips any characters that are neither digits nor '-', such as the leading key
            // character FindItemByRef leaves in the text.
            while (i < text.Length && text[i] != '-')
            {
                if (text[i] >= '0' && text[i] <= '9')
                    break;
                i++;
            }
            // Collects digits and minus signs, and stops before a '-' that follows, so "123-456"
            // does not merge into one token.
            while (i < text.Length && (text[i]=='-' || (text[i] >= '0' && text[i] <= '9')))
            {
                s.Append(text[i++]);
                if (i < text.Length && text[i] == '-')
                    break;
            }
            // Gestione del segno negativo per le verticali
            if (i < text.Length && (text[i] == '-'))
                s.Append(text[i]);
            //
            i++;
            fieldValues[m++] = s.ToString();
        }
        // The count of tokens stored, which FindItemByRef compares with each layout's minimum.
        return m;
    }

    ///
    private bool ParseOffsets(string text, DocumentState state)
    {
        // Position of the next offset: 0 is the length offset, 1 the side offset, 2 the height;
        // tokens beyond the third are parsed but not stored.
        int i = 0;
        int p = 0;
        StringBuilder s = new StringBuilder();
        while (p < text.Length)
        {
            while (p < text.Length && text[p] == ' ')
                p++;
            if (p >= text.Length)
                return true;
            s.Clear();
            int k = 0;
            // A token ends at a space, at end of text, or where a '.' is followed by another '.',
            // so each dot in a run such as ".." becomes its own token.
            while (p < text.Length)
            {
                s.Append(text[p]);
                p++;
                if (p >= text.Length || text[p] == ' ' || (s[k] == '.' && text[p] == '.'))
                    break;
                k++;
            }
            // A token equal to a looked-up placeholder string leaves that offset unchanged and
            // moves to the next position.
            if (s.ToString() == CacheDecoder.LookupString(1405703273))
                i++;
            else
            {
                double val;
                // A token that does not parse returns false at once, but offsets stored from
                // earlier tokens stay set.
                if (TryParseDouble(s.ToString(), out val, state, ParseOptions.Default) == false)
                    return false;
                switch (i)
                {
                    case 0:
                        // Each case rebuilds DistanceData from the current values, replacing one
                        // component and keeping the other two.
                        state.GetSettings().GetPrimaryMeasData().SetDistances(new DistanceData((GDistance)val, state.GetSettings().GetPrimaryMeasData().GetDistances().GetSideOffset(), state.GetSettings().GetPrimaryMeasData().GetDistances().GetHeight()));
                        break;
                    case 1:
                        state.GetSettings().GetPrimaryMeasData().SetDistances(new DistanceData(state.GetSettings().GetPrimaryMeasData().GetDistances().GetLengthOffset(), (GDistance)val, state.GetSettings().GetPrimaryMeasData().GetDistances().GetHeight()));
                        break;
                    case 2:
                        state.GetSettings().GetPrimaryMeasData().SetDistances(new DistanceData(state.GetSettings().GetPrimaryMeasData().GetDistances().GetLengthOffset(), state.GetSettings().GetPrimaryMeasData().GetDistances().GetSideOffset(), (GHeight)val));
                        break;
                }
                i++;
            }
        }
        return true;
    }

    //
    public override ImportStatus FindItemByRef(DocumentState state)
    {
        ImportState me = state.GetSettings();
        // Horizontal is the starting distance type; the '?' layout may switch it to slope for a
        // point.
        me.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_HORIZONTAL);

        // The buffer lives for this call only, so text left over from one import is not carried
        // into another.
        LineBuffer flowData = new LineBuffer();
        int indx = 0;
        // When set, the field already read, a new station starting with a quote, is reused at the
        // top of the loop instead of reading a new one.
        bool isError = false;
        string strField = null;
        while (true)
        {
            if (isError == false)
            {
                strField = ReadField(state, flowData);
                // End of input here returns OK; a point is committed only at the points below that
                // call GetPointMode.
                if (strField == null) return ImportStatus.OK;
            }
            isError = false;
            indx = 0;
            if(!string.IsNullOrEmpty(strField))
            {
                string strVal = strField.Substring(indx);
                // A leading single quote marks a station: the flag is set, and the id follows the
                // quote; the station then goes on directly to the code and height fields.
                if (strField[indx] == '\'')
                {
                    me.GetPrimaryMeasData().GetMeasData().SetStation(true);
                    indx++;
                    strVal = strField.Substring(indx);
                    if (ReadPointId(strVal, state, ParseOptions.Default) == false) return ImportStatus.WRONG;
                }
                else
                {
                    // A target reads its id, then a measurement field whose first character
                    // selects the layout.
                    me.GetPrimaryMeasData().GetMeasData().SetStation(false);
                    if (ReadPointId(strVal, state, ParseOptions.Default) == false) return ImportStatus.WRONG;
                    /// Next
                    strField = ReadField(state, flowData);
                    if (strField == null) return ImportStatus.OK;
                    indx = 0;
                    // A single leading space is skipped; ReadField drops fields that are only
                    // spaces, so a character always follows.
                    if(strField[indx]==' ')
                        indx++;
                    // Layouts: '<' zenith, horizontal; '?' slope distance, zenith, horizontal,
                    // horizontal distance; 'R' distance, zenith, horizontal, height difference;
                    // '/' or 'U' X, Y, optional Z. Another key or too few values makes continue
                    // read the next field as a new point id, so this point is not committed.
                    string strVal1 = strField.Substring(indx);
                    //
                    switch (strField[indx])
                    {
                        case '<':
                            if (SplitValues(strVal1) < 2)
                                continue;
                            if (TryParseZAngleToJob(fieldValues[0], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                            // The parsed angle is divided by 10000, so a stored 1234567 becomes
                            // 123.4567.
                            me.GetPrimaryMeasData().GetMeasData().SetZenithAngle((GAngle)((double)me.GetPrimaryMeasData().GetMeasData().GetZenithAngle() / 10000));
                            if (TryParseHzAngleToJob(fieldValues[1], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                            me.GetPrimaryMeasData().GetMeasData().SetHzAngle((GAngle)((double)me.GetPrimaryMeasData().GetMeasData().GetHzAngle() / 10000));
                            break;
                        case '?':
                            if (SplitValues(strVal1) < 4)
                                continue;
                            //
                            if (AppHost.GetUserSettings().GetImportSettings().UseSlopeDistance == true)
                            {
                                if (TryParseDistanceToJob(fieldValues[0], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                                me.GetPrimaryMeasData().GetMeasData().SetDistance((GDistance)((double)me.GetPrimaryMeasData().GetMeasData().GetDistance() / 1000));
                                me.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_SLOPE);
                            }
                            else
                            {
                                if (TryParseDistanceToJob(fieldValues[3], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                                me.GetPrimaryMeasData().GetMeasData().SetDistance((GDistance)((double)me.GetPrimaryMeasData().GetMeasData().GetDistance() / 1000));
                                me.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_HORIZONTAL);
                            }
                            if (TryParseZAngleToJob(fieldValues[1], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                            me.GetPrimaryMeasData().GetMeasData().SetZenithAngle((GAngle)((double)me.GetPrimaryMeasData().GetMeasData().GetZenithAngle() / 10000));
                            if (TryParseHzAngleToJob(fieldValues[2], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                            me.GetPrimaryMeasData().GetMeasData().SetHzAngle((GAngle)((double)me.GetPrimaryMeasData().GetMeasData().GetHzAngle() / 10000));
                            break;
                        case 'R':
                            if (SplitValues(strVal1) < 4)
                                continue;
                            //
                            if (TryParseDistanceToJob(fieldValues[0], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                            // The 'R' distance is always stored as horizontal.
                            me.GetPrimaryMeasData().GetMeasData().SetDistance((GDistance)((double)me.GetPrimaryMeasData().GetMeasData().GetDistance() / 1000));
                            me.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_HORIZONTAL);
                            if (TryParseZAngleToJob(fieldValues[1], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                            me.GetPrimaryMeasData().GetMeasData().SetZenithAngle((GAngle)((double)me.GetPrimaryMeasData().GetMeasData().GetZenithAngle() / 10000));
                            if (TryParseHzAngleToJob(fieldValues[2], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                            me.GetPrimaryMeasData().GetMeasData().SetHzAngle((GAngle)((double)me.GetPrimaryMeasData().GetMeasData().GetHzAngle() / 10000));

                            if (TryParseHeightDifferenceToJob(fieldValues[3], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                            // Height differences are divided by 1000, as distances are.
                            me.GetPrimaryMeasData().GetMeasData().SetHeightDifference((GHeight)((double)me.GetPrimaryMeasData().GetMeasData().GetHeightDifference() / 1000));
                            break;
                        case '/':
                        case 'U':
                            if (SplitValues(strVal1) < 2)
                                continue;
                            if (TryParseX(fieldValues[0], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                            // Each coordinate is parsed into the point and then replaced by its
                            // own value divided by 1000.
                            me.GetPrimaryMeasData().GetPoint().SetXValue((double)me.GetPrimaryMeasData().GetPoint().GetCoordinateA() / 1000);
                            if (TryParseY(fieldValues[1], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                            me.GetPrimaryMeasData().GetPoint().SetYValue((double)me.GetPrimaryMeasData().GetPoint().GetCoordinateB() / 1000);
                            // Z is optional; its slot is null when the split found only two
                            // values.
                            if (!string.IsNullOrWhiteSpace(fieldValues[2]))
                            {
                                if (TryParseZ(fieldValues[2], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                                me.GetPrimaryMeasData().GetPoint().SetZValue((double)me.GetPrimaryMeasData().GetPoint().GetCoordinateC() / 1000);
                            }
                            break;
                        default:
                            continue;
                    }
                }
                /// Next
                strField = ReadField(state, flowData);
                // End of input here returns without calling GetPointMode, so a point whose later
                // fields are missing is not committed.
                if (strField == null) return ImportStatus.OK;
                // A field starting with a quote begins the next station, so the current point is
                // committed and isError makes the loop reuse this field.
                if (strField[0] == '\'')
                {
                    if (me.GetPointMode().Invoke(state, null) == false) return ImportStatus.NOEXEC;
                    isError = true;
                }
                else
                {
                    indx = 0;
                    // Optional '(' and '*' prefixes are skipped; a '#' after them marks the point
                    // as a control point.
                    if(strField[indx]== '(')
                        indx++;
                    if (indx < strField.Length && strField[indx]== '*')
                        indx++;
                    if (indx < strField.Length && strField[indx]== '#')
                    {
                        indx++;
                        if(me.GetPrimaryMeasData().GetMeasData().IsControlPoint()==false) me.GetPrimaryMeasData().GetMeasData().SetControlPoint(true);
                    }
                    //
                    if(indx < strField.Length)
                    {
                        bool isCorr = false;
                        // A code starting with X or x is first tried as offsets; if ParseOffsets
                        // fails, the whole text from the X is stored as the code, while offsets it
                        // stored before failing stay set.
                        if (char.ToUpper(strField[indx]) == 'X')
                            if(ParseOffsets(strField.Substring(indx + 1), state)==true)
                                isCorr = true;
                        if(!isCorr)
                            SetPointCode(strField.Substring(indx), state);
                    }

                    /// Next
                    strField = ReadField(state, flowData);
                    // Same end-of-input case as above: the point is not committed.
                    if (strField == null) return ImportStatus.OK;
                    // As above, a quoted field commits the current point and is reused as the next
                    // station.
                    if (strField[0] == '\'')
                    {
                        if (me.GetPointMode().Invoke(state, null) == false) return ImportStatus.NOEXEC;
                        isError = true;
                    }
                    else
                    {
                        indx = 0;
                        // Optional ',' and ')' prefixes are skipped; the rest, if not blank, is
                        // the signal height.
                        if (strField[indx]==',')
                            indx++;
                        if (indx < strField.Length && strField[indx]==')')
                            indx++;
                        string strPP = strField.Substring(indx);
                        if (!string.IsNullOrWhiteSpace(strPP) && TryParseSignalHeightToJob(strPP, state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
                        // Commits the point, so a full cycle reads id, measurement, code and
                        // height fields, four in total, unless a quote starts a new station early.
                        if (me.GetPointMode().Invoke(state, null) == false) return ImportStatus.NOEXEC;
                    }
                }
            }
        }

    }

    //
    public override ImportStatus ParseLine(string strRow, DocumentState state)
    {
        ImportState me = state.GetSettings();
        // At the end of input, a pending target that has both id and angle is committed, and the
        // flags are cleared either way.
        if (me.GetMode() == ReadMode.End)
        {
            if (hasPoint == true && hasAngle == true)
                if (me.GetPointMode().Invoke(state, null) == false)
                    return ImportStatus.NOEXEC;
            hasPoint = false; hasAngle = false;
            return ImportStatus.OK;
        }
        //
        if (strRow == null)
            return ImportStatus.OK;
        // Empty text after trimming still goes through the checks below.
        strRow = strRow.Trim();
        //
        string pkString = null;
        // Polar rows are split at the first looked-up separator: the text before it is the
        // keyword, the rest is trimmed and upper-cased, which also upper-cases ids and codes. Rows
        // without it are skipped with OK.
        if (state.GetSelection().GetContentsType() == GDataSource.DataContentsTypes.Polar)
        {
            /// Polar
            int i = strRow.IndexOf(CacheDecoder.LookupString(1405707080), StringComparison.Ordinal);
            if (i < 0)
                return ImportStatus.OK;
            pkString = StringExtensions.Left(strRow, i);
            strRow = strRow.Substring(i).Trim().ToUpper();
        }
        //
        parser.SetWhitespace(CacheDecoder.LookupString(1405707037));
        parser.SetKeepEmptyFields(true);
        parser.SplitFields(strRow);
        //
        if (state.GetSelection().GetContentsType() == GDataSource.DataContentsTypes.Coords)
        {
            if (parser.GetFields().Count < 3)
                return ImportStatus.ERROR;
            if (ReadPointId(parser.GetFields()[0], state, ParseOptions.Default) == false) return ImportStatus.WRONG;
            if(TryParseY(parser.GetFields()[1], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            if (TryParseX(parser.GetFields()[2], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            if(parser.GetFields().Count>3 && !string.IsNullOrEmpty(parser.GetFields()[3]) && TryParseZ(parser.GetFields()[3], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            if (parser.GetFields().Count > 4 && !string.IsNullOrEmpty(parser.GetFields()[4]) && SetPointCode(parser.GetFields()[4], state)==false) return ImportStatus.WRONG;
            if (me.GetPointMode().Invoke(state, null) == false) return ImportStatus.NOEXEC;
            return ImportStatus.OK;
        }
        // Header keywords copy fields into attributes of the data source and commit nothing.
        if (pkString == CacheDecoder.LookupString(1405646485))
        {
            state.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.Description, parser.GetFields()[0]);
            // With only one field this branch does not return and continues to the later keyword
            // checks.
            if(parser.GetFields().Count>1)
            {
                state.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.Project, parser.GetFields()[1]);
                state.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.ObservedObject, parser.GetFields()[1]);
                return ImportStatus.OK;
            }
        }
        if (pkString == CacheDecoder.LookupString(1405646575))
        {
            state.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.ObservationDate, parser.GetFields()[0]);
            if (parser.GetFields().Count > 1)
                state.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.ObservationTime, parser.GetFields()[1]);
            return ImportStatus.OK;
        }
        if (pkString == CacheDecoder.LookupString(1405705242))
        {
            state.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.Observer, parser.GetFields()[0]);
            return ImportStatus.OK;
        }
        if (pkString == CacheDecoder.LookupString(1405646562))
        {
            state.GetDataSource().SetGeometryNameInternal(AttributeCatalog.AttributeKind.Instrument, parser.GetFields()[0]);
            return ImportStatus.OK;
        }
        // Station keywords: a pending target is committed first, then id, signal height (field 1)
        // and code (field 2) are read and the station is committed at once. An empty id returns OK
        // after that pending commit.
        if ((pkString == CacheDecoder.LookupString(1405646581)) || (pkString == CacheDecoder.LookupString(1405646543)))
        {
            if (hasPoint == true && hasAngle == true)
            {
                if (me.GetPointMode().Invoke(state, null) == false)
                    return ImportStatus.NOEXEC;
                hasPoint = false; hasAngle = false;
            }
            if(parser.GetFields().Count>0 && !string.IsNullOrEmpty(parser.GetFields()[0]))
            {
                if (ReadPointId(parser.GetFields()[0], state, ParseOptions.Default) == false) return ImportStatus.WRONG;
            }
            else
                return ImportStatus.OK;
            if (parser.GetFields().Count > 1 && !string.IsNullOrEmpty(parser.GetFields()[1]) && TryParseSignalHeightToJob(parser.GetFields()[1], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            if(parser.GetFields().Count>2 && !string.IsNullOrEmpty(parser.GetFields()[2]) && SetPointCode(parser.GetFields()[2], state)==false) return ImportStatus.WRONG;
            me.GetPrimaryMeasData().GetMeasData().SetStation(true);
            me.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_HORIZONTAL);

            if (me.GetPointMode().Invoke(state, null) == false)
                return ImportStatus.NOEXEC;
            return ImportStatus.OK;
        }
        // Target keywords record the id and set hasPoint; the target waits for an angle row and is
        // committed by a later keyword or by the end of input.
        if ((pkString == CacheDecoder.LookupString(1405645488)) || (pkString == CacheDecoder.LookupString(1405644857)) || (pkString == CacheDecoder.LookupString(1405645419)))
        {
            if (hasPoint == true && hasAngle == true)
            {
                if (me.GetPointMode().Invoke(state, null) == false)
                    return ImportStatus.NOEXEC;
                hasPoint = false; hasAngle = false;
            }
            if (parser.GetFields().Count>0 && !string.IsNullOrEmpty(parser.GetFields()[0]))
            {
                if (ReadPointId(parser.GetFields()[0], state, ParseOptions.Default) == false) return ImportStatus.WRONG;
                hasPoint = true;
            }
            else
                return ImportStatus.OK;
            if (parser.GetFields().Count > 1 && !string.IsNullOrEmpty(parser.GetFields()[1]) && TryParseSignalHeightToJob(parser.GetFields()[1], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            if (parser.GetFields().Count > 2 && !string.IsNullOrEmpty(parser.GetFields()[2]) && SetPointCode(parser.GetFields()[2], state)==false) return ImportStatus.WRONG;

            // Only the first two of the three target keywords mark a control point.
            if (pkString == CacheDecoder.LookupString(1405645488) || pkString == CacheDecoder.LookupString(1405644857))
                me.GetPrimaryMeasData().GetMeasData().SetControlPoint(true);
            return ImportStatus.OK;
        }
        // Orientation keyword: id from field 0 and horizontal angle from field 2, field 1 unused.
        // hasAngle is set even when field 2 is missing, so the orientation counts as complete.
        if (pkString == CacheDecoder.LookupString(1405646557))
        {
            if (hasPoint == true && hasAngle == true)
            {
                if (me.GetPointMode().Invoke(state, null) == false)
                    return ImportStatus.NOEXEC;
                hasPoint = false; hasAngle = false;
            }
            if (parser.GetFields().Count > 0 && !string.IsNullOrEmpty(parser.GetFields()[0]))
            {
                if (ReadPointId(parser.GetFields()[0], state, ParseOptions.Default) == false) return ImportStatus.WRONG;
                hasPoint = true;
            }
            else
                return ImportStatus.OK;
            if (parser.GetFields().Count > 2 && !string.IsNullOrEmpty(parser.GetFields()[2]) && TryParseHzAngleToJob(parser.GetFields()[2], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            hasAngle = true;
            me.GetPrimaryMeasData().GetMeasData().SetOrientation(true);
            return ImportStatus.OK;
        }
        // Angle rows without an id field: horizontal angle, zenith and distance, with the distance
        // stored as slope. An empty first field returns OK without setting hasAngle.
        if (pkString == CacheDecoder.LookupString(1405646551) || pkString == CacheDecoder.LookupString(1405645512))
        {
            if (parser.GetFields().Count > 0 && !string.IsNullOrEmpty(parser.GetFields()[0]))
            {
                if (TryParseHzAngleToJob(parser.GetFields()[0], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            }
            else
                return ImportStatus.OK;
            hasAngle = true;
            if (parser.GetFields().Count > 1 && !string.IsNullOrEmpty(parser.GetFields()[1]) && TryParseZAngleToJob(parser.GetFields()[1], state, ParseOptions.Measurement)==false) return ImportStatus.WRONG;
            if (parser.GetFields().Count > 2 && !string.IsNullOrEmpty(parser.GetFields()[2]) && TryParseDistanceToJob(parser.GetFields()[2], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            me.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_SLOPE);
            return ImportStatus.OK;
        }
        // Like the branch above, but the distance is horizontal and field 2 is a height
        // difference.
        if (pkString == CacheDecoder.LookupString(1405645505))
        {
            if (parser.GetFields().Count > 0 && !string.IsNullOrEmpty(parser.GetFields()[0]))
            {
                if (TryParseHzAngleToJob(parser.GetFields()[0], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            }
            else
                return ImportStatus.OK;
            hasAngle = true;
            if (parser.GetFields().Count > 1 && !string.IsNullOrEmpty(parser.GetFields()[1]) && TryParseDistanceToJob(parser.GetFields()[1], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            me.GetPrimaryMeasData().SetDistanceType(GMeasData.DistanceKind.DST_HORIZONTAL);
            if (parser.GetFields().Count > 2 && !string.IsNullOrEmpty(parser.GetFields()[2]) && TryParseHeightDifferenceToJob(parser.GetFields()[2], state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            return ImportStatus.OK;
        }
        // Appends field 0 to an existing code, joined by the first character of the code table
        // separator or, when that is empty, by a looked-up separator; for example code "A",
        // separator ";" and field "B" give "A;B". This branch has no return, so it continues to
        // the later checks.
        if (pkString == CacheDecoder.LookupString(1405740607) && parser.GetFields().Count > 0 && !string.IsNullOrEmpty(parser.GetFields()[0]))
        {
            if (me.GetPrimaryMeasData().GetMeasData().HasCode() == true)
            {
                string ssep = CacheDecoder.LookupString(1405707080);
                if (!string.IsNullOrEmpty(CodeTableRegistry.GetCodeTable().GetSeparator()))
                    ssep = CodeTableRegistry.GetCodeTable().GetSeparator()[0].ToString();
                me.GetPrimaryMeasData().GetMeasData().SetCode((GPntCode)(me.GetPrimaryMeasData().GetMeasData().GetCode()?.ToString() + ssep));
            }
            me.GetPrimaryMeasData().GetMeasData().SetCode((GPntCode)(me.GetPrimaryMeasData().GetMeasData().GetCode()?.ToString() + parser.GetFields()[0]));
        }
        // Offset keyword: missing fields take their type's default value, and all three distances
        // are replaced together, unlike ParseOffsets, which keeps the ones it does not set.
        if (pkString == CacheDecoder.LookupString(1405646376))
        {
            GDistance ms; ms = default(GDistance);
            GDistance os; os = default(GDistance);
            GHeight ohi; ohi = default(GHeight);
            if (parser.GetFields().Count > 0 && !string.IsNullOrEmpty(parser.GetFields()[0]) && TryParseDistanceOut(parser.GetFields()[0], out ms, state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            if (parser.GetFields().Count > 1 && !string.IsNullOrEmpty(parser.GetFields()[1]) && TryParseDistanceOut(parser.GetFields()[1], out os, state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            if (parser.GetFields().Count > 2 && !string.IsNullOrEmpty(parser.GetFields()[2]) && TryParseHeightDifferenceOut(parser.GetFields()[2], out ohi, state, ParseOptions.Measurement) == false) return ImportStatus.WRONG;
            me.GetPrimaryMeasData().SetDistances(new DistanceData(ms, os, ohi));
            return ImportStatus.OK;
        }
        // An unrecognised keyword is stored as the previous line, and UNK is returned.
        me.SetPreviousLine(pkString);
        return ImportStatus.UNK;
    }

    /// <summary>
    /// A reference wrapper, so ReadLine and ReadField change the same buffer across the calls made
    /// within one FindItemByRef run.
    /// </summary>
    private sealed class LineBuffer
    {
        public StringBuilder Text = new StringBuilder();
    }

}
