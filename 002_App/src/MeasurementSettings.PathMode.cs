public sealed partial class MeasurementSettings
{
    /// <summary>
    /// How file paths are shown (ValueFormatter.Format(GPathName)): the file name alone (partial),
    /// a shortened path, or the full path. Default takes simple (short) or extended (full) from the
    /// shared settings.
    /// </summary>
    public enum PathMode
    {
        Default = 0,
        UsePartialPath,
        UseShortPath,
        UseFullPath,
        Simple = UseShortPath,
        Extended = UseFullPath
    }
}
