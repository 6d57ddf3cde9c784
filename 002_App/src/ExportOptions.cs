/*
 * ExportOptions is a plain holder for an export path, a format, a flag and a limit, with no
 * checks. EngineRegistry keeps a single shared WindowManagerBase in a public static field.
 */
using Zalsatra.Core.Io;

public sealed class ExportOptions
{
	public ExportOptions()
	{
	}

	private Zalsatra.Core.Io.GPathName path;

	public Zalsatra.Core.Io.GPathName GetPath()
	{
		return this.path;
	}

	public void SetPath(Zalsatra.Core.Io.GPathName value)
	{
		this.path = value;
	}

	private Marker.ExportFormat format;

	public Marker.ExportFormat GetFormat()
	{
		return this.format;
	}

	public void SetFormat(Marker.ExportFormat value)
	{
		this.format = value;
	}

	private bool flag;

	public bool GetFlag()
	{
		return this.flag;
	}

	public void SetFlag(bool value)
	{
		this.flag = value;
	}

	private int limit;

	public int GetLimit()
	{
		return this.limit;
	}

	public void SetLimit(int value)
	{
		this.limit = value;
	}
}

public static class EngineRegistry
{
	public static WindowManagerBase Current;

	/// <summary>
	/// The window is used only when Current is still null, and later calls return the stored engine
	/// whatever window they pass.
	/// </summary>
	public static WindowManagerBase GetOrCreate(App.Views.MainWindow8 window)
	{
		if (Current == null)
		{
			Current = new DefaultEngine(window);
		}
		return Current;
	}
}
