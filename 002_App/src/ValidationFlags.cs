using System;

/// <summary>
/// What finishing a check does with its results.
/// </summary>
[Flags]
public enum ValidationFlags
{
    None = 0,
    Dimensions = 1,
    Annotations = 2,
    Report = 4,
    Highlight = 8,
    Confirm = 16,
    PairDistances = 32,
    SpaceBefore = 64,
    SpaceAfter = 128
}
