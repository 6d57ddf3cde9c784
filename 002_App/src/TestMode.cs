/// <summary>
/// How a comparison or traverse is tested against its tolerance.
/// </summary>
public enum TestMode
{
    None = 0,
    Normal,
    Auto,
    Manual,
    Tolerance,
    NoTolerance,
    FixedTolerance,
    CoordinateTolerance,
    AverageTolerance,
    ByLength,
    ByPrecision,
    Unlimited
}
