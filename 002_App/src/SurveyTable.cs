/*
 * Holds a table of export cells, one per column of a separated text record, and fills those cells
 * from survey points and measurements. Load splits a header record into fields and builds one
 * ExportField per field; AppendValues then adds later records to the same cells by position. The
 * many SetValue overloads write a single typed value into a cell, and FillFromPoint and
 * FillFromMeasurement find each column by its ColumnKind and route every available value to the
 * matching overload. MergeRepeatedCells folds groups of cells into one cell, and MarkHeightCells
 * hides height columns when the recorder cannot write.
 */
using Zalsatra.Core.BaseTypes;
using System;
using System.Collections.Generic;

public sealed class SurveyTable
{
    /// <summary>
    /// Only read and written through GetCurrentPoint and SetCurrentPoint; Load does not change it.
    /// </summary>
    private ColumnDescriptor m_record;
    /// <summary>
    /// Recorder given to the constructor; TryLoadPoint loads with it and the text-valued setters
    /// format through its translator.
    /// </summary>
    private PointRecorder m_sys;
    /// <summary>
    /// Cell list in column order; Load replaces it with a new list, so references from an earlier
    /// GetCells call stop reflecting the table.
    /// </summary>
    private List<ExportField> m_members = new List<ExportField>();

    /// <summary>
    /// The recorder is stored without a null check and is first used by TryLoadPoint or a
    /// formatting setter.
    /// </summary>
    public SurveyTable(PointRecorder sys)
    {
        m_sys = sys;
    }

    public ColumnDescriptor GetCurrentPoint()
    {
        return m_record;
    }

    public void SetCurrentPoint(ColumnDescriptor record)
    {
        m_record = record;
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers that add or remove cells change the table
    /// directly.
    /// </summary>
    public List<ExportField> GetCells()
    {
        return m_members;
    }

    private void SetCells(List<ExportField> val)
    {
        m_members = val;
    }

    /// <summary>
    /// Cells can hold different numbers of values because AppendValues may fill only the leading
    /// cells; this returns the longest count, or 0 for an empty table.
    /// </summary>
    public int GetMaxCellCount()
    {
        int cnt = 0;
        foreach (var member in GetCells())
        {
            if (member.GetValues().Count > cnt)
                cnt = member.GetValues().Count;
        }
        return cnt;
    }

    /// <summary>
    /// Scans backward from the last cell down to index and answers for the first cell that is not
    /// ignored. With five cells where 3 and 4 are ignored, index 2 gives true and index 1 gives
    /// false. If every cell from index on is ignored, or index is past the end, the result is
    /// false.
    /// </summary>
    public bool IsLastNonEmptyRow(int index)
    {
        for (int i = GetCells().Count - 1; i >= index; i--)
        {
            if (!GetCells()[i].IsIgnored())
                return (i == index);
        }
        return false;
    }

    /// <summary>
    /// An empty record is logged and rejected before Load would clear the existing cells.
    /// </summary>
    public bool TryLoadPoint(ColumnDescriptor record)
    {
        if (!record.HasValue())
        {
            Logger.Log(CacheDecoder.LookupString(1405767539), this, null, Logger.LogOptions.None);
            return false;
        }

        // Loads with the stored recorder, not a recorder passed by the caller.
        Load(m_sys, record);
        return true;
    }

    /// <summary>
    /// The index must be in range, since the list indexer throws otherwise; only a null entry gives
    /// false.
    /// </summary>
    public bool SetCellKind(int index, ColumnKind type)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        member.SetKind(type);

        return true;
    }

    /// <summary>
    /// Uses the bounds-checked GetCell, so an out-of-range index is logged and ignored instead of
    /// throwing.
    /// </summary>
    public void SetCellRepeat(int index, int order)
    {
        ExportField member = GetCell(index);
        if (member != null)
            member.SetRepeat(order);
    }

    /// <summary>
    /// isSelected is stored as the cell's ignored flag, the same flag IsLastNonEmptyRow and
    /// MarkHeightCells use.
    /// </summary>
    public bool SetCellFlag(int index, bool isSelected)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        member.SetIgnored(isSelected);

        return true;
    }

    /// <summary>
    /// Bounds-checked access: an index below 0 or at or past Count logs and returns null, so
    /// callers must handle null.
    /// </summary>
    public ExportField GetCell(int index)
    {
        if (index < 0 || index >= GetCells().Count)
        {
            Logger.Log(CacheDecoder.LookupString(1405767511), this, null, Logger.LogOptions.None);
            return null;
        }
        return GetCells()[index];
    }

    /// <summary>
    /// The enum's numeric value is used directly as the cell position, so enum members must match
    /// the column order.
    /// </summary>
    public ExportField GetCell(System.Enum type)
    {
        return GetCell(System.Convert.ToInt32(type));
    }

    /// <summary>
    /// Returns the first cell of the kind, or -1 if there is none; later cells of the same kind are
    /// never found by the fill methods.
    /// </summary>
    public int FindCellIndex(ColumnKind type)
    {
        for (int index = 0; index < GetCells().Count; index++)
        {
            ExportField member = GetCell(index);
            if (member != null && member.GetKind() == type)
                return index;
        }
        return -1;
    }

    /// <summary>
    /// Only while the license is active, a Start cell is paired with the next cell and an End cell
    /// with the previous one, provided that neighbour has the opposite role. A mismatch is logged
    /// and, like an unlicensed call or any other role, returns index itself. The neighbour is read
    /// with the list indexer, so a Start at the last position or an End at position 0 throws.
    /// </summary>
    public int FindPairedIndex(int index)
    {
        if (PointRecorder.GetLicense().IsActive())
        {
            ExportField current = GetCell(index);
            if (current.GetPairRole() == ExportField.PairRole.Start)
            {
                int pairIndex = index + 1;
                ExportField member = GetCells()[pairIndex];
                if (member != null && member.GetPairRole() == ExportField.PairRole.End)
                    return pairIndex;
                Logger.Log(CacheDecoder.LookupString(1405767312), this, null, Logger.LogOptions.None);
            }
            else if (current.GetPairRole() == ExportField.PairRole.End)
            {
                int pairIndex = index - 1;
                ExportField member = GetCells()[pairIndex];
                if (member != null && member.GetPairRole() == ExportField.PairRole.Start)
                    return pairIndex;
                Logger.Log(CacheDecoder.LookupString(1405767370), this, null, Logger.LogOptions.None);
            }
        }
        return index;
    }

    /// <summary>
    /// A cell with a positive depth starts a group of that many cells, cut off at the end of the
    /// list. Each member's order is summed and reset to 0, and its text and number are cleared. The
    /// group's first non-empty text, last ready number and total order are then written to the cell
    /// that FindPairedIndex returns for the group's first cell. Example: cells 2, 3 and 4 with
    /// orders 1, 2, 3 and depth 3 at cell 2 leave 0 in all three, then 6 in cell 2, or in cell 3 if
    /// cell 2 is a licensed Start paired with it.
    /// </summary>
    public bool MergeRepeatedCells()
    {
        for (int i = 0; i < GetCells().Count; i++)
        {
            ExportField member = GetCell(i);
            // Only the cell the outer loop reaches has its order made non-negative; later members
            // of a group are summed as they are.
            member.SetOrder(Math.Abs(member.GetOrder()));
            if (member.GetDeep() > 0)
            {
                int value = 0;
                string name = null;
                int last = 0;
                GNumericItem code_icd = default(GNumericItem);
                for (int j = i; j < Math.Min(GetCells().Count, i + member.GetDeep()); j++)
                {
                    ExportField item = GetCell(j);
                    value += item.GetOrder();
                    item.SetOrder(0);

                    if (name == null && !string.IsNullOrEmpty(item.GetText()))
                        name = item.GetText();

                    GNumericItem item_icd = item.GetNumber();
                    if (item_icd.IsReady())
                        code_icd = item.GetNumber();

                    item.SetText(null);
                    item.SetNumber(default(GNumericItem));
                    last = j;
                }

                // Runs after the inner loop, so the target's zeroed order, text and number are
                // overwritten with the merged values even when it lies inside the group.
                int retIndex = FindPairedIndex(i);
                ExportField returnItem = GetCell(retIndex);
                returnItem.SetOrder(value);
                if (code_icd.IsReady())
                    returnItem.SetNumber(code_icd);

                if (!string.IsNullOrEmpty(name))
                    returnItem.SetText(name);

                // Sets the loop position to the group's last cell; the for-loop's own increment then
                // moves on to the cell after the group.
                i = last;
            }
            // Depth is reset on the group's first cell even after i has moved, so a second call
            // does not merge the same group again.
            member.SetDeep(0);
        }
        return true;
    }

    /// <summary>
    /// Empty fields are kept so that field i always lands in cell i in both Load and AppendValues,
    /// even when a column is blank.
    /// </summary>
    private static TextParser CreateParser(string record)
    {
        TextParser parser = new TextParser();
        parser.SetWhitespace(CacheDecoder.LookupString(1405698156));
        parser.SetKeepEmptyFields(true);
        parser.SplitFields(record);

        return parser;
    }

    /// <summary>
    /// Replaces all cells: each field becomes a cell whose name, header and first value are that
    /// field's text, and Initialize runs after those are set. The sys argument is passed to every
    /// new cell; the stored recorder is not changed.
    /// </summary>
    public bool Load(PointRecorder sys, ColumnDescriptor record)
    {
        TextParser parser = CreateParser((string)record);

        SetCells(new List<ExportField>());

        for (int i = 0; i < parser.GetFields().Count; i++)
        {
            ExportField nm = new ExportField(sys);
            nm.SetName((ColumnDescriptor)parser.GetFields()[i]);
            nm.GetValues().Add((ColumnDescriptor)parser.GetFields()[i]);
            nm.SetHeader((ColumnDescriptor)parser.GetFields()[i]);
            nm.Initialize();
            GetCells().Add(nm);
        }

        return true;
    }

    /// <summary>
    /// A record with more fields than cells is logged and rejected before anything is appended. A
    /// shorter record adds values only to the leading cells, so value counts can diverge.
    /// </summary>
    public bool AppendValues(string record)
    {
        TextParser parser = CreateParser(record);

        if (parser.FieldCount() > GetCells().Count)
        {
            Logger.Log(CacheDecoder.LookupString(1405767228), record, null, null, Logger.LogOptions.None);
            return false;
        }

        for (int i = 0; i < parser.GetFields().Count; i++)
            GetCells()[i].GetValues().Add((ColumnDescriptor)parser.GetFields()[i]);

        return true;
    }

    /// <summary>
    /// Runs only when the recorder cannot write, and sets the ignored flag on every cell whose kind
    /// is one of the seven height or vertical kinds listed. It never clears the flag, so cells stay
    /// ignored after a later call with a writable recorder.
    /// </summary>
    public void MarkHeightCells(PointRecorder sys)
    {
        if (!sys.CanWrite())
        {
            for (int index = 0; index < GetCells().Count; index++)
            {
                ExportField member = GetCell(index);
                if (member.GetKind() == ColumnKind.Coord_Z || member.GetKind() == ColumnKind.Coord_Z2
                    || member.GetKind() == ColumnKind.CoordDiff_Z || member.GetKind() == ColumnKind.ZAngle
                    || member.GetKind() == ColumnKind.HeightDifference || member.GetKind() == ColumnKind.HeightError
                    || member.GetKind() == ColumnKind.SignalHeight)
                {
                    member.SetIgnored(true);
                }
            }
        }
    }

    /// <summary>
    /// The index must be in range, since the list indexer throws otherwise; only a null entry gives
    /// false.
    /// </summary>
    public bool ClearCell(int index)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        member.Clear();
        return true;
    }

    /// <summary>
    /// A value that has none clears the cell instead of leaving its old number; the angle is stored
    /// as its double value. This setter does not check the cell's kind.
    /// </summary>
    public bool SetValue(int index, GAngle value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (value.HasValue())
            member.SetNumber((GNumericItem)(double)value);
        else
            member.Clear();
        return true;
    }

    public bool SetValue(System.Enum index, GAngle value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// Readiness, not HasValue, decides between storing the double and clearing the cell.
    /// </summary>
    public bool SetValue(int index, GDistance value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (value.IsReady())
            member.SetNumber((GNumericItem)(double)value);
        else
            member.Clear();
        return true;
    }

    public bool SetValue(System.Enum index, GDistance value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// Same rule as the distance overload: a height that is not ready clears the cell.
    /// </summary>
    public bool SetValue(int index, GHeight value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (value.IsReady())
            member.SetNumber((GNumericItem)(double)value);
        else
            member.Clear();
        return true;
    }

    public bool SetValue(System.Enum index, GHeight value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// The cell must be a point-id cell: a failed assertion returns false and leaves the cell
    /// unchanged. The id is stored as text formatted in full by the recorder's translator.
    /// </summary>
    public bool SetValue(int index, IKeyedItem value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (!Logger.Assert(member.GetKind() == ColumnKind.PntId,
                string.Format(CacheDecoder.LookupString(1405767195), index, member.GetKind()), this))
            return false;

        member.SetText(m_sys.GetTranslator().Format(value, ValueFormatter.FormatOptions.Complete));
        return true;
    }

    public bool SetValue(System.Enum index, IKeyedItem value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// The index is converted from the enum here instead of forwarding, and the cell must have the
    /// NumPrefix kind.
    /// </summary>
    public bool SetValue(System.Enum index, GNumPrefix value)
    {
        ExportField member = GetCells()[System.Convert.ToInt32(index)];
        if (member == null)
            return false;

        if (!Logger.Assert(member.GetKind() == ColumnKind.NumPrefix,
                string.Format(CacheDecoder.LookupString(1405767102), index, member.GetKind()), this))
            return false;

        member.SetText(m_sys.GetTranslator().Format(value));
        return true;
    }

    /// <summary>
    /// Only DateTime cells accept the value, which is stored as text produced by the translator.
    /// </summary>
    public bool SetValue(int index, DateTime value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (!Logger.Assert(member.GetKind() == ColumnKind.DateTime,
                string.Format(CacheDecoder.LookupString(1405767107), index, member.GetKind()), this))
            return false;

        member.SetText(m_sys.GetTranslator().Format(value));
        return true;
    }

    public bool SetValue(System.Enum index, DateTime value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// Unlike SetValue with a string, this clears the cell first and skips the text-state warning.
    /// </summary>
    public bool SetTextValue(int index, string value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        member.Clear();
        member.SetText(value);
        return true;
    }

    public bool SetTextValue(System.Enum index, string value)
    {
        return SetTextValue(System.Convert.ToInt32(index), value);
    }

    public bool SetValue(System.Enum index, string value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// The coordinate's numeric form is stored; a coordinate without a value clears the cell.
    /// </summary>
    public bool SetValue(int index, GCoordinate value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (value.HasValue())
            member.SetNumber(value.Numeric());
        else
            member.Clear();
        return true;
    }

    public bool SetValue(System.Enum index, GCoordinate value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// A null value returns false before the kind is checked, so no assertion is raised for it.
    /// </summary>
    public bool SetValue(int index, IPointRecord2 value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (value == null)
            return false;

        if (!Logger.Assert(member.GetKind() == ColumnKind.Code,
                string.Format(CacheDecoder.LookupString(1405767014), index, member.GetKind()), this))
            return false;

        member.SetText(value.GetDisplayText());
        return true;
    }

    public bool SetValue(System.Enum index, GPntCode value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// A type without a value leaves the cell unchanged yet still returns true.
    /// </summary>
    public bool SetValue(int index, GPntType value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (!Logger.Assert(member.GetKind() == ColumnKind.Type,
                string.Format(CacheDecoder.LookupString(1405766793), index, member.GetKind()), this))
            return false;

        if (value.HasValue())
            member.SetText(value.ToString());
        return true;
    }

    public bool SetValue(System.Enum index, GPntType value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// Any of the three precision kinds is accepted, so the same overload fills the main and both
    /// extended precision columns.
    /// </summary>
    public bool SetValue(int index, GPntPrec value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (!Logger.Assert(member.GetKind() == ColumnKind.Prec || member.GetKind() == ColumnKind.Prec1
                || member.GetKind() == ColumnKind.Prec2,
                string.Format(CacheDecoder.LookupString(1405766700), index, member.GetKind()), this))
            return false;

        member.SetText(value.ToString());
        return true;
    }

    public bool SetValue(System.Enum index, GPntPrec value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// As with the type overload, a missing origin leaves the cell untouched and still returns
    /// true.
    /// </summary>
    public bool SetValue(int index, GPntOrigin value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (!Logger.Assert(member.GetKind() == ColumnKind.Origin,
                string.Format(CacheDecoder.LookupString(1405766775), index, member.GetKind()), this))
            return false;

        if (value.HasValue())
            member.SetText(value.ToString());
        return true;
    }

    public bool SetValue(System.Enum index, GPntOrigin value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// Both a failed kind assertion and a missing value skip the write, and both still return true.
    /// </summary>
    public bool SetValue(int index, GZoneNumber value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (Logger.Assert(member.GetKind() == ColumnKind.ZpmzMer || member.GetKind() == ColumnKind.Integer,
                string.Format(CacheDecoder.LookupString(1405768602), index, member.GetKind()), this)
            && value.HasValue())
            member.SetNumber((GNumericItem)value.Value());
        return true;
    }

    public bool SetValue(System.Enum index, GZoneNumber value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// The kind is checked with Log instead of Assert; three kinds are accepted, and a mismatch
    /// returns false.
    /// </summary>
    public bool SetValue(int index, GCadastreNo value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (member.GetKind() != ColumnKind.KatuzeMer && member.GetKind() != ColumnKind.CadastreNo
            && member.GetKind() != ColumnKind.CadastreName)
        {
            Logger.Log(CacheDecoder.LookupString(1405768509), this, null, Logger.LogOptions.None);
            return false;
        }

        if (value.HasValue())
            member.SetNumber((GNumericItem)value.Value());
        return true;
    }

    public bool SetValue(System.Enum index, GCadastreNo value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// Only a positive weight is written; zero or negative leaves the cell as it was and still
    /// returns true.
    /// </summary>
    public bool SetValue(int index, GWeight value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (!Logger.Assert(member.GetKind() == ColumnKind.Weight,
                string.Format(CacheDecoder.LookupString(1405768448), index, member.GetKind()), this))
            return false;

        if (value.IsPositive())
            member.SetNumber((GNumericItem)value.GetWeightValue());
        return true;
    }

    public bool SetValue(System.Enum index, GWeight value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// Widened to long, so int values face the same Integer-kind check.
    /// </summary>
    public bool SetValue(int index, int value)
    {
        return SetValue(index, (long)value);
    }

    public bool SetValue(System.Enum index, int value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    public bool SetValue(int index, long value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (!Logger.Assert(member.GetKind() == ColumnKind.Integer,
                string.Format(CacheDecoder.LookupString(1405768363), index, member.GetKind()), this))
            return false;

        member.SetNumber((GNumericItem)value);
        return true;
    }

    public bool SetValue(System.Enum index, long value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// No kind check, so any cell can receive a plain double.
    /// </summary>
    public bool SetValue(int index, double value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        member.SetNumber((GNumericItem)value);
        return true;
    }

    public bool SetValue(System.Enum index, double value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// The character is turned into text through ColumnDescriptor.
    /// </summary>
    public bool SetValue(int index, char value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        member.SetText((string)new ColumnDescriptor(value));
        return true;
    }

    public bool SetValue(System.Enum index, char value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// Only ObservationType cells are filled: one text for a station point, another for an
    /// orientation point, and an empty string otherwise. Any other kind is logged and returns
    /// false.
    /// </summary>
    public bool SetValue(int index, GDataObject value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (member.GetKind() == ColumnKind.ObservationType)
        {
            if (value.IsStationPoint())
                member.SetText(CacheDecoder.LookupString(1405706870));
            else if (value.IsOrientationPoint())
                member.SetText(CacheDecoder.LookupString(1405707251));
            else
                member.SetText(string.Empty);
        }
        else
        {
            Logger.Log(CacheDecoder.LookupString(1405768398), member, null, Logger.LogOptions.None);
            return false;
        }
        return true;
    }

    /// <summary>
    /// A cell not in the Text state only triggers a log message; the text is written anyway and the
    /// result is true.
    /// </summary>
    public bool SetValue(int index, string value)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        if (member.GetState() != ExportField.CellState.Text)
        {
            Logger.Log(string.Format(CacheDecoder.LookupString(1405768243), index, member.GetKind()), this,
                null, Logger.LogOptions.None);
        }
        member.SetText(value);
        return true;
    }

    public bool SetLabel(int index, string label)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return false;

        member.SetLabel(label);
        return true;
    }

    public bool SetValue(System.Enum index, GDataObject value)
    {
        return SetValue(System.Convert.ToInt32(index), value);
    }

    /// <summary>
    /// Only Float cells take a digit count; for any other kind the assertion fails and nothing
    /// changes.
    /// </summary>
    public void SetFloatDigits(int index, int digits)
    {
        ExportField member = GetCells()[index];
        if (member == null)
            return;

        if (!Logger.Assert(member.GetKind() == ColumnKind.Float,
                string.Format(CacheDecoder.LookupString(1405768278), index, member.GetKind()), this))
            return;

        member.SetDigits(digits);
    }

    public void SetFloatDigits(System.Enum index, int digits)
    {
        SetFloatDigits(System.Convert.ToInt32(index), digits);
    }

    /// <summary>
    /// Each value is written only when its column exists and, for most values, only when the point
    /// actually holds it, so missing data never clears a cell. Only the first cell of each kind is
    /// filled, because FindCellIndex stops at the first match. A null point is logged and leaves
    /// every cell untouched.
    /// </summary>
    public void FillFromPoint(IFullPointRecord point, UpdateMode mode)
    {
        if (point == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405768185));
            return;
        }
        int index = FindCellIndex(ColumnKind.PntId);
        // The id is written to both the PntId and CompletePntId columns, and only once a number
        // has been assigned.
        if (index >= 0 && point.GetId() != null && point.GetId().IsNumberAssigned())
            SetValue(index, point.GetId());
        index = FindCellIndex(ColumnKind.CompletePntId);
        if (index >= 0 && point.GetId() != null && point.GetId().IsNumberAssigned())
            SetValue(index, point.GetId());
        index = FindCellIndex(ColumnKind.Coord_X);
        if (index >= 0 && point.HasCoordinateA())
            SetValue(index, point.GetCoordinateA());
        index = FindCellIndex(ColumnKind.Coord_Y);
        if (index >= 0 && point.HasCoordinateB())
            SetValue(index, point.GetCoordinateB());
        index = FindCellIndex(ColumnKind.Coord_Z);
        if (index >= 0 && point.HasCoordinateC())
            SetValue(index, point.GetCoordinateC());
        // Precision has no availability test and is written whenever the column exists.
        index = FindCellIndex(ColumnKind.Prec);
        if (index >= 0)
            SetValue(index, point.GetPrecision());
        index = FindCellIndex(ColumnKind.Coord_X1);
        if (index >= 0 && point.GetExtendedA().HasCoordinateA())
            SetValue(index, point.GetExtendedA().GetCoordinateA());
        index = FindCellIndex(ColumnKind.Coord_Y1);
        if (index >= 0 && point.GetExtendedA().HasCoordinateB())
            SetValue(index, point.GetExtendedA().GetCoordinateB());
        index = FindCellIndex(ColumnKind.Coord_Z1);
        if (index >= 0 && point.GetExtendedA().HasCoordinateC())
            SetValue(index, point.GetExtendedA().GetCoordinateC());
        index = FindCellIndex(ColumnKind.Prec1);
        if (index >= 0 && point.GetExtendedA().HasType())
            SetValue(index, point.GetExtendedA().GetPrecision());
        index = FindCellIndex(ColumnKind.Coord_X2);
        if (index >= 0 && point.GetExtendedB().HasCoordinateA())
            SetValue(index, point.GetExtendedB().GetCoordinateA());
        index = FindCellIndex(ColumnKind.Coord_Y2);
        if (index >= 0 && point.GetExtendedB().HasCoordinateB())
            SetValue(index, point.GetExtendedB().GetCoordinateB());
        index = FindCellIndex(ColumnKind.Coord_Z2);
        if (index >= 0 && point.GetExtendedB().HasCoordinateC())
            SetValue(index, point.GetExtendedB().GetCoordinateC());
        index = FindCellIndex(ColumnKind.Prec2);
        if (index >= 0 && point.GetExtendedB().HasType())
            SetValue(index, point.GetExtendedB().GetPrecision());
        GPntGeometry geom;
        int geographic_b = FindCellIndex(ColumnKind.Geographic_B);
        int geographic_l = FindCellIndex(ColumnKind.Geographic_L);
        int geographic_h = FindCellIndex(ColumnKind.Geographic_H);
        // The geometry is fetched only when a geographic column exists, so the resolver is not
        // called for tables without one.
        if (geographic_b >= 0 || geographic_l >= 0 || geographic_h >= 0)
        {
            geom = point.GetExtendedC().GetTypedItem();
            // When the point carries no ready geometry and a resolver is registered, it is derived
            // from the first extended record instead.
            if (!geom.IsReady() && GPoint.GetGeometryResolver() != null)
            {
                GPoint.GetGeometryResolver().Resolve(point.GetExtendedA(), out geom);
            }
            if (geographic_b >= 0 && geom.HasCoordinateD())
                SetValue(geographic_b, geom.GetCoordinateD());
            if (geographic_l >= 0 && geom.HasCode())
                SetValue(geographic_l, geom.GetCoordinateE());
            if (geographic_h >= 0 && geom.HasNote())
                SetValue(geographic_h, geom.GetCoordinateF());
        }
        index = FindCellIndex(ColumnKind.Code);
        if (index >= 0)
            SetValue(index, point.GetCode());
        index = FindCellIndex(ColumnKind.Note);
        if (index >= 0)
            SetValue(index, point.GetNote());
        index = FindCellIndex(ColumnKind.Type);
        if (index >= 0)
            SetValue(index, point.GetType());
        index = FindCellIndex(ColumnKind.Origin);
        if (index >= 0)
            SetValue(index, point.GetOrigin());
        // Both the CadastreNo and CadastreName columns receive the cadastre number taken from the
        // point id.
        index = FindCellIndex(ColumnKind.CadastreNo);
        if (index >= 0)
            SetValue(index, point.GetId().GetCadastreNo());
        index = FindCellIndex(ColumnKind.CadastreName);
        if (index >= 0)
            SetValue(index, point.GetId().GetCadastreNo());
        index = FindCellIndex(ColumnKind.KatuzeMer);
        if (index >= 0)
            SetValue(index, point.GetCadastreNo());
        index = FindCellIndex(ColumnKind.ZpmzMer);
        if (index >= 0)
            SetValue(index, point.GetZpmzNo());
    }

    /// <summary>
    /// A distance that is not ready is skipped, so the cell keeps its previous content instead of
    /// being cleared as SetValue would do.
    /// </summary>
    public void FillDistance(GDistance result)
    {
        int index = FindCellIndex(ColumnKind.Distance);
        if (index >= 0 && result.IsReady())
            SetValue(index, result);
    }

    /// <summary>
    /// Follows the same column-lookup pattern as FillFromPoint, writing each measured value only
    /// when its column exists and the measurement has it.
    /// </summary>
    public void FillFromMeasurement(GMeasData data)
    {
        int index = FindCellIndex(ColumnKind.PntId);
        if (index >= 0 && data.PntId() != null && data.PntId().IsNumberAssigned())
            SetValue(index, data.PntId());
        index = FindCellIndex(ColumnKind.HzAngle);
        if (index >= 0 && data.HasHzAngle())
            SetValue(index, data.GetHzAngle());
        index = FindCellIndex(ColumnKind.ZAngle);
        if (index >= 0 && data.HasZenithAngle())
            SetValue(index, data.GetZAngle());
        // Distance goes through FillDistance, which writes only a ready distance.
        FillDistance(data.GetDistance());
        index = FindCellIndex(ColumnKind.HeightDifference);
        if (index >= 0 && data.HasHeightDifference())
            SetValue(index, data.GetHeightDiff());
        index = FindCellIndex(ColumnKind.SignalHeight);
        if (index >= 0 && data.HasSignalHeight())
            SetValue(index, data.GetSignalHeight());
        index = FindCellIndex(ColumnKind.OrthogonalRad);
        if (index >= 0 && data.HasOrthogonalRad())
            SetValue(index, data.GetOrthogonalRad());
        index = FindCellIndex(ColumnKind.OrthogonalPerp);
        if (index >= 0 && data.HasOrthogonalPerp())
            SetValue(index, data.GetOrthogonalPerp());
        index = FindCellIndex(ColumnKind.LevellingBack);
        if (index >= 0 && data.HasLevelingBack())
            SetValue(index, data.GetLevelingBack());
        index = FindCellIndex(ColumnKind.LevellingFwd);
        if (index >= 0 && data.HasLevelingForward())
            SetValue(index, data.GetLevelingForward());
        index = FindCellIndex(ColumnKind.LevellingSide);
        if (index >= 0 && data.HasLevelingSide())
            SetValue(index, data.GetLevelingSide());
        // Code and observation type are written whenever their columns exist; the ObservationType
        // overload chooses the text from the measurement itself.
        index = FindCellIndex(ColumnKind.Code);
        if (index >= 0)
            SetValue(index, data.GetCode());
        index = FindCellIndex(ColumnKind.ObservationType);
        if (index >= 0)
            SetValue(index, data);
    }

    /// <summary>
    /// How a measured point is added to the table: as it is (None, Default), appended after the
    /// rows already there, replacing them, or as a logical point.
    /// </summary>
    public enum UpdateMode
    {
        None = 0,
        Default,
        Append,
        Replace,
        Logical
    }
}
