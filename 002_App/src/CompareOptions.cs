using System;

/// <summary>
/// How values are ordered when compared (see GAngle, GDistance, GHeight and GPntId CompareWithOptions).
/// </summary>
[Flags]
public enum CompareOptions
{
    None = 0,
    Default = None,
    Ascending = None,
    Descending = 0x01,
    Reverse = Descending,
    Absolute = 0x02,
    Distance = 0x04,
    Upwards = 0x08,
    IgnoreCase = 0x10,
    Numeric = 0x20
}
