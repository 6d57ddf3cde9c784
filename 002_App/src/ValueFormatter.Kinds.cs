using System;

public sealed partial class ValueFormatter
{
    /// <summary>
    /// Which characters a number may hold besides digits (see isInputValid): a leading sign (and
    /// the sign of an exponent), a decimal point and exponent, angle marks.
    /// </summary>
    [Flags]
    public enum ScanOptions
    {
        None = 0,
        Digits = None,
        Signs = 1 << 0,
        Signed = Signs,
        Decimal = 1 << 1,
        Number = Signs | Decimal,
        AngleMarks = 1 << 2
    }

    /// <summary>
    /// What a date text holds (ParseDateTimeText): a date, a time, or both read in the invariant
    /// way (date and time joined).
    /// </summary>
    [Flags]
    public enum DateTimeOptions
    {
        None = 0,
        Date = 1 << 0,
        Time = 1 << 1,
        Invariant = Date | Time
    }
}

/// <summary>
/// What a report about a value is: the value is empty, it is invalid, or it deserves a warning.
/// </summary>
public enum ReportKind
{
    Empty = 0,
    Invalid,
    Warning
}
