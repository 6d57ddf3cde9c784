using System;

public sealed partial class TableLayout
{
    /// <summary>
    /// Where a table is laid out: on screen, for printing, as plain text, for an exported file, or
    /// for the selected objects only.
    /// </summary>
    public enum LayoutMode
    {
        Screen,
        Print,
        PlainText,
        Exe,
        selected_objects,
    }

    /// <summary>
    /// The text style of a table cell.
    /// </summary>
    [Flags]
    public enum TextStyles
    {
        None = 0,
        BoldFormat = 1,
    }
}
