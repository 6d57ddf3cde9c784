/// <summary>
/// Wraps an event source and keeps one fixed grid cell, built once from a column and a row.
/// </summary>
public sealed class CellLocator : DataSourceWrapper
{
    private readonly GridCell location;

    public CellLocator(EventArgsBase source, IntValue column, RowIndex row) : base(source)
    {
        location = new GridCell(column, row);
    }

    public GridCell GetLocation()
    {
        return location;
    }
}
