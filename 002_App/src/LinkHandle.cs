using System;

/// <summary>
/// Secondary actions of a node link, as flags.
/// </summary>
[Flags]
public enum LinkHandle
{
    None = 0,
    Selection = 1,
    Erase = 2
}
