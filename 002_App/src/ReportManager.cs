using App.Views;
using Zalsatra.Core.Data.DataSource;
using System.Windows;

/// <summary>
/// Report manager window access.
/// </summary>
public static class ReportManager
{
	/// <summary>
	/// Gets if report manager window is open.
	/// </summary>
	/// <returns>If report manager window is open</returns>
	public static bool IsReportManagerOpen()
	{
		// The window is looked up by type, so at most one report manager window is tracked.
		return AppHost.GetLogger().FindWindow(typeof(ReportManagerPage)) is ReportManagerPage;
	}

	/// <summary>
	/// Opens or closes report manager window.
	/// </summary>
	/// <param name="open">Open/close</param>
	/// <returns>Opened window</returns>
	public static ComponentBase ShowReportManager(bool open)
	{
		var window = AppHost.GetLogger().FindWindow(typeof(ReportManagerPage)) as ReportManagerPage;

		if(open)
		{
			if(window == null)
			{
				// A window is only created when none is open; a second open request keeps the
				// existing one.
				window = new ReportManagerPage();
				window.Show();
				EventBus.Raise(NotificationKind.ReportManagerWindowChanged, null);
			}
		}
		else
		{
			window?.Close();
			// The change notification is published even when no window was open to close.
			EventBus.Raise(NotificationKind.ReportManagerWindowChanged, null);
		}

		// Returns null when closing, or when opening found no window and creation failed.
		return window;
	}

	/// <summary>
	/// Opens report manager window.
	/// </summary>
	/// <param name="report">Report to load (can be null)</param>
	/// <returns>Opened window</returns>
	public static ComponentBase ShowReportManagerFor(DocumentHandle report)
	{
		var window = AppHost.GetLogger().FindWindow(typeof(ReportManagerPage)) as ReportManagerPage;

		if(window == null)
		{
			window = new ReportManagerPage(report);
			window.Show();
		}
		else
		{
			// An already open window is reloaded and reselected instead of being replaced.
			window.RefreshItems(report);
			window.SelectItem(report);

			if(window.WindowState == WindowState.Minimized)
			{
				// A minimized window is restored first so that focusing it makes it visible.
				window.WindowState = WindowState.Normal;
			}

			window.Focus();
		}

		return window;
	}

	/// <summary>
	/// Gets if report can be edited.
	/// </summary>
	/// <returns>If report can be edited</returns>
	public static bool CanEditReport()
	{
		// Without a message hub editing is refused and the condition is logged.
		if(AppHost.GetMessageHub() == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405767562));
			return false;
		}

		var source = AppHost.GetMessageHub().GetReportDataSource();

		// A missing report source counts as editable.
		return source == null || source.CanEdit(default(ContentBox));
	}

	/// <summary>
	/// Stores report into the report data source.
	/// </summary>
	/// <param name="report">Report (if null then latest valid report)</param>
	/// <param name="args">Change arguments</param>
	/// <returns>Success</returns>
	public static bool OpenReport(IRecordItem report, ChangeArgs2 args)
	{
		CursorSource source = null;

		if(AppHost.GetMessageHub() == null)
		{
			Logger.Log(CacheDecoder.LookupString(1405767654));
			return false;
		}

		source = AppHost.GetMessageHub().GetReportDataSource();

		if(source == null)
		{
			// The data source is created on the UI thread; the captured variable carries the
			// result back.
			AppHost.RunOnUiThread(delegate
			{
				source = AppHost.GetActiveDocument().CreateDataSource(GDataSource.DataContentsTypes.Report, GDataSource.CreationFlags.UpdateTimeStamp) as CursorSource;
			});
		}

		// Fails when the source still could not be obtained after the create attempt.
		if(source == null)
		{
			return false;
		}

		if(report == null)
		{
			// A null report is replaced by the latest valid registered report.
			report = ItemRegistry.FindLatestValid();
		}

		AppHost.RunOnUiThread(delegate
		{
			source.Store(report, args);
			// The stored report is dropped from the registry so it is not stored again.
			ItemRegistry.GetItems().Remove(report);
		});

		return true;
	}

	/// <summary>
	/// Clears report cache.
	/// </summary>
	public static void ClearReportCache()
	{
		ItemRegistry.GetItems().Clear();
	}

	/// <summary>
	/// Opens report manager window.
	/// </summary>
	/// <param name="host">Report to load</param>
	public static void ShowReportManagerForItem(IDocumentHost host)
	{
		ShowReportManagerFor(host.GetStatus());
	}

	/// <summary>
	/// Opens report manager window.
	/// </summary>
	/// <param name="recorder">Report to load</param>
	public static void ShowReportManagerForSource(PointRecorder recorder)
	{
		ShowReportManagerFor(recorder.GetStatus());
	}

	/// <summary>
	/// Closes report manager.
	/// </summary>
	public static void CloseReportManager()
	{
		var window = AppHost.GetLogger().FindWindow(typeof(ReportManagerPage)) as ReportManagerPage;

		// Does nothing when no report manager window is open.
		window?.Close();
	}
}
