/// <summary>
/// Precision class of a distance check (DistanceCheck rows keep it as the number 1 to 7 read from
/// their file; ValidationRules.PrecisionForMode turns it into a point precision). Default (1) is
/// the class of an unknown name; the distance check settings name the first four classes ModeOne
/// to ModeFour.
/// </summary>
public enum SelectionState
{
    Default = 1,
    OPERATION_X = 2,
    OPERATION_C = 3,
    OPERATION_V = 4,
    OPERATION_B = 5,
    OPERATION_L = 6,
    ModeOne = OPERATION_X,
    ModeTwo = OPERATION_C,
    ModeThree = OPERATION_V,
    ModeFour = OPERATION_B,
}
