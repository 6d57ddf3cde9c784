using System;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Base of the storage engines (IDataSourceAccess): the modes of an import and of a transfer, and
/// what an engine keeps beside the objects. An engine that keeps no attribute columns, precision
/// or removed objects (a project file, a text) has none of them: it reads none and stores none.
/// </summary>
public abstract class Conversion
{
	/// <summary>How a source is read from its file.</summary>
	public enum ImportMode
	{
		None,
		Default,
		Normal,
		/// <summary>Read into a copy only to check the file.</summary>
		Verify
	}

	/// <summary>What a transfer of a source into another format does.</summary>
	public enum TransferMode
	{
		Save,
		Move,
		Convert,
		ChildDialog
	}

	protected Conversion()
	{
	}

	public virtual ItemRegistry2 GetReader()
	{
		return null;
	}

	public virtual PrecisionInfo GetPrecisionInfo()
	{
		return null;
	}

	public virtual AttributeCatalog GetColumnMap()
	{
		return null;
	}

	public virtual bool TrySetColumnValue(AttributeCatalog.AttributeKind kind, string value)
	{
		return false;
	}

	public virtual bool TryApplyFilter(GDataSource source, ContentsDescriptor descriptor, AttributeCatalog catalog)
	{
		return false;
	}

	public virtual bool TryReadDeleted(GDataSource source, Func<GDataObject, bool> callback)
	{
		return false;
	}
}
