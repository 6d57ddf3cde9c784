using System;

/// <summary>
/// How point ids and points are shown (MeasurementSettings.DisplayMode, AppHost.NextNumPrefix):
/// which default parts of the prefix are left out, the extended prefix, and the parts of a point
/// that are written. UseSettings takes the choice from the user's line options.
/// </summary>
[Flags]
public enum DisplayFlags
{
    None = 0,
    UnitHeight = 1 << 0,
    DefaultDistrict = 1 << 1,
    DefaultZPMZ = 1 << 2,
    UseSettings = 1 << 3,
    ExtendedPrefix = 1 << 4,
    Code = 1 << 5,
    P = 1 << 6,
    A = 1 << 7,
    O = 1 << 8,
    Full = ExtendedPrefix | Code
}
