using System.Windows;

/// <summary>
/// The spreadsheet engine behind a grid control (BaseParameterControl.Engine, PointListViewModel's
/// model; SpreadsheetView is one): row and column counts, cell glyphs, read-only and visible state,
/// the visual element, and the cell reads and writes the control passes on.
/// </summary>
public interface ISpreadsheetEditor
{
    int GetRowCount();
    void SetRowCount(int value);
    int GetColumnCount();
    void SetColumnCount(int value);
    GridCell GetGlyph();
    void SetGlyph(GridCell value);
    GridCell GetHoverGlyph();
    void SetHoverGlyph(GridCell value);
    bool GetIsReadOnly();
    void SetIsReadOnly(bool value);
    bool GetIsVisible();
    void SetIsVisible(bool value);
    FrameworkElement GetVisualElement();
    void RefreshView();
    bool TryGetInt(IntValue row, RowIndex col, out int value);
    bool TryGetDouble(IntValue row, RowIndex col, out double value);
    void SetNumericValue(IntValue row, double value);
    void SetCellFormat(IntValue row, RowIndex col, CellKind kind);
    void SetHeaderText(IntValue row, RowIndex col, string text);
    void SetCellText(IntValue row, RowIndex col, string text);
    void SetCellValue(IntValue row, RowIndex col, double value);
    void SetCellString(IntValue row, RowIndex col, string text);
    void SetCellInt(IntValue row, RowIndex col, int value);
    void ClearCell(IntValue row, RowIndex col);
    int GetCellIntWithDefault(IntValue row, RowIndex col, string text, int defaultValue);
    bool IsCellEqual(IntValue row, RowIndex col, int value);
    void MoveCursor(int column, int row);
    void SetRowText(ChangeKind2 kind, int index, string text);
    void ClearSelection();
    void ResetLayout();
    RowIndex ResolveIndex(RowIndex? index);
    void SelectColumn(RowIndex col);
    string GetCellText(IntValue row, RowIndex col);
    void SetCellState(IntValue row, RowIndex col, CellMode mode);
    void SetCellStyle(CellRange2 range, CellStyle3 style);
    void ResetColumn(RowIndex col);
    /// <summary>The selected row of the list (PointListViewModel's selection), -1 when none.</summary>
    int GetSelectedIndex();
    void SetSelectedIndex(int value);
    /// <summary>The value of the selected item (null when none).</summary>
    object GetValue();
}
