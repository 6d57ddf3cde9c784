using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

/// <summary>
/// The engine of the data files of the first version (GDataSource.StorageFormat.LowArrayVer1): the
/// file holds the contents type and the array of the source's objects, stored as the objects mark
/// themselves ([Serializable]; their link to the source and their storage index are not stored).
/// The files carry the same names as those of the SQLite store, so a file is told apart by its
/// contents (DefaultSettingsProvider asks this engine first). The engine keeps the image of its
/// file: a written object gets an engine id when it has none (the next free one) and the file is
/// written again; a save writes the whole source.
/// </summary>
public sealed class DataSourceFileWriter : Conversion, IDataSourceAccess
{
	/// <summary>What the file holds.</summary>
	[Serializable]
	private sealed class FileImage
	{
		public GDataSource.DataContentsTypes contents;
		public List<GDataObject> items = new List<GDataObject>();
	}

	private static readonly DataContractSerializer serializer = new DataContractSerializer(typeof(FileImage), new Type[] { typeof(GPoint), typeof(GMeasData) });

	private GPathName path;
	private FileImage image;

	public static string GetCoordsContentName()
	{
		return SqliteDataStore.GetCoordsContentName();
	}

	public static string GetMeasContentName()
	{
		return SqliteDataStore.GetMeasContentName();
	}

	/// <summary>The extension of a data file; a file under the older one is opened under this one.</summary>
	public static string GetExtension()
	{
		return DataFileNames.Extension;
	}

	public static string GetLegacyExtension()
	{
		return DataFileNames.LegacyExtension;
	}

	/// <summary>The extension of a data file's backup; the older one is mapped to it.</summary>
	public static string GetBackupExtension()
	{
		return DataFileNames.BackupExtension;
	}

	public static string GetLegacyBackupExtension()
	{
		return DataFileNames.LegacyBackupExtension;
	}

	public void Dispose()
	{
	}

	/// <summary>The engine is bound to a file once it has read, created or written one.</summary>
	public bool IsOpen()
	{
		return path != null;
	}

	/// <summary>
	/// Each write goes to the file at once: the scope that the source's batch edits open and close
	/// (BeginTransaction ... Commit) has nothing to commit.
	/// </summary>
	public IScope GetObjectRef(IFileLocator locator = null)
	{
		return new WriteScope();
	}

	private sealed class WriteScope : IScope
	{
		private bool disposed;

		public bool Commit()
		{
			return disposed;
		}

		public void Dispose()
		{
			disposed = true;
		}
	}

	public string GetContentsName(GDataSource.DataContentsTypes kind)
	{
		if (kind == GDataSource.DataContentsTypes.Coords)
		{
			return GetCoordsContentName();
		}
		if ((kind & GDataSource.DataContentsTypes.MeasClass) != 0)
		{
			return GetMeasContentName();
		}
		Logger.Log(CacheDecoder.LookupString(1405741207), kind, null, Logger.LogOptions.None);
		return string.Empty;
	}

	/// <summary>True for a file of this format; the context is told its contents type.</summary>
	public bool TryQuery(FileHandle file, DataSourceContext context, IDataSourceAccess.Progress progress)
	{
		FileImage read = Read(file.GetPathName());
		if (read == null)
		{
			return false;
		}
		context.SetContentsType(read.contents);
		context.Processor = this;
		return true;
	}

	/// <summary>The file keeps no settings of the source besides its objects.</summary>
	public bool TryValidate(GDataSource source)
	{
		return IsOpen();
	}

	/// <summary>
	/// Reads the file (the given one, else the source's own path) and hands each object that is
	/// not deleted to the source, in the order of the file.
	/// </summary>
	public bool TryImport(GDataSource source, DocumentState state, AccessorOptions options, FileHandle file, Conversion.ImportMode mode)
	{
		GPathName name = file != null ? file.GetPathName() : source.GetPath();
		FileImage read = Read(name);
		if (read == null)
		{
			return false;
		}
		path = name;
		image = read;
		foreach (GDataObject item in read.items)
		{
			if (!item.IsDeleted())
			{
				source.ReplaceCore(item, StorageIndex.End);
			}
		}
		return true;
	}

	public bool TryWriteObject(GDataObject item, IScope scope, GDataSource.StoreOptions options = default)
	{
		return Store(item) && Write(path, image);
	}

	public bool TryWriteObjects(GDataSource source, List<GDataObject> items, StorageIndex index, GDataSource.StoreOptions options = default)
	{
		foreach (GDataObject item in items)
		{
			if (!Store(item))
			{
				return false;
			}
		}
		return Write(path, image);
	}

	/// <summary>Saves the source: its objects as they are now replace the file's contents.</summary>
	public bool TryRemoveSelection(GDataSource source, IDataSourceAccessor accessor)
	{
		return WriteSource(source, path ?? source.GetPath());
	}

	/// <summary>Writes the source into the file of the view's document.</summary>
	public bool TryTransform(GDataSource source, ViewContext view, Conversion.TransferMode mode)
	{
		ContentDocument document = view.GetLayout();
		if (document == null || !GPathCommonBase.IsValid(document.GetPath()))
		{
			return false;
		}
		return WriteSource(source, document.GetPath());
	}

	/// <summary>The selection is kept in the objects: the source is written as it is.</summary>
	public bool TryInitialize(GDataSource source)
	{
		return WriteSource(source, path ?? source.GetPath());
	}

	public bool TryRefresh(GDataSource source)
	{
		return IsOpen();
	}

	/// <summary>Objects marked deleted are dropped from the file.</summary>
	public bool TryAttach(GDataSource source, IDataSourceAccessor accessor)
	{
		if (image == null)
		{
			return false;
		}
		image.items.RemoveAll(item => item.IsDeleted());
		return Write(path, image);
	}

	/// <summary>Creates an empty file of the format for a contents type; the engine writes into it.</summary>
	public bool TryExport(GPathName pathName, GDataSource.DataContentsTypes kind, GDataSource source)
	{
		FileImage empty = new FileImage();
		empty.contents = kind;
		if (!Write(pathName, empty))
		{
			return false;
		}
		path = pathName;
		image = empty;
		return true;
	}

	/// <summary>
	/// Puts an object into the image: in place of the one with its engine id, or at the end with
	/// the next free id when it has none (or one the file does not hold).
	/// </summary>
	private bool Store(GDataObject item)
	{
		if (image == null)
		{
			return false;
		}
		long next = 1;
		foreach (GDataObject stored in image.items)
		{
			if (item.GetEngineId().IsValid() && (long)stored.GetEngineId() == (long)item.GetEngineId())
			{
				image.items[image.items.IndexOf(stored)] = item;
				return true;
			}
			next = Math.Max(next, (long)stored.GetEngineId() + 1);
		}
		if (!item.GetEngineId().IsValid())
		{
			item.SetStorageEngineId(next);
		}
		image.items.Add(item);
		return true;
	}

	private bool WriteSource(GDataSource source, GPathName name)
	{
		FileImage written = new FileImage();
		written.contents = source.GetContentsType();
		GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.FullCursor, null);
		while (cursor.SkipForward())
		{
			written.items.Add((GDataObject)cursor.GetItem());
		}
		if (!Write(name, written))
		{
			return false;
		}
		path = name;
		image = written;
		return true;
	}

	private static FileImage Read(GPathName name)
	{
		if (name == null || !File.Exists(name.GetPath()))
		{
			return null;
		}
		try
		{
			using (FileStream stream = File.OpenRead(name.GetPath()))
			{
				return serializer.ReadObject(stream) as FileImage;
			}
		}
		catch (Exception ex) when (ex is SerializationException || ex is System.Xml.XmlException || ex is IOException)
		{
			// Not a file of this format (a SQLite store, a text).
			return null;
		}
	}

	private static bool Write(GPathName name, FileImage contents)
	{
		if (name == null || contents == null)
		{
			return false;
		}
		try
		{
			using (FileStream stream = File.Create(name.GetPath()))
			{
				serializer.WriteObject(stream, contents);
			}
			return true;
		}
		catch (IOException ex)
		{
			Logger.Log(name.GetPath(), ex, Logger.LogOptions.None);
			return false;
		}
	}
}
