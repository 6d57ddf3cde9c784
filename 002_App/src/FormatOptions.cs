using System;

/// <summary>
/// How a text table is laid out (see TextTable.ApplyLayout): padding of names and values, and the
/// key-value form.
/// </summary>
[Flags]
public enum FormatOptions
{
    None = 0,
    Default = None,
    Short = None,
    NoNamePadding = 1 << 0,
    NoValuePadding = 1 << 1,
    KeyValue = NoNamePadding | NoValuePadding
}
