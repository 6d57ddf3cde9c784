using System;

/// <summary>
/// Flags of a tolerance item; 8192 and 16384 are set by number by the distance check.
/// </summary>
[Flags]
public enum DimensionFlags
{
    None = 0,
    raAzimuth = 1,
    raFreeLinePointStore = 2,
    InvertComparison = 4
}
