using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

/// <summary>
/// The storage engine of a data source (GDataSource.GetEngine): the SQLite store, the data file
/// writer, the project file, the text handler. It opens and checks a file, reads its objects into
/// the source, writes changed objects, converts and exports, and keeps the source's settings.
/// </summary>
public interface IDataSourceAccess : IDisposable
{
	/// <summary>Whether a query reports its problems to the user.</summary>
	public enum Progress
	{
		Normal,
		Silent
	}

	bool IsOpen();

	/// <summary>A transaction scope on the engine's storage.</summary>
	IScope GetObjectRef(IFileLocator locator = null);

	/// <summary>The file extension (content name) the engine writes for a contents type.</summary>
	string GetContentsName(GDataSource.DataContentsTypes kind);

	/// <summary>True when the engine reads the file; the context is told its contents type.</summary>
	bool TryQuery(FileHandle file, DataSourceContext context, Progress progress);

	bool TryValidate(GDataSource source);

	/// <summary>Reads the file's objects into the source.</summary>
	bool TryImport(GDataSource source, DocumentState state, AccessorOptions options, FileHandle file, Conversion.ImportMode mode);

	bool TryWriteObject(GDataObject item, IScope scope, GDataSource.StoreOptions options = default);

	bool TryWriteObjects(GDataSource source, List<GDataObject> items, StorageIndex index, GDataSource.StoreOptions options = default);

	bool TryRemoveSelection(GDataSource source, IDataSourceAccessor accessor);

	/// <summary>Saves, moves or converts the source into the format of a view context.</summary>
	bool TryTransform(GDataSource source, ViewContext view, Conversion.TransferMode mode);

	bool TryInitialize(GDataSource source);

	bool TryRefresh(GDataSource source);

	bool TryAttach(GDataSource source, IDataSourceAccessor accessor);

	/// <summary>Creates an empty file of the engine's format for a contents type.</summary>
	bool TryExport(GPathName path, GDataSource.DataContentsTypes kind, GDataSource source);

	ItemRegistry2 GetReader();

	PrecisionInfo GetPrecisionInfo();

	/// <summary>The source's attribute columns (titles, systems, dates) as stored.</summary>
	AttributeCatalog GetColumnMap();

	bool TrySetColumnValue(AttributeCatalog.AttributeKind kind, string value);

	/// <summary>Stores the source's settings, visibilities (descriptor) and attribute columns.</summary>
	bool TryApplyFilter(GDataSource source, ContentsDescriptor descriptor, AttributeCatalog catalog);

	/// <summary>Hands each object removed but still kept by the store to the callback.</summary>
	bool TryReadDeleted(GDataSource source, Func<GDataObject, bool> callback);

	/// <summary>
	/// The column layout the engine's file is written in (GDataSource.HasDefinition: a kind with no display
	/// format is not stored); null when the engine stores every kind of item (SQLite store, project file).
	/// </summary>
	SourceInfo2 GetSourceInfo() => null;

	/// <summary>
	/// A stored item is about to be replaced by a changed copy (CacheableSource.UpdateCore): an engine that
	/// keeps its own copy of stored rows drops it here. None of the program's engines (SQLite store, data
	/// file, project file, text) keeps such a copy, so by default there is nothing to drop.
	/// </summary>
	void Invalidate(GDataObject item) { }
}
