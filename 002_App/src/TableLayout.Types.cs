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
    /// The style a cell's text is asked in (SelectTypeface): the table's default, or inherited from
    /// the cell; the typeface itself follows the cell flags.
    /// </summary>
    public enum TextStyle
    {
        Default,
        Inherit,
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
