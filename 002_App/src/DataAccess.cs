/// <summary>
/// Access a tool asks for on the objects it walks (DataObjectContext.SetAccess).
/// </summary>
public enum DataAccess
{
    Read,
    Write,
}
