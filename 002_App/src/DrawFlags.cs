using System;

/// <summary>
/// How points are looked for in data sources (DataRequest, FindPoint, FindMatches): complete or
/// number-only match, first match, unique match, skipping used records, and which layers and kinds
/// of data take part.
/// </summary>
[Flags]
public enum DrawFlags
{
    None = 0,
    StopAtFirst = 1 << 0,
    FirstMatch = 1 << 1,
    RequireUnique = 1 << 2,
    ReportNotFound = 1 << 3,
    SkipUsed = 1 << 4,
    CompleteSearch = 1 << 5,
    IncompleteSearch = 1 << 6,
    IdOnly = 1 << 7,
    Points = 1 << 8,
    Oriented = 1 << 9,
    Search = 1 << 10,
    Real = 1 << 11,
    Sim = 1 << 12,
    AllLayers = 1 << 13
}
