using System;

/// <summary>
/// Where a document or view lookup comes from (WindowManagerBase.CanApply/ResolveEntry,
/// IFieldValidator): ReadOnly is a flag that stops at the parsed entry without opening a source.
/// </summary>
[Flags]
public enum LookupMode
{
    None = 0,
    HotSpot = 1,
    File = 2,
    MainWindow = 4,
    Start = 8,
    ReadOnly = 16,
}
