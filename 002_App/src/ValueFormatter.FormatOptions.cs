using System;

public sealed partial class ValueFormatter
{
    /// <summary>
    /// How a value is written: with or without the point id prefix, padded, plain. The named
    /// combinations are the ones the callers pass.
    /// </summary>
    [Flags]
    public enum FormatOptions
    {
        None = 0,
        HidePrefix = 1 << 0,
        ShowPrefix = 1 << 1,
        Padded = 1 << 2,
        Plain = 1 << 3,
        NotAssigned = 1 << 4,
        FirstRow = 1 << 5,
        AddFirstChar = 1 << 6,
        ForceXYZ = 1 << 7,

        Default = None,
        Standard = None,
        Short = HidePrefix,
        Compact = HidePrefix,
        EV_DIST = HidePrefix,
        Full = ShowPrefix,
        WithPrefix = ShowPrefix,
        Long = ShowPrefix,
        Complete = ShowPrefix,
        Raw = Plain
    }
}
