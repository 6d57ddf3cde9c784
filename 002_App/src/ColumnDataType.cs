/// <summary>
/// Sort order of a list column (None, Ascending, Descending) and the kind of data it shows (Text,
/// Numeric); a column that has neither reads as None under any of its names.
/// </summary>
public enum ColumnDataType
{
    None = 0,
    Unsorted = None,
    Unknown = None,
    Default = None,
    Ascending = 1,
    Asc = Ascending,
    Descending = 2,
    Desc = Descending,
    Text = 3,
    Numeric = 4
}
