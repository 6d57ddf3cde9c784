using System;

/// <summary>
/// Columns shown in a measurement list, one bit a field (see ParameterUtils.ApplyDisplayFlags).
/// </summary>
[Flags]
public enum ParameterFlags
{
    None = 0,
    Null = None,
    Prefix = 1,
    Num = 2,
    Code = 4,
    X = 8,
    Y = 16,
    Z = 32,
    Type = 64,
    Prec = 128,
    Origin = 256,
    HzAngle = 512,
    ZAngle = 1024,
    Dist = 2048,
    HeighDiff = 4096,
    SignalHeight = 8192,
    LevellingBack = 1 << 21,
    LevellingFwd = 1 << 22,
    LevellingSide = 1 << 23,
    Default = Prefix | Num | Code | X | Y | Z,
    DefaultPopup = Prefix | Num | Code
}
