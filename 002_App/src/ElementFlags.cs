using System;

/// <summary>
/// State of a computation element (tool, transformation, projection step): what changed, what is
/// shown in its protocol, and how its output is written.
/// </summary>
[Flags]
public enum ElementFlags
{
    None = 0,
    FirstStep = 1 << 0,
    InputChanged = 1 << 1,
    LineChanged = 1 << 2,
    ShowResiduals = 1 << 3,
    ShowParameters = 1 << 4,
    NoRecord = 1 << 5,
    HeaderPending = 1 << 6,
    HasReport = 1 << 7,
    HasTable = 1 << 8,
    NewProtocol = 1 << 9,
    Subtask = 1 << 10
}
