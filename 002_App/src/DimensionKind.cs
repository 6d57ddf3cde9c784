/// <summary>
/// Kind of a checked item or annotation; Any matches every kind.
/// </summary>
public enum DimensionKind
{
    Any = 0,
    Limit = 1,
    Error,
    Warning,
    Info,
    Point,
    Line,
    List,
    First,
    Second,
    Horizontal,
    Vertical,
    Hidden,
    Unspecified
}
