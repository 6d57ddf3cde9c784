using System;

/// <summary>
/// Marks of a change-journal entry (ReportContext): Linked ends a batch of changes, so undoing or
/// redoing all stops after that entry.
/// </summary>
[Flags]
public enum EntryFlags
{
    None = 0,
    Linked = 1,
}
