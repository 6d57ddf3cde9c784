/// <summary>
/// A rectangle of cells of a sheet: from a first column and row to a last column and row,
/// both included (a single cell when both corners are the same).
/// </summary>
public struct CellRange2
{
    private readonly IntValue firstColumn;
    private readonly RowIndex firstRow;
    private readonly IntValue lastColumn;
    private readonly RowIndex lastRow;

    public CellRange2(IntValue firstColumn, RowIndex firstRow, IntValue lastColumn, RowIndex lastRow)
    {
        this.firstColumn = firstColumn;
        this.firstRow = firstRow;
        this.lastColumn = lastColumn;
        this.lastRow = lastRow;
    }

    /// <summary>
    /// The single cell at a column and row.
    /// </summary>
    public CellRange2(IntValue column, RowIndex row) : this(column, row, column, row)
    {
    }

    public CellRange2(RowIndex row, IntValue column) : this(column, row, column, row)
    {
    }

    public IntValue GetFirstColumn() { return firstColumn; }
    public RowIndex GetFirstRow() { return firstRow; }
    public IntValue GetLastColumn() { return lastColumn; }
    public RowIndex GetLastRow() { return lastRow; }
    public GridCell GetTopLeft() { return new GridCell(firstColumn, firstRow); }
    public GridCell GetBottomRight() { return new GridCell(lastColumn, lastRow); }
}
