/// <summary>
/// View modes numbered explicitly, from None (0) to Spreadsheet (4).
/// </summary>
public enum ListViewMode {
    None = 0,
    BaseListView = 1,
    Report = 2,
    Grid = 3,
    Spreadsheet = 4
}
