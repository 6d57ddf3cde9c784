using System;

/// <summary>
/// Level of a message of an import or a check (ConfigEntry2, the import rows): a set of flags, tested
/// with &amp;, from success and progress up to errors that abort, ask the user or are fatal.
/// </summary>
[Flags]
public enum Severity
{
    None = 0,
    Verbose = 1 << 0,
    Debug = 1 << 1,
    Progress = 1 << 2,
    Success = 1 << 3,
    Skipped = 1 << 4,
    Information = 1 << 5,
    Warning = 1 << 6,
    Error = 1 << 7,
    InvalidCode = 1 << 8,
    AskUser = 1 << 9,
    Abort = 1 << 10,
    Critical = 1 << 11,
    Fatal = 1 << 12
}
