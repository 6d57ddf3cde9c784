using System;

public sealed partial class ValueFormatter
{
    /// <summary>
    /// How a text is read into a value: which inputs are accepted, which problems are reported
    /// and which defaults are applied. The named combinations are the ones the callers pass.
    /// </summary>
    [Flags]
    public enum ParseOptions : long
    {
        None = 0,
        // single rules
        AllowEmpty = 1L << 0,
        DoNotWarnEmpty = 1L << 1,
        DoNotWarn = 1L << 2,
        ThrowOnInvalid = 1L << 3,
        NoValidation = 1L << 4,
        DoNotSubtractOffset = 1L << 5,
        DoNotReadFromGlobalSettings = 1L << 6,
        KeepThousandDelim = 1L << 7,
        Required = 1L << 8,
        NoDefaultPrefix = 1L << 9,
        AllowSign = 1L << 10,
        AllowDecimal = 1L << 11,
        AllowUnits = 1L << 12,
        Positive = 1L << 13,
        Integer = 1L << 14,
        Trim = 1L << 15,
        NormalizePrefix = 1L << 16,
        Flag = 1L << 17,
        FlagJustReturn = 1L << 18,
        KeyOnly = 1L << 19,
        curREAL = 1L << 20,
        curCROSS = 1L << 21,
        SurfaceMask = 1L << 22,
        DataMask = 1L << 23,
        ContourMask = 1L << 24,
        ArticulationMask = 1L << 25,
        AllReferences = 1L << 26,
        AllFields = 1L << 27,
        AllPrefixes = 1L << 28,
        Both = 1L << 29,

        // combinations
        Silent = DoNotWarn | DoNotWarnEmpty,
        Quiet = Silent,
        Internal = Silent,
        Default = None,
        Standard = None,
        Plain = None,
        ValidateNumber = None,
        PointId = None,
        Point = None,
        PointNumber = None,
        PointIdDefaults = None,
        PrefixDefaults = None,
        Strict = Required,
        Complete = Required,
        CompleteSuffix = Required,
        Lenient = AllowEmpty,
        Optional = AllowEmpty,
        ERR = ThrowOnInvalid,
        TrimSpaces = Trim,
        KeepAll = KeepThousandDelim,
        RawText = NoValidation | KeepThousandDelim,
        Raw = RawText,
        AsText = RawText,
        Unformatted = RawText,
        Measurement = AllowSign | AllowDecimal,
        Measured = Measurement | AllowEmpty,
        Double = AllowSign | AllowDecimal,
        Coordinate = AllowSign | AllowDecimal,
        Coordinates = Coordinate,
        AllCoordinates = Coordinate | AllowEmpty,
        Height = AllowSign | AllowDecimal,
        Distance = AllowDecimal,
        DistanceDefault = Distance,
        Length = AllowDecimal | Positive,
        Precision = AllowDecimal | Positive,
        DoubleNotNegativ = AllowDecimal | Positive,
        AllUnits = AllowUnits,
        AllowAll = AllowEmpty | AllowSign | AllowDecimal | AllowUnits,
        All = AllowAll,
        Any = AllowAll,
        AnyFormat = AllowAll,
        AnyPoint = AllowAll
    }
}
