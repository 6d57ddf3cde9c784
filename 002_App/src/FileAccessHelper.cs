/*
 * Opens data files and registers them as data sources. TryOpenForReading checks that the file
 * exists and opens it read-write and exclusive unless the key asks for read-only. On AccessDenied
 * it retries read-only and asks the user whether to go on that way. ReadTextFromPath and
 * ReadFromDataSource build a text DataKey and obtain a source through the message hub's
 * GetOrCreateDataSource. The latter first reuses a source already open at the same path and then
 * refreshes its items. The private entries table pairs a key and a label with a type and is read
 * here only by GetEntries.
 */
using System;
using System.IO;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;
using App.Views;

/// <summary>
/// Helpers opening data files
/// </summary>
public static partial class FileAccessHelper
{
    /// <summary>
    /// Seven entries: the last two have no type, and the last also has an empty label.
    /// </summary>
    private static readonly DataSourceEntry[] entries = new DataSourceEntry[]
    {
        new DataSourceEntry(CacheDecoder.LookupString(1405699684), CacheDecoder.LookupString(1405699707), typeof(Codec24)),
        new DataSourceEntry(CacheDecoder.LookupString(1405704516), CacheDecoder.LookupString(1405704533), typeof(VolumeCalculatorPage)),
        new DataSourceEntry(CacheDecoder.LookupString(1405706160), CacheDecoder.LookupString(1405704244), typeof(TransformEditorWindow)),
        new DataSourceEntry(CacheDecoder.LookupString(1405701102), CacheDecoder.LookupString(1405701119), typeof(PointListView)),
        new DataSourceEntry(CacheDecoder.LookupString(1405705072), CacheDecoder.LookupString(1405705031), typeof(Codec15)),
        new DataSourceEntry(CacheDecoder.LookupString(1405703113), CacheDecoder.LookupString(1405703134), null),
        new DataSourceEntry(CacheDecoder.LookupString(1405705580), string.Empty, null)
    };

    private static DataSourceEntry[] GetEntries()
    {
        return entries;
    }

    public static bool TryOpenForReading(DataKey key)
    {
        // A missing file is reported in an error dialog and gives false, and no open is attempted.
        if (!key.GetSourceInfo().Exists())
        {
            AppHost.ShowErrorForDocument(LogLevel3.Error, MessageResources2.GetFileNotFoundText(), key.GetSourceInfo(), null, MessageOptions.None);
            return false;
        }

        FileAccess access = FileAccess.ReadWrite;
        FileHandle.LogWriterMode mode = FileHandle.LogWriterMode.Exclusive;
        // A ReadOnly setting switches to read access with LogWriterMode.None instead of exclusive
        // read-write.
        if ((key.GetSettings() & AccessSettings.ReadOnly) != 0)
        {
            access = FileAccess.Read;
            mode = FileHandle.LogWriterMode.None;
        }

        Exception error;
        FileHandle.OpenResult result = key.GetSourceInfo().Open(access, FileMode.Open, mode, out error);
        // Success is judged by IsOpen, not by the result code, which only decides whether to
        // retry.
        if (!key.GetSourceInfo().IsOpen())
        {
            // The retry happens only when access was denied on a read-write attempt. A failed
            // read-only attempt, or any other result, falls through to false.
            if (result == FileHandle.OpenResult.AccessDenied && access == FileAccess.ReadWrite)
            {
                access = FileAccess.Read;
                key.GetSourceInfo().Open(access, FileMode.Open, FileHandle.LogWriterMode.None, out error);
                if (key.GetSourceInfo().IsOpen())
                {
                    // Yes records ReadOnly in the key's settings so later code treats the file as
                    // read-only. Any other answer closes the file the retry opened and returns
                    // false.
                    if (AppHost.ShowErrorForDocument(LogLevel3.Question, LocalizedStrings.ResourceString128(), key.GetSourceInfo(), null, MessageOptions.YesNo) == DialogResult.Yes)
                    {
                        key.SetSettings(key.GetSettings() | AccessSettings.ReadOnly);
                        return true;
                    }

                    key.GetSourceInfo().Close();
                    return false;
                }
            }

            return false;
        }

        return true;
    }

    public static bool ReadTextFromPath(GPathName path)
    {
        // Returns false without creating a source when the file is missing or not readable.
        if (!PathUtil.FileExists(path, FileHandle.FileCheckOptions.Readable))
        {
            return false;
        }

        DataKey key = new DataKey();
        key.SetContentsType(GDataSource.DataContentsTypes.Text);
        key.SetFilePath(path);
        AccessorOptions options = new AccessorOptions();
        // Returns true only when the hub returns a source, and the AccessorOptions passed keep
        // their defaults.
        return AppHost.GetMessageHub().GetOrCreateDataSource(key, options, null, DataSourceManager.SourceOptions.None) != null;
    }

    public static bool ReadFromDataSource(ExportOptions exportOptions)
    {
        // A source already open at this path is reused, so the export limit and flag shape only a
        // newly created source.
        GDataSource source = AppHost.GetMessageHub().FindDataSource(exportOptions.GetPath());
        if (source == null)
        {
            DataKey key = new DataKey();
            key.SetContentsType(GDataSource.DataContentsTypes.Text);
            key.SetFilePath(exportOptions.GetPath());
            AccessorOptions options = new AccessorOptions();
            options.SetLimit(exportOptions.GetLimit());
            options.SetFlag(exportOptions.GetFlag());
            source = AppHost.GetMessageHub().GetOrCreateDataSource(key, options, null, DataSourceManager.SourceOptions.None);
        }

        if (source == null)
        {
            return false;
        }

        // Both reused and new sources are refreshed, with the export limit cast to StorageIndex.
        source.RefreshItems((StorageIndex)exportOptions.GetLimit());
        return source != null;
    }

    private sealed class DataSourceEntry
    {
        private string m_key;
        private string m_label;
        private Type m_entryType;

        public DataSourceEntry(string key, string label, Type entryType)
        {
            SetKey(key);
            SetLabel(label);
            SetEntryType(entryType);
        }

        public string GetKey()
        {
            return m_key;
        }

        public void SetKey(string value)
        {
            m_key = value;
        }

        public string GetLabel()
        {
            return m_label;
        }

        public void SetLabel(string value)
        {
            m_label = value;
        }

        public Type GetEntryType()
        {
            return m_entryType;
        }

        public void SetEntryType(Type value)
        {
            m_entryType = value;
        }
    }
}
