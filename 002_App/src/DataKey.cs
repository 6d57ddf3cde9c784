/*
 * Plain state holder for one opened data file, read and written through get/set pairs that perform
 * no checks and have no side effects. The constructor marks the contents type Unknown. Every other
 * field starts at its default (null, false or zero) until a setter runs, so callers cannot assume
 * a path or handle exists.
 */
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

public sealed class DataKey
{
	private GPathName filePath;

	private FileHandle sourceInfo;

	private GDataSource.DataContentsTypes contentsType;

	private bool dirty;

	private bool unnamed;

	/// <summary>
	/// Stored as given; nothing here increments it.
	/// </summary>
	private int revision;

	private FileAccessHelper.AccessSettings settings;

	public DataKey()
	{
		SetContentsType(GDataSource.DataContentsTypes.Unknown);
	}

	public GPathName GetFilePath()
	{
		return filePath;
	}

	public void SetFilePath(GPathName value)
	{
		filePath = value;
	}

	public FileHandle GetSourceInfo()
	{
		return sourceInfo;
	}

	public void SetSourceInfo(FileHandle value)
	{
		sourceInfo = value;
	}

	public GDataSource.DataContentsTypes GetContentsType()
	{
		return contentsType;
	}

	public void SetContentsType(GDataSource.DataContentsTypes value)
	{
		contentsType = value;
	}

	public bool IsDirty()
	{
		return dirty;
	}

	public void SetDirty(bool value)
	{
		dirty = value;
	}

	/// <summary>
	/// True for a new temporary file that has no name of its own yet; the source opened on it is unnamed.
	/// </summary>
	public bool IsUnnamed()
	{
		return unnamed;
	}

	public void SetUnnamed(bool value)
	{
		unnamed = value;
	}

	public int GetRevision()
	{
		return revision;
	}

	public void SetRevision(int value)
	{
		revision = value;
	}

	public FileAccessHelper.AccessSettings GetSettings()
	{
		return settings;
	}

	public void SetSettings(FileAccessHelper.AccessSettings value)
	{
		settings = value;
	}
}
