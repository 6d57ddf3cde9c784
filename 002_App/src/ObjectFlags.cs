using System;

/// <summary>
/// How a change of a record's state (selection) is made known: Quiet and NoNotify publish no event,
/// Modified marks the record changed.
/// </summary>
[Flags]
public enum ObjectFlags
{
    None = 0,
    Quiet = 1 << 0,
    NoNotify = Quiet,
    Modified = 1 << 1,
    Selection = 1 << 2,
    All = Quiet | Modified | Selection
}
