/// <summary>
/// Mutable column and row pair; as a struct it copies on assignment, so setters change only that
/// copy.
/// </summary>
internal struct CellPosition
{
    private int column;
    private int row;
    public readonly int GetColumn()
    {
        return column;
    }
    public void SetColumn(int value)
    {
        column = value;
    }
    public readonly int GetRow()
    {
        return row;
    }
    public void SetRow(int value)
    {
        row = value;
    }
}
