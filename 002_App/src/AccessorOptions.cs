using System;
using System.Globalization;
using System.Windows;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

/// <summary>
/// How a data source is opened and shown: the row limit and flag of a read, the project it belongs
/// to, and the accessor (view) made for it. A recent-files or project entry stores it together with
/// the source's key as one line of text (Format, TryParse).
/// </summary>
public sealed class AccessorOptions
{
	/// <summary>Window state as a stored number.</summary>
	public enum StateCode
	{
		Normal = 1,
		Minimized = 2,
		Maximized = 3
	}

	/// <summary>Separator of the fields of a stored entry; a path holds none.</summary>
	private const char Separator = '|';

	private int limit;
	private bool flag;
	private string project;
	private IDataSourceAccessor accessor;

	public AccessorOptions()
	{
	}

	public int GetLimit()
	{
		return this.limit;
	}

	public void SetLimit(int value)
	{
		this.limit = value;
	}

	public bool GetFlag()
	{
		return this.flag;
	}

	public void SetFlag(bool value)
	{
		this.flag = value;
	}

	public string GetProject()
	{
		return this.project;
	}

	public void SetProject(string value)
	{
		this.project = value;
	}

	public IDataSourceAccessor GetAccessor()
	{
		return this.accessor;
	}

	public void SetAccessor(IDataSourceAccessor value)
	{
		this.accessor = value;
	}

	public static StateCode ToStateCode(WindowState state)
	{
		switch (state)
		{
			case WindowState.Minimized:
				return StateCode.Minimized;
			case WindowState.Maximized:
				return StateCode.Maximized;
			default:
				return StateCode.Normal;
		}
	}

	public static WindowState FromStateCode(StateCode code)
	{
		switch (code)
		{
			case StateCode.Minimized:
				return WindowState.Minimized;
			case StateCode.Maximized:
				return WindowState.Maximized;
			default:
				return WindowState.Normal;
		}
	}

	/// <summary>
	/// One line for a stored entry: contents type, path, limit, flag and project, separated by '|'.
	/// The path is the given relative path when there is one, else the key's own path. Options may
	/// be null (then the defaults are written).
	/// </summary>
	public static string Format(AccessorOptions options, DataKey key, FilePath relativePath)
	{
		if (options == null)
		{
			options = new AccessorOptions();
		}
		string path = GPathCommonBase.IsValid(relativePath) ? relativePath.GetPath() : key.GetFilePath()?.GetPath();
		return string.Join(Separator.ToString(),
			((int)key.GetContentsType()).ToString(CultureInfo.InvariantCulture),
			path ?? string.Empty,
			options.GetLimit().ToString(CultureInfo.InvariantCulture),
			options.GetFlag() ? "1" : "0",
			options.GetProject() ?? string.Empty);
	}

	/// <summary>
	/// Reads a line written by Format. False, with no options and no key, when the line has too
	/// few fields or a field is no number.
	/// </summary>
	public static bool TryParse(string text, out AccessorOptions options, out DataKey key)
	{
		options = null;
		key = null;
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		string[] fields = text.Split(Separator);
		if (fields.Length < 5
			|| !int.TryParse(fields[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out int contentsType)
			|| !int.TryParse(fields[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int limit))
		{
			return false;
		}
		key = new DataKey();
		key.SetContentsType((GDataSource.DataContentsTypes)contentsType);
		key.SetFilePath(new GPathName(fields[1]));
		options = new AccessorOptions();
		options.SetLimit(limit);
		options.SetFlag(fields[3] == "1");
		options.SetProject(fields[4].Length == 0 ? null : fields[4]);
		return true;
	}
}
