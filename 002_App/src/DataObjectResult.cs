using System;

/// <summary>
/// Answer of a DataObjectHandler to GDataSourceCursor.ForEachObject: go on, stop the walk, or the
/// object changed and is to be saved (unless the handler already stored it, Updated).
/// SaveProc and dwz are the names the object editors give a changed object; Error stops the walk.
/// </summary>
[Flags]
public enum DataObjectResult
{
    Continue = 0,
    Interrupt = 1,
    Updated = 2,
    EntryStatusChange = 4,
    Error = Interrupt,
    SaveProc = EntryStatusChange,
    dwz = EntryStatusChange,
}
