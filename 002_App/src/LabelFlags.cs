/// <summary>
/// Option bits of GraphOptions (GetFlags/SetFlags): the columns and marks of the point comparison
/// and traverse closure report, the statistics report switches and the drawing/listing choices of
/// the options page. Only tested by '&amp;' against each other and never stored as a number, so each
/// bit is simply the next one.
/// </summary>
[System.Flags]
public enum LabelFlags : long
{
    None = 0,

    // Point comparison / traverse closure report (TraverseProcessor)
    UseLocateNormal = 1L << 0,
    CompareOwnGeometry = 1L << 1,
    SameSource = 1L << 2,
    Selected = 1L << 3,
    MarkDeviations = 1L << 4,
    MarkUnmatched = 1L << 5,
    ScattersDisplacedPoints = 1L << 6,
    PrecScattersPoints = 1L << 7,
    HzColumns = 1L << 8,
    VtColumns = 1L << 9,
    PrecColumns = 1L << 10,
    HDiffColumns = 1L << 11,
    VtDiffColumn = 1L << 12,
    DesiredPrecColumn = 1L << 13,
    SDifColumns = 1L << 14,
    SxyColumn = 1L << 15,
    DiffPositionColumn = 1L << 16,
    DiffBearingColumn = 1L << 17,
    CodeColumn = 1L << 18,

    // Statistics report (ChartLabelBuilder.WriteLabels)
    AbsoluteMode = 1L << 19,
    ShowSkipped = 1L << 20,
    ShowSelected = 1L << 21,

    // Drawing and listing options of the options page (PointInputPage)
    CalcPart = 1L << 22,
    AroundPoints = 1L << 23,
    Points = 1L << 24,
    DistWithoutContour = 1L << 25,
    PointsWithoutContour = 1L << 26,
    WallPoints = 1L << 27,
    SharpPoints = 1L << 28,
    ExtendDist = 1L << 29,
    JoinSurface = 1L << 30,
    DrawSurface = 1L << 31,
    WireFrame = 1L << 32,
    Proceed = 1L << 33,
    ListTrCm = 1L << 34,
    ListStake = 1L << 35,
    ListSpot = 1L << 36,
    ListParallel = 1L << 37,
    ListOrthogonal = 1L << 38,
    Preview = 1L << 39,
    WriteBottom = 1L << 40,
}
