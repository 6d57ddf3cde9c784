using System;

/// <summary>
/// Style of a sheet cell: the font (Bold, Emphasis) and the background (Highlight, green, blue);
/// SpreadsheetView reads the font bits.
/// </summary>
[Flags]
public enum CellStyle3
{
    None = 0,
    Bold = 1,
    Emphasis = 2,
    Highlight = 4,
    GreenBackground = 8,
    BlueBackground = 16,
}
