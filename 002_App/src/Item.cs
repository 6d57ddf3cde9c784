/// <summary>
/// One printed page of a diagram table: the first and the last row it holds.
/// </summary>
public sealed class Item
{
    private RowIndex firstRow;
    private RowIndex lastRow;

    public RowIndex GetFirstRow()
    {
        return firstRow;
    }

    public void SetFirstRow(RowIndex value)
    {
        firstRow = value;
    }

    public RowIndex GetLastRow()
    {
        return lastRow;
    }

    public void SetLastRow(RowIndex value)
    {
        lastRow = value;
    }
}
