/// <summary>
/// Where a row state change carried by a RowContext came from. The handlers test only for changes
/// made by the sheet itself (MeasurementSheet restyles its rows for those); a change from anywhere
/// else is None.
/// </summary>
public enum RowOwner
{
    None = 0,
    Sheet = 1
}
