/// <summary>
/// The result codes and the kinds of an import, kept apart from the importer itself so the parsers,
/// stores and settings that only pass them on need not wait for it.
/// </summary>
public sealed partial class MeasurementImporter2
{
    /// <summary>
    /// Result of reading one line or one file of an import; ShowMessages finds each in MeasureTable.
    /// The parsers give the same statuses under their own names, which are aliases here: a line read
    /// (Idle), a section end (Completed), a line too short (Error), a field that does not parse
    /// (InvalidData), a point the point callback refused (Cancelled), a layout not known
    /// (UnsupportedFormat), an empty line (NoData), a line passed over (Skipped).
    /// </summary>
    public enum ImportStatus
    {
        OK = 0,
        AccessDenied,
        Cancelled,
        Completed,
        ContinueKeep,
        ContinueSkip,
        DuplicatePoints,
        ERROR,
        EncodingError,
        FileNotFound,
        InvalidData,
        Location,
        LongString,
        Measure_In_Another_Direction_in_Another_Series,
        Mem,
        Merged,
        NoCoordinates,
        NoData,
        PartiallyImported,
        Pending,
        ReadError,
        Skipped,
        SplitError,
        TvCoord,
        UNK,
        UnknownField,
        UnsupportedFormat,
        VersionMismatch,
        no_next,
        not_show_next,
        show_option_popup,
        Ok = OK,
        Idle = OK,
        LineDone = OK,
        SUCCESS = OK,
        NoError = OK,
        Nothing = OK,
        SectionEnd = Completed,
        EndMeasurement = Completed,
        Error = ERROR,
        TooFewFields = ERROR,
        IncompleteLine = ERROR,
        MissingFields = ERROR,
        OnlyStep = ERROR,
        UNEXPECTED_ERROR = ERROR,
        GoToRowAndError = ERROR,
        GoToThisRowAndError = ERROR,
        WRONG = InvalidData,
        InvalidField = InvalidData,
        InvalidValue = InvalidData,
        InvalidSyntax = InvalidData,
        InvalidNumber = InvalidData,
        ParseError = InvalidData,
        BACK = InvalidData,
        Failure = InvalidData,
        GoToCellAndError = InvalidData,
        GoToFieldAndError = InvalidData,
        Cancel = Cancelled,
        cancel = Cancelled,
        Aborted = Cancelled,
        NOEXEC = Cancelled,
        AddFailed = Cancelled,
        DoNotSave_DuplicateOrAuto = Cancelled,
        RECORD_STATUS_NOT_ADD = Cancelled,
        ImposibleToComplete = Cancelled,
        Failed = Cancelled,
        Unsupported = UnsupportedFormat,
        UnknownFormat = UnsupportedFormat,
        FormatNotDefined = UnsupportedFormat,
        Empty = NoData,
        Ignored = Skipped,
    }

    /// <summary>
    /// Kind of data an import reads and how it reads it (a line at a time, the whole file, or
    /// through a repository).
    /// </summary>
    public enum ImportMode
    {
        Standard,
        Repository,
        LineByLine,
        WholeFile,
        Coordinates,
        Observations,
        Points,
        Polar,
        Slope,
        Text,
        PlainText,
        Xml,
        Open,
        Must,
        PPK,
        right,
    }
}
