using System;

/// <summary>
/// How checked elements are handed to their target: copied, or moved (taken off the source).
/// </summary>
[Flags]
public enum SaveTarget
{
    None = 0,
    Copy = 1,
    Move = 2
}
