using System.Diagnostics;
using Zalsatra.Core.Io;
using System.Windows;

/// <summary>
/// The options a document (ContentDocument) carries for one save or export: whether its result is
/// shown when the job ends (GDataSource's save), and whether its export options are remembered in
/// the user settings (ExportService).
/// </summary>
public sealed class ViewOptions
{
	private bool showRequested;
	private bool remembered;
	private GPathName resultPath;
	private bool keepNumberPrefix;
	private bool normalizeCoordinates;
	private bool convertCodes;

	public bool IsShowRequested()
	{
		return this.showRequested;
	}

	public void SetShowRequested(bool value)
	{
		this.showRequested = value;
	}

	public bool IsRemembered()
	{
		return this.remembered;
	}

	public void SetRemembered(bool value)
	{
		this.remembered = value;
	}

	/// <summary>The file the job wrote, opened by ShowResult.</summary>
	public GPathName GetResultPath()
	{
		return this.resultPath;
	}

	public void SetResultPath(GPathName value)
	{
		this.resultPath = value;
	}

	public bool KeepNumberPrefix
	{
		get { return this.keepNumberPrefix; }
		set { this.keepNumberPrefix = value; }
	}

	public bool NormalizeCoordinates
	{
		get { return this.normalizeCoordinates; }
		set { this.normalizeCoordinates = value; }
	}

	public bool ConvertCodes
	{
		get { return this.convertCodes; }
		set { this.convertCodes = value; }
	}

	/// <summary>
	/// Shows the result of the job: the written file is opened in the program the system assigns
	/// to it. The owner window is brought forward when there is no file to open.
	/// </summary>
	public void ShowResult(Window owner)
	{
		if (GPathCommonBase.IsDefined(this.resultPath))
		{
			Process.Start(new ProcessStartInfo(this.resultPath.ToString()) { UseShellExecute = true });
		}
		else if (owner != null)
		{
			owner.Activate();
		}
	}

	/// <summary>The document's export options are kept in the user's export settings.</summary>
	public void Remember(ExportDataSettings settings)
	{
		if (settings == null)
			return;
		settings.KeepNumberPrefix = this.keepNumberPrefix;
		settings.NormalizeCoordinates = this.normalizeCoordinates;
		settings.ConvertCodes = this.convertCodes;
	}
}
