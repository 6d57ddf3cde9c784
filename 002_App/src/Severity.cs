using System;

/// <summary>
/// Level of a message of an import or a check (ConfigEntry2, the import rows): a set of flags, tested
/// with &amp;: Error writes the line to the protocol, InvalidCode quotes the field that broke, AskUser
/// asks whether to go on, Abort and Fatal stop. MeasureTable gives a refused line Success or Warning.
/// </summary>
[Flags]
public enum Severity
{
    None = 0,
    Verbose = 1 << 0,
    Debug = 1 << 1,
    Progress = 1 << 2,
    Success = Error | AskUser,
    Skipped = 1 << 4,
    Information = 1 << 5,
    Warning = Error | InvalidCode | AskUser,
    Error = 1 << 7,
    InvalidCode = 1 << 8,
    AskUser = 1 << 9,
    Abort = 1 << 10,
    Critical = 1 << 11,
    Fatal = 1 << 12
}
