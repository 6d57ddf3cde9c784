using System;

public sealed partial class PluginLoader
{
    /// <summary>
    /// What a format (plugin) is loaded for; a format is offered for a load mode when they share a
    /// flag. There are two modes: Save (Save As, the save of an unnamed list) and Export. The sources
    /// and the formats give the same modes under their own names, which are aliases here: a data
    /// file's own format (Native), the text editor's write (Write) and text formats (Text), the
    /// points list's first loader (DataContainer) and the measurement list's loader per contents
    /// (DataSource) are Save; the text editor's read (Read), the fixed-column formats (Data), the
    /// workbook export (X), the points list's second loader (Undefined) and the measurement class
    /// loader (ClassEditor) are Export. Ignore marks formats never offered on their own.
    /// </summary>
    [Flags]
    public enum LoadMode
    {
        Save = 1 << 0,
        Export = 1 << 1,
        Ignore = 1 << 2,
        Native = Save,
        Write = Save,
        Text = Save,
        DataContainer = Save,
        DataSource = Save,
        Read = Export,
        Data = Export,
        X = Export,
        Undefined = Export,
        ClassEditor = Export
    }
}
