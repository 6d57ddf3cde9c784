/// <summary>
/// Base of the sortable records shown in a list with custom columns: a record gives the value of
/// each column it has, and none for the others.
/// </summary>
public abstract class RecordBase2
{
    public virtual object GetCellValue(ColumnKind column)
    {
        return null;
    }
}
