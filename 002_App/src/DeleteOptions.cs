using System;

/// <summary>
/// How a record is removed from a data source: IgnoreLock removes a locked record too.
/// </summary>
[Flags]
public enum DeleteOptions
{
    None = 0,
    IgnoreLock = 1 << 0
}
