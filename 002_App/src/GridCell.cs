/// <summary>
/// A cell of a sheet or diagram grid: its column and its row (a location such as the anchor or
/// the cell under the mouse, or a size in columns and rows).
/// </summary>
public struct GridCell
{
    private readonly IntValue column;
    private readonly RowIndex row;

    public GridCell(IntValue column, RowIndex row)
    {
        this.column = column;
        this.row = row;
    }

    public IntValue GetColumn() => column;

    public RowIndex Row => row;
}
