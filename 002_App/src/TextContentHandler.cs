using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

/// <summary>
/// The engine of the text sources (reports, protocols, plain texts; TextEditorDataSource): the
/// whole file is the source's text. It reads the file into the source and writes the source's text
/// back; a text holds no objects, attribute columns or selection of its own.
/// </summary>
public sealed class TextContentHandler : Conversion, IDataSourceAccess
{
	/// <summary>Extension of the files a text source is saved in.</summary>
	public static string GetDefaultName()
	{
		return "txt";
	}

	public void Dispose()
	{
	}

	/// <summary>A text engine keeps no file open between its calls.</summary>
	public bool IsOpen()
	{
		return false;
	}

	/// <summary>Texts are written whole: there is no transaction to open.</summary>
	public IScope GetObjectRef(IFileLocator locator = null)
	{
		return null;
	}

	public string GetContentsName(GDataSource.DataContentsTypes kind)
	{
		return GetDefaultName();
	}

	/// <summary>Any existing file can be read as a text.</summary>
	public bool TryQuery(FileHandle file, DataSourceContext context, IDataSourceAccess.Progress progress)
	{
		if (!file.Exists())
		{
			return false;
		}
		context.SetContentsType(GDataSource.DataContentsTypes.Text);
		return true;
	}

	public bool TryValidate(GDataSource source)
	{
		return source is TextEditorDataSource;
	}

	/// <summary>
	/// Reads the file (the given one, else the source's own path) into the source's text, in the
	/// encoding of the chosen format when there is one.
	/// </summary>
	public bool TryImport(GDataSource source, DocumentState state, AccessorOptions options, FileHandle file, Conversion.ImportMode mode)
	{
		TextEditorDataSource text = source as TextEditorDataSource;
		if (text == null)
		{
			return false;
		}
		string path = file != null ? file.GetPathName().GetPath() : source.GetPath().GetPath();
		Encoding encoding = state?.GetSelection()?.GetEncoding() ?? Encoding.UTF8;
		string content = File.ReadAllText(path, encoding);
		if (mode != Conversion.ImportMode.Verify)
		{
			text.SetTextAndNotify(content);
		}
		return true;
	}

	public bool TryWriteObject(GDataObject item, IScope scope, GDataSource.StoreOptions options = default)
	{
		return false;
	}

	public bool TryWriteObjects(GDataSource source, List<GDataObject> items, StorageIndex index, GDataSource.StoreOptions options = default)
	{
		return false;
	}

	public bool TryRemoveSelection(GDataSource source, IDataSourceAccessor accessor)
	{
		return false;
	}

	/// <summary>
	/// Writes the source's text into the file of the view's document, in the encoding of its
	/// format.
	/// </summary>
	public bool TryTransform(GDataSource source, ViewContext view, Conversion.TransferMode mode)
	{
		TextEditorDataSource text = source as TextEditorDataSource;
		ContentDocument document = view.GetLayout();
		if (text == null || document == null || !GPathCommonBase.IsValid(document.GetPath()))
		{
			return false;
		}
		Encoding encoding = document.GetView()?.GetEncoding() ?? Encoding.UTF8;
		File.WriteAllText(document.GetPath().GetPath(), text.GetText(), encoding);
		return true;
	}

	public bool TryInitialize(GDataSource source)
	{
		return source is TextEditorDataSource;
	}

	/// <summary>Reads the source's file again.</summary>
	public bool TryRefresh(GDataSource source)
	{
		return TryImport(source, null, null, null, Conversion.ImportMode.Normal);
	}

	public bool TryAttach(GDataSource source, IDataSourceAccessor accessor)
	{
		return source is TextEditorDataSource;
	}

	/// <summary>Creates an empty text file.</summary>
	public bool TryExport(GPathName path, GDataSource.DataContentsTypes kind, GDataSource source)
	{
		File.WriteAllText(path.GetPath(), string.Empty);
		return true;
	}
}
