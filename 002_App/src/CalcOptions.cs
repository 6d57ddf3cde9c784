using System;

/// <summary>
/// Options of a computation and state bits of a drawing element (DrawingElement.GetFlags2/SetFlags),
/// one bit a name. The names of the older computation code (NONE, VG_MEASURE_CALC_*, AVLB_*) stand
/// beside the newer ones; the empty set has several names.
/// </summary>
[Flags]
public enum CalcOptions : long
{
    None = 0,
    NONE = None,
    Default = None,
    VG_MEASURE_CALC_NONE = None,
    AVLB_NORMAL = None,

    /// <summary>No message boxes or reports of a failed check.</summary>
    Silent = 1L << 0,
    /// <summary>A tolerance check is evaluated but writes no report line.</summary>
    NoReport = 1L << 1,
    /// <summary>No protocol line is written for the measurement.</summary>
    NoProtocol = 1L << 2,
    Quiet = 1L << 3,
    SuppressMessages = 1L << 4,
    ShowErrors = 1L << 5,
    NotifyResults = 1L << 6,
    Interactive = 1L << 7,

    /// <summary>The element is switched off (DrawingElement.IsEnabled).</summary>
    Disabled = 1L << 8,
    Suspended = 1L << 9,
    Pending = 1L << 10,
    UserEdited = 1L << 11,
    SuppressRender = 1L << 12,
    ForceRender = 1L << 13,

    SelectedOnly = 1L << 14,
    ModifiedOnly = 1L << 15,
    FilteredOnly = 1L << 16,

    SkipTolerance = 1L << 17,
    NoToleranceCheck = 1L << 18,
    SkipAngleCheck = 1L << 19,

    /// <summary>Lines are taken as infinite, not as segments.</summary>
    InfiniteLine = 1L << 20,
    /// <summary>An intersection may lie on the extension of a segment.</summary>
    AllowExtension = 1L << 21,
    AllowAmbiguous = 1L << 22,
    PreferSecondSolution = 1L << 23,
    ClosestToReference = 1L << 24,
    /// <summary>A bearing is given in the full circle [0, 2π).</summary>
    FullCircle = 1L << 25,
    Planar = 1L << 26,
    Horizontal = 1L << 27,
    SimpleHeights = 1L << 28,
    ConsiderProjection = 1L << 29,
    AnglesOnly = 1L << 30,
    ScaleOnly = 1L << 31,
    RoundValue = 1L << 32,
    UseStationOrientation = 1L << 33,
    KeepSysOrient = 1L << 34,
    orthoNav = 1L << 35,
    forceFinish = 1L << 36,

    VG_MEASURE_CALC_FORBID_SIDE = 1L << 37,
    AVLB_EMODE_POINT = 1L << 38,
    AVLB_XP_ABPREC_SMALLUEXP = 1L << 39,
    AVLB_XP_ABPREC_SMALLUROW = 1L << 40,
}
