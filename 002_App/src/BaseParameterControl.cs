/*
 * Wraps a spreadsheet editor, held in Engine and created by EditorFactory in the constructor, as a
 * parameter table control. Most grid members pass straight through to Engine, while the label,
 * scale, filter, formatter, active row and column, and modified flag are kept in local fields. Two
 * handler lists, for parameter changes and state changes, are added to and removed from without
 * locks and raised to listeners with this control as sender. Cell writers treat a negative row or
 * column in one of two ways: they either route it to the header or log it and drop the write.
 */
using System.Collections.Generic;
using System.Windows;
using Zalsatra.Core.BaseTypes;

public class BaseParameterControl : EventArgsBase
{
    /// <summary>
    /// What happened to a cell of the table when its handler is asked (ToolContext).
    /// </summary>
    public enum EditAction
    {
        None,
        Edited,
        Selected,
    }

    /// <summary>
    /// Listeners for parameter changes; changed only through AddParameterChanged and
    /// RemoveParameterChanged, invoked by RaiseParameterChanged.
    /// </summary>
    private ReportEventHandler _parameterChanged;
    /// <summary>
    /// Listeners for state changes; invoked by RaiseStateChanged and also by SelectColumn after a
    /// column is selected.
    /// </summary>
    private ValueChangedHandler _stateChanged;
    /// <summary>
    /// Protected so a subclass can supply its own editor; stays null when the control is built with
    /// false, and every forwarding member needs it set first.
    /// </summary>
    protected ISpreadsheetEditor Engine;
    private ItemFilter _filter;
    private ValueFormatter _context;
    private bool _isModified;

    private string _label = string.Empty;
    private double _scale = 1;
    /// <summary>
    /// Active column and row both start at 1, not 0, through casts of the int literal.
    /// </summary>
    private RowIndex _activeColumn = (RowIndex)1;
    private IntValue _activeRow = (IntValue)1;

    /// <summary>
    /// Chains to the other constructor with true, so a control built this way always has an editor.
    /// </summary>
    public BaseParameterControl() : this(true)
    {

    }

    public BaseParameterControl(bool aggMenuAssegnamento)
    {
        // Only when the flag is true does the factory create an editor, which receives this
        // control.
        if (aggMenuAssegnamento)
        {
            Engine = EditorFactory.Create(this);
        }
    }

    public void AddParameterChanged(ReportEventHandler e)
    {
        ReportEventHandler pc;
        ReportEventHandler npc;
        do
        {
            pc = _parameterChanged;
            npc = (ReportEventHandler)System.Delegate.Combine(pc, e);
        }
        // Lock-free add: read the current list, build a combined list, and store it only if the
        // field still holds what was read; if another thread changed it in between,
        // CompareExchange returns a different value and the loop retries with the new list.
        while (System.Threading.Interlocked.CompareExchange(ref _parameterChanged, npc,
                   pc) != pc);
    }

    /// <summary>
    /// Same retry loop as AddParameterChanged, but Delegate.Remove drops one matching handler;
    /// removing a handler that was never added leaves the list as it was.
    /// </summary>
    public void RemoveParameterChanged(ReportEventHandler e)
    {
        ReportEventHandler pc;
        ReportEventHandler npc;
        do
        {
            pc = _parameterChanged;
            npc = (ReportEventHandler)System.Delegate.Remove(pc, e);
        }
        while (System.Threading.Interlocked.CompareExchange(ref _parameterChanged, npc,
                   pc) != pc);
    }

    public void RaiseParameterChanged(RowEventArgs e)
    {
        // The null-conditional reads the field once, so no call happens when the list is empty,
        // and a concurrent removal cannot null it between check and call.
        _parameterChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Same compare-exchange loop as AddParameterChanged, applied to the state-change list.
    /// </summary>
    public void AddStateChanged(ValueChangedHandler value)
    {
        ValueChangedHandler pc;
        ValueChangedHandler npc;
        do
        {
            pc = _stateChanged;
            npc = (ValueChangedHandler)System.Delegate.Combine(pc, value);
        }
        while (System.Threading.Interlocked.CompareExchange(ref _stateChanged, npc,
                   pc) != pc);
    }

    /// <summary>
    /// Same compare-exchange loop as RemoveParameterChanged, applied to the state-change list.
    /// </summary>
    public void RemoveStateChanged(ValueChangedHandler value)
    {
        ValueChangedHandler pc;
        ValueChangedHandler npc;
        do
        {
            pc = _stateChanged;
            npc = (ValueChangedHandler)System.Delegate.Remove(pc, value);
        }
        while (System.Threading.Interlocked.CompareExchange(ref _stateChanged, npc,
                   pc) != pc);
    }

    public void RaiseStateChanged(RowContext e)
    {
        _stateChanged?.Invoke(this, e);
    }

    public string GetLabel()
    {
        return _label;
    }

    public void SetLabel(string value)
    {
        _label = value;
    }

    public double GetScale()
    {
        return _scale;
    }

    public void SetScale(double value)
    {
        _scale = value;
    }

    public ItemFilter GetFilter()
    {
        return _filter;
    }

    public void SetFilter(ItemFilter value)
    {
        _filter = value;
    }

    public ValueFormatter GetContext()
    {
        return _context;
    }

    public void SetContext(ValueFormatter value)
    {
        _context = value;
    }

    public virtual List<ExportLabel> GetExtraItems()
    {
        return null;
    }

    public RowIndex GetActiveColumn()
    {
        return _activeColumn;
    }

    public void SetActiveColumn(RowIndex value)
    {
        _activeColumn = value;
    }

    public IntValue GetActiveRow()
    {
        return _activeRow;
    }

    public void SetActiveRow(IntValue value)
    {
        _activeRow = value;
    }

    public int GetRowCount()
    {
        return Engine.GetRowCount();
    }

    public void SetRowCount(int value)
    {
        Engine.SetRowCount(value);
    }

    public int GetColumnCount()
    {
        return Engine.GetColumnCount();
    }

    public void SetColumnCount(int value)
    {
        Engine.SetColumnCount(value);
    }

    public int GetPadding()
    {
        return Engine.GetColumnCount();
    }

    public GridCell GetGlyph()
    {
        return Engine.GetGlyph();
    }

    public void SetGlyph(GridCell value)
    {
        Engine.SetGlyph(value);
    }

    public GridCell GetHoverGlyph()
    {
        return Engine.GetHoverGlyph();
    }

    public void SetHoverGlyph(GridCell value)
    {
        Engine.SetHoverGlyph(value);
    }

    public bool GetIsReadOnly()
    {
        return Engine.GetIsReadOnly();
    }

    public void SetIsReadOnly(bool value)
    {
        Engine.SetIsReadOnly(value);
    }

    public bool GetIsVisible()
    {
        return Engine.GetIsVisible();
    }

    public void SetIsVisible(bool value)
    {
        Engine.SetIsVisible(value);
    }

    public FrameworkElement GetVisualElement()
    {
        return Engine.GetVisualElement();
    }

    public virtual void RefreshView()
    {
        Engine.RefreshView();
    }

    /// <summary>
    /// Only null or "" count as empty, so a cell holding only spaces counts as having a value here
    /// and in HasCellValue.
    /// </summary>
    public bool IsCellEmpty(IntValue row, RowIndex col)
    {
        return string.IsNullOrEmpty(GetCellText(row, col));
    }

    public bool HasCellValue(IntValue row, RowIndex col)
    {
        return !IsCellEmpty(row, col);
    }

    public bool TryGetInt(IntValue row, RowIndex col, out int status)
    {
        return Engine.TryGetInt(row, col, out status);
    }

    public bool TryGetDouble(IntValue row, RowIndex col, out double status)
    {
        return Engine.TryGetDouble(row, col, out status);
    }

    /// <summary>
    /// Fixed column widths per data type; for example HeightDifference gives 9, while Num, Distance
    /// and Z give 10.
    /// </summary>
    public int GetTypeWidth(DataType type)
    {
        switch (type)
        {
            case DataType.Num:
                return 10;
            case DataType.HeightDifference:
                return 9;
            case DataType.Distance:
                return 10;
            case DataType.Z:
                {
                    return 10;
                }
            default:
                // Any other type logs a looked-up message with the type and returns 0 as the
                // width.
                Logger.Log(CacheDecoder.Lookup(1405974764), type, null, Logger.LogOptions.None);
                return 0;
        }
    }

    /// <summary>
    /// Returns true whatever the editor does with the value.
    /// </summary>
    public bool SetNumericValue(IntValue row, double value)
    {
        Engine.SetNumericValue(row, value);
        return true;
    }

    public void SetCellFormat(IntValue row, RowIndex col, CellKind kind)
    {
        Engine.SetCellFormat(row, col, kind);
    }

    /// <summary>
    /// A negative row or column addresses a header: row -1, col 3 goes to SetHeaderText, while row
    /// 2, col 3 goes to the body.
    /// </summary>
    public void SetCellText(IntValue row, RowIndex col, string toSet)
    {
        if ((int)row < 0 || (int)col < 0)
        {
            Engine.SetHeaderText(row, col, toSet);
        }
        else
        {
            Engine.SetCellText(row, col, toSet);
        }
    }

    /// <summary>
    /// Negative coordinates are logged and ignored here, unlike SetCellText; a provider that is not
    /// ready puts an empty string in the cell instead of a value.
    /// </summary>
    public void SetCellValue(IntValue row, RowIndex col, IScalarProvider toSet)
    {
        if ((int)row < 0 || (int)col < 0)
        {
            Logger.Log(string.Format(CacheDecoder.Lookup(1405974723), row, col));
            return;
        }

        if (toSet.IsReady())
        {
            Engine.SetCellValue(row, col, toSet.GetValue());
        }
        else
        {
            Engine.SetCellString(row, col, string.Empty);
        }
    }

    /// <summary>
    /// Integer overload with the same guard: negative coordinates are logged and nothing is
    /// written.
    /// </summary>
    public void SetCellValue(IntValue row, RowIndex col, int toSet)
    {
        if ((int)row < 0 || (int)col < 0)
        {
            Logger.Log(string.Format(CacheDecoder.Lookup(1405974556), row, col));
            return;
        }

        Engine.SetCellInt(row, col, toSet);
    }

    /// <summary>
    /// Routes like SetCellText, but body cells go through SetCellString.
    /// </summary>
    public void SetCellString(IntValue row, RowIndex col, string toSet)
    {
        if ((int)row < 0 || (int)col < 0)
        {
            Engine.SetHeaderText(row, col, toSet);
        }
        else
        {
            Engine.SetCellString(row, col, toSet);
        }
    }

    public void ClearCell(IntValue row, RowIndex col)
    {
        Engine.ClearCell(row, col);
    }

    public int GetCellIntWithDefault(IntValue row, RowIndex col, string text, int defaultValue)
    {
        return Engine.GetCellIntWithDefault(row, col, text, defaultValue);
    }

    public bool IsCellEqual(IntValue row, RowIndex col, int value)
    {
        return Engine.IsCellEqual(row, col, value);
    }

    public void MoveCursor(int xrowToCopy, int yrowToCopy)
    {
        Engine.MoveCursor(xrowToCopy, yrowToCopy);
    }

    /// <summary>
    /// The string is converted explicitly to a ColumnDescriptor, and each field under the looked-up
    /// key is written as row text at col + y; with col 4 and three fields, rows 4, 5 and 6 are
    /// filled.
    /// </summary>
    public void LoadRows(string valToSearch, int col)
    {
        ColumnDescriptor list = (ColumnDescriptor)valToSearch;
        for (int y = 0; y < list.CountFields(CacheDecoder.Lookup(1405698156)); y++)
        {
            string xT = (string)list.FieldAt(y, CacheDecoder.Lookup(1405698156));
            Engine.SetRowText(ChangeKind2.Derivative, col + y, xT);
        }
    }

    /// <summary>
    /// Empty hook that ResolveIndex calls after each resolution; subclasses override it to react to
    /// the resolved column.
    /// </summary>
    public virtual void OnColumnChanged(RowIndex col)
    {
    }

    public void ClearSelection()
    {
        Engine.ClearSelection();
    }

    public void ResetLayout()
    {
        Engine.ResetLayout();
    }

    /// <summary>
    /// The editor resolves the possibly null index, then the hook runs before the result is
    /// returned.
    /// </summary>
    public virtual RowIndex ResolveIndex(RowIndex? index, SelectionInfo selection)
    {
        RowIndex resolved = Engine.ResolveIndex(index);
        OnColumnChanged(resolved);
        return resolved;
    }

    /// <summary>
    /// The column is selected in the editor first, then state listeners get a RowContext carrying
    /// this control, the column and the source.
    /// </summary>
    public virtual void SelectColumn(RowIndex col, RowOwner source)
    {
        Engine.SelectColumn(col);
        _stateChanged?.Invoke(this, new RowContext(this, col, source));
    }

    public string GetCellText(IntValue row, RowIndex col)
    {
        return Engine.GetCellText(row, col);
    }

    /// <summary>
    /// Returns the default item both for a null or whitespace-only cell and for text that does not
    /// parse as a double; only a parsed value yields a new item.
    /// </summary>
    public GNumericItem GetCellNumber(IntValue row, RowIndex col)
    {
        GNumericItem found = default(GNumericItem);

        if (string.IsNullOrWhiteSpace(Engine.GetCellText(row, col)))
            return found;

        if (Engine.TryGetDouble(row, col, out double value))
            found = new GNumericItem(value);

        return found;
    }

    public bool GetIsModified()
    {
        return _isModified;
    }

    public void SetIsModified(bool value)
    {
        _isModified = value;
    }

    public void SetCellState(IntValue row, RowIndex col, CellMode mode)
    {
        Engine.SetCellState(row, col, mode);
    }

    /// <summary>
    /// Maps true to Ok, false to No and null to NULL before forwarding to the CellMode overload.
    /// </summary>
    public void SetCellState(IntValue row, RowIndex col, System.Nullable<bool> status)
    {
        var toCompare = status;
        if (toCompare == true)
            SetCellState(row, col, CellMode.Ok);
        else if (toCompare == false)
            SetCellState(row, col, CellMode.No);
        else
            SetCellState(row, col, CellMode.NULL);
    }

    /// <summary>
    /// A single cell is wrapped in a CellRange2 so the editor receives the same range form as the
    /// other overload.
    /// </summary>
    public void SetCellStyle(IntValue row, RowIndex col, CellStyle3 style)
    {
        Engine.SetCellStyle(new CellRange2(row, col), style);
    }

    public void SetCellStyle(CellRange2 range, CellStyle3 style)
    {
        Engine.SetCellStyle(range, style);
    }

    public void ResetColumn(RowIndex col)
    {
        Engine.ResetColumn(col);
    }

    /// <summary>
    /// Predicate on a ToolContext, stored through SetFilter and returned by GetFilter.
    /// </summary>
    public delegate bool ItemFilter(ToolContext sender);
}
