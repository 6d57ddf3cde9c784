/// <summary>
/// The flags and the match results of PointRecorder2 (the "store computed points" step of the tools).
/// </summary>
public sealed partial class PointRecorder2
{
    /// <summary>
    /// How computed points are stored. The tools set the computed-Z flag (value 2, also written
    /// Update and ZCoordinate by their callers) before they hand their points to MatchPoint.
    /// </summary>
    [System.Flags]
    public enum RecordFlags
    {
        DontStoreTempPointToDb = 1,
        UseInterpolatedOrComputedPointZ = 2,
        Update = UseInterpolatedOrComputedPointZ,
        ZCoordinate = UseInterpolatedOrComputedPointZ
    }

    /// <summary>
    /// How a computed point matches the stored point of the same id. Cancelled (value 5, also
    /// written Cancel and AllPointsOutsideArea by the callers) stops a tool's loop over its points.
    /// </summary>
    public enum MatchResult
    {
        NoDupl = 0,
        NonExistPnt = 1,
        IdenticPnt = 2,
        DiffCoordXYZ = 3,
        DiffPrec = 4,
        Cancelled = 5,
        Cancel = Cancelled,
        AllPointsOutsideArea = Cancelled
    }
}
