using System;

/// <summary>
/// The options of an import into a data source, in a piece of DataSourceManager of their own so
/// that the import state (DocumentState) builds before the rest of the manager.
/// </summary>
public sealed partial class DataSourceManager
{
    /// <summary>
    /// How imported objects meet the target: merged into it, duplicates allowed.
    /// </summary>
    [Flags]
    public enum SourceFlags
    {
        Merge = 1,
        AllowDuplicates = 2
    }

    /// <summary>
    /// What an import does around it: register the source it fills, append to it, skip the report.
    /// </summary>
    [Flags]
    public enum SourceOptions
    {
        None = 0,
        Register = 1,
        Append = 2,
        NoReport = 4
    }
}
