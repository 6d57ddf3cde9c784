using System;

/// <summary>
/// How a point is looked up in an observation list (FindObservation/FindObservationIndex): the
/// found point must have a position or a height, a missing point is reported, and Silent keeps
/// the position and height errors quiet. Find is the plain lookup; FindOrReport, Position and
/// Coordinates are the names callers use for reporting a missing point and for requiring a
/// position.
/// </summary>
[Flags]
public enum LookupFlags
{
    Find = 0,
    RequirePosition = 1,
    RequireHeight = 2,
    Silent = 4,
    ReportMissing = 8,
    FindOrReport = ReportMissing,
    Position = RequirePosition,
    Coordinates = RequirePosition,
    /// <summary>Every check of a planar lookup: the point must exist (reported when missing) and have a position.</summary>
    All = RequirePosition | ReportMissing,
}
