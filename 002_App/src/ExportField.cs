using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// One column of a SurveyTable: its name, header and label, the kind of value it holds, the
/// values of its rows, the cell being filled (a text or a number), and how it is written (width,
/// alignment, decimals, hidden or ignored). Repeated columns form a group that MergeRepeatedCells
/// collapses, and a Start/End pair writes its two cells through one of them.
/// </summary>
public sealed class ExportField
{
    /// <summary>
    /// Role of a column in a Start/End pair.
    /// </summary>
    public enum PairRole
    {
        None = 0,
        Start,
        End
    }

    /// <summary>
    /// What the cell being filled holds: text (also when empty) or a number.
    /// </summary>
    public enum CellState
    {
        Text = 0,
        Number
    }

    private readonly PointRecorder owner;
    private readonly List<ColumnDescriptor> values = new List<ColumnDescriptor>();
    private ColumnDescriptor name;
    private ColumnDescriptor header;
    private string label;
    private ColumnKind kind;
    private PairRole pairRole;
    private string text;
    private GNumericItem number;
    private CellState state;
    private int order;
    private int deep;
    private int repeat;
    private bool ignored;
    private bool hidden;
    private bool pending;
    private int width;
    private int fixedWidth = -1;
    private int decimals;
    private int digits;
    private ColumnFormat2 format;

    public ExportField(PointRecorder owner)
    {
        this.owner = owner;
    }

    public PointRecorder GetOwner()
    {
        return owner;
    }

    public ColumnDescriptor GetName()
    {
        return name;
    }

    public void SetName(ColumnDescriptor value)
    {
        name = value;
    }

    public ColumnDescriptor GetHeader()
    {
        return header;
    }

    public void SetHeader(ColumnDescriptor value)
    {
        header = value;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    /// <summary>
    /// The label, whose metadata placeholders the writer substitutes.
    /// </summary>
    public string GetMetadataKey()
    {
        return label;
    }

    /// <summary>
    /// Prepares a column read from a header record: the cell is emptied, nothing is ignored or
    /// grouped, and the column is as wide as its header.
    /// </summary>
    public void Initialize()
    {
        Clear();
        order = 0;
        deep = 0;
        ignored = false;
        string headerText = (string)header;
        width = headerText == null ? 0 : headerText.Length;
    }

    public List<ColumnDescriptor> GetValues()
    {
        return values;
    }

    public void ClearValues()
    {
        values.Clear();
    }

    public ColumnKind GetKind()
    {
        return kind;
    }

    public void SetKind(ColumnKind value)
    {
        kind = value;
    }

    public PairRole GetPairRole()
    {
        return pairRole;
    }

    public void SetPairRole(PairRole value)
    {
        pairRole = value;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
        state = CellState.Text;
    }

    public GNumericItem GetNumber()
    {
        return number;
    }

    public void SetNumber(GNumericItem value)
    {
        number = value;
        state = CellState.Number;
    }

    public CellState GetState()
    {
        return state;
    }

    /// <summary>
    /// Empties the cell: no text, no number, back in the text state.
    /// </summary>
    public void Clear()
    {
        text = null;
        number = default(GNumericItem);
        state = CellState.Text;
    }

    public int GetOrder()
    {
        return order;
    }

    public void SetOrder(int value)
    {
        order = value;
    }

    /// <summary>
    /// Number of columns, this one first, that MergeRepeatedCells collapses; reset by the merge.
    /// </summary>
    public int GetDeep()
    {
        return deep;
    }

    public void SetDeep(int value)
    {
        deep = value;
    }

    /// <summary>
    /// Makes this column the first of a group of count repeated columns; the column stays
    /// mergeable after the group is merged.
    /// </summary>
    public void SetRepeat(int count)
    {
        repeat = count;
        deep = count;
    }

    public bool IsMergeable()
    {
        return repeat > 0;
    }

    public bool IsPending()
    {
        return pending;
    }

    public void SetPending(bool value)
    {
        pending = value;
    }

    public bool IsIgnored()
    {
        return ignored;
    }

    public void SetIgnored(bool value)
    {
        ignored = value;
    }

    public bool IsHidden()
    {
        return hidden;
    }

    public void SetHidden(bool value)
    {
        hidden = value;
    }

    /// <summary>
    /// Column width; a negative width is kept for aligned columns, whose size is its absolute value.
    /// </summary>
    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    /// <summary>
    /// A fixed width that overrides GetWidth when writing, or -1 when there is none.
    /// </summary>
    public int GetFixedWidth()
    {
        return fixedWidth;
    }

    public void SetFixedWidth(int value)
    {
        fixedWidth = value;
    }

    public int GetDecimals()
    {
        return decimals;
    }

    public void SetDecimals(int value)
    {
        decimals = value;
    }

    public int GetDigits()
    {
        return digits;
    }

    public void SetDigits(int value)
    {
        digits = value;
    }

    public ColumnFormat2 GetFormat()
    {
        return format;
    }

    public void SetFormat(ColumnFormat2 value)
    {
        format = value;
    }
}
