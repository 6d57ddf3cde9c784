using System;

public sealed partial class PluginLoader
{
    /// <summary>
    /// What a format (plugin) is loaded for: reading, writing, exporting, saving, as text, native,
    /// data, data source, data container, class editor. A format is offered for a load mode when
    /// they share a flag; Ignore marks formats never offered on their own.
    /// </summary>
    [Flags]
    public enum LoadMode
    {
        Undefined = 0,
        Read = 1 << 0,
        Write = 1 << 1,
        Export = 1 << 2,
        Save = 1 << 3,
        Text = 1 << 4,
        Native = 1 << 5,
        Data = 1 << 6,
        DataSource = 1 << 7,
        DataContainer = 1 << 8,
        ClassEditor = 1 << 9,
        Ignore = 1 << 10,
        X = 1 << 11
    }
}
