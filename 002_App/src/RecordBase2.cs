/// <summary>
/// Base of the sortable records shown in a list with custom columns: a record gives the value of
/// each column it has, and none for the others. The records are rows of a list view's
/// EntryCollection (the pick lists of FilterLayerWork), so they are list rows (PointRecord5, with
/// its AllVisible check box): a column the record gives is read from GetCellValue, any other as
/// a row reads it.
/// </summary>
public abstract class RecordBase2 : PointRecord5
{
    public virtual object GetCellValue(ColumnKind column)
    {
        return null;
    }

    public override object ReadValue(ColumnKind column)
    {
        object value = GetCellValue(column);
        return value ?? base.ReadValue(column);
    }
}
