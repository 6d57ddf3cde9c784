using System;

/// <summary>
/// The access kinds of FileAccessHelper, in a piece of their own so that DataKey, which keeps one,
/// builds before the rest of the helper.
/// </summary>
public static partial class FileAccessHelper
{
    /// <summary>
    /// How a data file is opened (DataKey.GetSettings): read and write, or only read.
    /// </summary>
    [Flags]
    public enum AccessSettings
    {
        ReadWrite = 0,
        ReadOnly = 1
    }
}
