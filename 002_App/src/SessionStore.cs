using System.Collections.Generic;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// The data sources open when the main window closes: captured on closing and written as the
/// numbered "last closed" entries (RecentFilesSettings, at most MaxCount) of the settings store,
/// in the line form AccessorOptions.Format gives and MenuContext.Load / WindowManagerBase.ResolveEntry
/// read back at the next start.
/// </summary>
public static class SessionStore
{
    private static readonly List<string> entries = new List<string>();

    /// <summary>
    /// Takes one entry per source, in the order given, in place of what was captured before.
    /// </summary>
    public static void Capture(IEnumerable<GDataSource> sources)
    {
        entries.Clear();
        foreach (GDataSource source in sources)
        {
            entries.Add(AccessorOptions.Format(null, source.CreateDescriptor(), null));
        }
    }

    public static bool IsEmpty()
    {
        return entries.Count == 0;
    }

    /// <summary>
    /// Writes the captured entries as numbers 0 onwards; the numbers after them up to MaxCount - 1
    /// are written blank, so no entry of an earlier session is left over. The capture is then
    /// cleared.
    /// </summary>
    public static void Flush()
    {
        IProjectFileService store = SettingsManager.GetStore();
        for (int index = 0; index < RecentFilesSettings.MaxCount; index++)
        {
            string text = index < entries.Count ? entries[index] : string.Empty;
            store.TryFindFile(null, string.Format(RecentFilesSettings.SettingsKey, index), WindowManagerBase.DefaultCaption, text);
        }
        entries.Clear();
    }
}
