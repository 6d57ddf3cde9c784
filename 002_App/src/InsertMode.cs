/// <summary>
/// Where a row or column is inserted in a diagram table.
/// </summary>
public enum InsertMode
{
    None = 0
}
