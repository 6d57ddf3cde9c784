/*
 * Stores a data source's item list and settings in a project file. TryImport binds a file handle,
 * loads settings through the store from GetContents, and reads numbered item entries into a
 * DataSourceAdapter. TryTransform recreates the file with a header, writes the settings and item
 * entries, and keeps the new store for later calls. The file handle and the contents store are
 * shared state: the handle's path decides which path GetContents binds the store to, so the handle
 * must be set before contents are used. Items are saved under consecutive numbered keys, with
 * paths relative to the project file, and are read back until the first missing or unparsable key.
 * Several IDataSourceAccess members return fixed results or only log.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

public sealed class FileDataSource : Conversion, IDataSourceAccess, IDisposable
{
    /// <summary>
    /// Current file handle. Open replaces it only when it is null; TryImport, TryTransform and
    /// TryExport always replace it. GetSourceName reads it to give the path that GetContents binds
    /// the store to.
    /// </summary>
    FileHandle f_FileHandle;
    /// <summary>
    /// Contents store, created lazily by GetContents or replaced through SetContents; TryTransform
    /// uses SetContents to keep the store it has just written.
    /// </summary>
    IProjectFileService f_Contents;

    public FileDataSource() : base()
    {
    }
    static public string GetDefaultName()
    {
        return CacheDecoder.LookupString(1405739168);
    }

    FileHandle GetFileHandle()
    {
        return f_FileHandle;
    }
    void SetFileHandle(FileHandle value)
    {
        f_FileHandle = value;
    }

    /// <summary>
    /// With no file handle yet this returns an empty string, and GetContents passes that on as the
    /// project path.
    /// </summary>
    public string GetSourceName()
    {
        return this.GetFileHandle()?.GetPathName().GetPath() ?? string.Empty;
    }

    /// <summary>
    /// Creates a RegistryStore on first use, then on every call points it at the current file
    /// handle's path, so callers always get contents bound to the latest path.
    /// </summary>
    public IProjectFileService GetContents()
    {
        if (f_Contents == null)
        {
            f_Contents = new RegistryStore();
        }
        f_Contents.SetProjectPath(new GPathName(this.GetSourceName()));
        return f_Contents;
    }

    public void SetContents(IProjectFileService contents)
    {
        f_Contents = contents;
    }

    public void Dispose()
    {
    }

    public bool CloseFile()
    {
        if (this.GetFileHandle() != null)
        {
            this.GetFileHandle().Close();
        }
        return true;
    }

    public bool IsOpen()
    {
        return this.CloseFile();
    }

    /// <summary>
    /// An existing handle is reused, so the path from mainDataSource is only used when no handle
    /// was set earlier.
    /// </summary>
    public bool Open(GDataSource mainDataSource)
    {
        if (this.GetFileHandle() == null)
        {
            this.SetFileHandle(new FileHandle(mainDataSource.GetPath()));
        }

        this.GetFileHandle().Lock();
        return this.GetFileHandle().Lock();
    }

    public IScope GetObjectRef(IFileLocator locator = null)
    {
        return null;
    }

    public bool TryAttach(GDataSource dataSrc, IDataSourceAccessor accessor)
    {
        Logger.LogObject(this);
        return false;
    }

    /// <summary>
    /// Gives the same default name whatever contents type is asked for.
    /// </summary>
    public string GetContentsName(GDataSource.DataContentsTypes contentsType)
    {
        return FileDataSource.GetDefaultName();
    }

    /// <summary>
    /// Reports no match: the context's contents type is set to Unknown and false is returned, so a
    /// query never claims a file for this source.
    /// </summary>
    public bool TryQuery(FileHandle handle, DataSourceContext context, IDataSourceAccess.Progress progress)
    {
        context.SetContentsType(GDataSource.DataContentsTypes.Unknown);
        return false;
    }

    public bool CanWrite(GDataSource dataSrc, ContentsDescriptor descriptor)
    {
        return true;
    }

    public bool TryValidate(GDataSource dataSrc)
    {
        return true;
    }

    /// <summary>
    /// A passed handle takes precedence; otherwise a new one is built from the data source's path.
    /// This happens before the unnamed check, so the handle is set on every path through the
    /// method.
    /// </summary>
    public bool TryImport(GDataSource dataSrc, DocumentState state, AccessorOptions options = null, FileHandle handle = null, Conversion.ImportMode importMode = Conversion.ImportMode.None)
    {
        if (handle == null)
        {
            this.SetFileHandle(new FileHandle(dataSrc.GetPath()));
        }
        else
        {
            this.SetFileHandle(handle);
        }

        // An unnamed data source returns before anything is read: it has no file of its own to
        // load.
        if (dataSrc.IsUnnamed())
        {
            return true;
        }

        bool result = true;

        try
        {
            DataSourceAdapter adapter = dataSrc as DataSourceAdapter;
            DocumentContext context = new DocumentContext();
            // Order matters here. The context gets project options and is bound to the contents
            // store before SaveProfile and ApplyProperties run. Settings reach the adapter before
            // its items are read, and the selection is updated last with the loaded contents.
            context.SetOptions(SettingAttribute.AttributeKind.Project);
            context.SetProjection(this.GetContents());
            SettingsManager.SaveProfile(context, null);
            SyncService.ApplyProperties(context, context.GetProjection(), adapter.GetSettings());
            this.ReadAllItems(adapter);
            AppHost.GetSelection().CanApply(LookupMode.File, this.GetContents(), options);
        }
        catch (Exception x)
        {
            // A failure anywhere in loading is shown to the user with the file's path instead of
            // being thrown, and the method goes on to record the modification time.
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString169(), this.GetFileHandle().GetPathName().ToString(), x, MessageOptions.None);
        }
        // Taken from the handle's last write time after both a successful and a failed load.
        dataSrc.SetLastModified(this.GetFileHandle().GetLastWriteTime());
        return result;
    }

    /// <summary>
    /// Reads one numbered entry: for index 2, the key pattern is formatted with 2 and looked up in
    /// a fixed section. A blank value, or one AccessorOptions cannot parse, returns false and so
    /// ends the scan in ReadAllItems. On success the stored path is resolved against the adapter's
    /// directory, the counterpart of the relative form WriteItems saves.
    /// </summary>
    private bool ReadItem(DataSourceAdapter adapter, int index)
    {
        IProjectFileService contents = this.GetContents();
        string key = string.Format(CacheDecoder.LookupString(1405739195), index);
        string value = contents.ResolvePath(null, key, CacheDecoder.LookupString(1405739145));
        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        DataSourceAdapter.DataItem item = new DataSourceAdapter.DataItem();
        if (AccessorOptions.TryParse(value, out AccessorOptions options, out DataKey dataKey))
        {
            item.SetDataObject(options);
            item.SetLocation(dataKey);
            FilePath storedPath = new FilePath(item.GetLocation().GetFilePath().GetPath());
            item.GetLocation().SetFilePath(PathUtil.ResolvePath(storedPath, adapter.GetPath().GetDirectory()));
            adapter.AddEntry(item);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads entries from index 0 upward and stops at the first one ReadItem rejects. With keys 0,
    /// 1 and 3 present, only 0 and 1 are loaded. It returns true even when nothing was read.
    /// </summary>
    public bool ReadAllItems(DataSourceAdapter adapter)
    {
        for (int index = 0; this.ReadItem(adapter, index); index++)
        {
        }
        return true;
    }

    /// <summary>
    /// Writes each adapter entry under the key for its list position, with its path made relative
    /// to the project file's directory. It then passes the count written to ClearNumberedKeys along
    /// with the same section and key pattern. For three entries, keys 0 to 2 are written and 3 is
    /// passed.
    /// </summary>
    private static bool WriteItems(DataSourceAdapter adapter, IProjectFileService contents)
    {
        int index = 0;
        while (index < adapter.GetEntries().Count)
        {
            DataSourceAdapter.DataItem item = adapter.GetEntries()[index];
            FilePath relativePath = PathUtil.RelativePath(item.GetLocation().GetFilePath(), contents.GetProjectPath().GetDirectory(), PathUtil.RelativeMode.Relative);
            string key = string.Format(CacheDecoder.LookupString(1405739195), index);
            string value = AccessorOptions.Format(item.GetDataObject(), item.GetLocation(), relativePath);
            contents.TryFindFile(null, key, CacheDecoder.LookupString(1405739145), value);
            index++;
        }
        SettingsManager.ClearNumberedKeys(contents, CacheDecoder.LookupString(1405739145), CacheDecoder.LookupString(1405739195), index);
        return true;
    }

    /// <summary>
    /// Rebuilds the project file from scratch. It returns false without throwing when the path
    /// cannot be created, the old file cannot be deleted, the file cannot be opened for writing, or
    /// the header cannot be written.
    /// </summary>
    public bool TryTransform(GDataSource dataSrc, ViewContext view, Conversion.TransferMode mode)
    {
        ContentDocument document = view.GetLayout();
        if (!PathUtil.CanCreateFile(document.GetPathName(), FileHandle.AccessKind.Create))
        {
            return false;
        }

        bool result;
        try
        {
            DataSourceAdapter adapter = dataSrc as DataSourceAdapter;
            document.GetContainer();
            // The handle is pointed at the document path first, so a later GetContents binds the
            // kept store to this same path.
            this.SetFileHandle(new FileHandle(document.GetPathName()));
            // Every early return inside this block still disposes the IniFile through the using
            // statement.
            using (IniFile file = new IniFile(document.GetPathName()))
            {
                if (!PathUtil.DeleteFile(document.GetPathName()))
                {
                    return false;
                }
                if (!file.Open(FileAccess.Write))
                {
                    return false;
                }

                FileHeader header = new FileHeader();
                header.SetFileType(CacheDecoder.LookupString(1405739165));
                header.SetFileVersion(CacheDecoder.LookupString(1405688994));
                if (!RecordFormat.WriteRecordHeader(file, header))
                {
                    return false;
                }
                // The header file is closed before RegistryStore opens the same path for writing the
                // settings.
                file.Close();

                // A fresh store on the same path receives the synchronized project settings and
                // then the item entries. SetContents keeps this store, so later GetContents calls
                // reuse it.
                RegistryStore projectFile = new RegistryStore();
                projectFile.SetProjectPath(document.GetPathName());
                DocumentContext context = new DocumentContext();
                context.SetOptions(SettingAttribute.AttributeKind.Project);
                context.SetProjection(projectFile);
                SettingsManager.GetChangeTracker().Synchronize(context);
                adapter.m_dbSettings.NotifyChanged(adapter.GetSettings(), context);
                FileDataSource.WriteItems(adapter, context.GetProjection());
                this.SetContents(projectFile);
                DateTime? lastWriteTime = PathUtil.GetLastWriteTime(document.GetPathName());
                // When no write time can be read, GetValueOrDefault stores DateTime's default
                // value.
                adapter.SetLastModified(lastWriteTime.GetValueOrDefault());
                result = true;
            }
        }
        catch when (!AppState.DisabledFeatures.Enabled)
        {
            // The filter catches exceptions only while AppState.DisabledFeatures.Enabled is false;
            // otherwise they propagate to the caller.
            result = false;
        }
        return result;
    }

    public bool TryWriteObject(GDataObject dataObject, IScope scope, GDataSource.StoreOptions writeMode = GDataSource.StoreOptions.None)
    {
        Logger.LogObject(this);
        return false;
    }

    public bool TryWriteObjects(GDataSource dataSrc, List<GDataObject> dataObjects, StorageIndex storageIndex, GDataSource.StoreOptions writeMode = GDataSource.StoreOptions.None)
    {
        Logger.LogObject(this);
        return false;
    }

    /// <summary>
    /// Only checks that an existing file at pathName can be opened for reading and writing;
    /// FileMode.Open fails when the file is missing. The handle is closed again at once but stays
    /// set as the current handle.
    /// </summary>
    public bool TryExport(GPathName pathName, GDataSource.DataContentsTypes contentsType, GDataSource dataSrc)
    {
        this.SetFileHandle(new FileHandle(pathName));
        if (!this.GetFileHandle().Open(FileAccess.ReadWrite, FileMode.Open, FileHandle.LogWriterMode.Default))
        {
            return false;
        }
        this.GetFileHandle().Close();
        return true;
    }

    /// <summary>
    /// Persists a removal by rewriting the whole entry list from the adapter into the contents of
    /// the data source's engine, so the remaining entries are renumbered from 0. It then notifies
    /// the change tracker with the project settings and passes the contents to the selection.
    /// </summary>
    public bool TryRemoveSelection(GDataSource dataSrc, IDataSourceAccessor accessor)
    {
        IProjectFileService contents = (dataSrc.GetEngine() as FileDataSource).GetContents();
        FileDataSource.WriteItems(dataSrc as DataSourceAdapter, contents);
        SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetProjectSettings(), null);
        AppHost.GetSelection().IsAllowed(contents);
        return true;
    }

    public bool TryInitialize(GDataSource dataSrc)
    {
        return true;
    }

    public bool TryRefresh(GDataSource dataSrc)
    {
        return true;
    }
}
