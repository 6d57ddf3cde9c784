/// <summary>
/// Which points a coordinate comparison report lists, and the order of a traverse.
/// </summary>
public enum CoordsReportType
{
    All = 0,
    Differences,
    Overdisplaced,
    RemainingFirst,
    DistLeft,
    DistRight
}
