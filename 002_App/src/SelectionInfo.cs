/// <summary>
/// How a sheet's row index is resolved or what changed in its selection (SheetBase.ResolveIndex,
/// MeasurementSheet).
/// </summary>
public enum SelectionInfo
{
    None,
    AppendSelection,
    ExpandDown,
    Only_new_record,
    RowsChanged,
}
