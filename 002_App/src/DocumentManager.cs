/// <summary>
/// Keeps every open DataSourceView in a static list and shows them through a static
/// WindowManagerBase host, so all instances share one state. SetHost must be called before any
/// method that reaches GetHost. CreateDocument picks a view class from the source's contents type.
/// Open shows the view, registers it with its source and the list, renumbers and redraws it.
/// CloseDocument reverses these steps and releases the source once its last view is gone. The
/// instance methods of IDataSourceFactory create, open, detach and close sources through these
/// static helpers.
/// </summary>
public sealed class DocumentManager : IDataSourceFactory {
	private static WindowManagerBase host;
	public DocumentManager() {
	}
	/// <summary>
	/// Views appear in the order they were opened, and FindDocument returns the first one whose
	/// source matches.
	/// </summary>
	private static System.Collections.Generic.List<DataSourceView> documents = new System.Collections.Generic.List<DataSourceView>();
	public static WindowManagerBase GetHost() {
		return DocumentManager.host;
	}
	public static void SetHost(WindowManagerBase value) {
		DocumentManager.host = value;
	}
	public static System.Collections.Generic.List<DataSourceView> GetDocuments() {
		return DocumentManager.documents;
	}
	/// <summary>
	/// Only redraws the host for the source's first item; no view is removed, and a source with no
	/// items is left untouched.
	/// </summary>
	public void Unload(Zalsatra.Core.Data.DataSource.GDataSource source) {
		IDataSourceAccessor accessor = source.FirstItem;
		if (accessor != null) {
			DocumentManager.GetHost().Redraw(accessor);
		}
	}
	/// <summary>
	/// The engine lets go of every view of the source (its pane leaves the document area); neither
	/// the views nor the source are closed, so the source stays open for the caller (an import hands
	/// back the source it filled). A source with no view is left as it is.
	/// </summary>
	public void DetachDataSource(Zalsatra.Core.Data.DataSource.GDataSource source) {
		// ToList snapshots the matching views, so the loop does not enumerate the shared list
		// directly while releasing them.
		foreach (DataSourceView shown in System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(DocumentManager.GetDocuments(), (DataSourceView view) => {
			return view.GetDataSource() == source;
		}))) {
			DocumentManager.GetHost().Release(shown);
		}
	}
	public IDataSourceAccessor OpenAccessor(Zalsatra.Core.Data.DataSource.GDataSource source, AccessorOptions options = null) {
		// A null source returns null without creating a view.
		if (source != null) {
			DataSourceView view = DocumentManager.CreateDocument(source, options);
			DocumentManager.Open(view, options);
			return view;
		}
		return null;
	}
	public static void AttachToGrid(System.Windows.Controls.Grid grid) {
		DocumentManager.GetHost().ShowInGrid(grid);
	}
	public static DataSourceView CreateDocument(Zalsatra.Core.Data.DataSource.GDataSource source, AccessorOptions options) {
		// The checks run in a fixed order: Coords, then polar/orthogonal/levelling, Report, Text
		// and Project. Any other type is logged and null is returned.
		if (source.GetContentsType() == Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Coords) {
			return new OrderedTableView(source, options);
		}
		if (source.IsPolarOrOrthogonalOrLevelling()) {
			return new CollectionDocument(source, options);
		}
		if (source.GetContentsType() == Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Report) {
			return new DataSourceController(source, options);
		}
		if (source.GetContentsType() == Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Text) {
			return new TextDocument(source, options);
		}
		if (source.GetContentsType() == Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Project) {
			return new DataSourceTreeView(source, options);
		}
		Logger.Log(CacheDecoder.LookupString(1405749574));
		return null;
	}
	public static void Open(Zalsatra.Core.Data.DataSource.GDataSource source, AccessorOptions options) {
		DocumentManager.Open(DocumentManager.CreateDocument(source, options), options);
	}
	/// <summary>
	/// Order: the host shows the view, the source records it as an item, the list gains it, the
	/// source renumbers its views, and the host redraws.
	/// </summary>
	public static void Open(DataSourceView view, AccessorOptions options) {
		DocumentManager.GetHost().SetContent(view, options);
		view.GetDataSource().AddItem(view);
		DocumentManager.GetDocuments().Add(view);
		view.GetDataSource().Renumber();
		DocumentManager.GetHost().Redraw(view);
	}
	/// <summary>
	/// The view and its pane in the host are removed only if the view is in the list, and the source
	/// is released when its last view is gone. Subscribe and Renumber run even if the view was not found.
	/// </summary>
	public static void CloseDocument(DataSourceView view) {
		DocumentManager.DocumentMatcher matcher = new DocumentManager.DocumentMatcher();
		matcher.Document = view;
		// In the ChangePass run state the view is detached from the host layout before it is
		// looked up, whether or not it is found.
		if (AppHost.GetRunState() == AppHost.ApplicationMode.ChangePass) {
			DocumentManager.GetHost().layout.Detach(matcher.Document);
		}
		DataSourceView found = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where(DocumentManager.GetDocuments(), matcher.MatchesDocument));
		if (found != null) {
			DocumentManager.GetHost().Activate(matcher.Document);
			DocumentManager.GetDocuments().Remove(found);
			matcher.Document.GetDataSource().RemoveItem(matcher.Document);
			DocumentManager.GetHost().Remove(matcher.Document);
			if (!matcher.Document.GetDataSource().HasItems()) {
				AppHost.GetMessageHub().CloseDataSource(matcher.Document.GetDataSource());
			}
		}
		matcher.Document.Subscribe();
		matcher.Document.GetDataSource().Renumber();
		// For a DataSourceAdapter source the active document closes all sources. Saving the
		// profile and refreshing the selection are skipped during shutdown.
		if (matcher.Document.GetDataSource() is DataSourceAdapter) {
			AppHost.GetActiveDocument().CloseAllSources();
			if (!AppHost.IsShutdownState()) {
				SettingsManager.SaveProfile(null, null);
				AppHost.GetSelection().CanApply(LookupMode.MainWindow, null, null);
			}
		}
	}
	public static void ClearCoordinates(Zalsatra.Core.Data.DataSource.GDataSource source) {
		// Non-cacheable sources are ignored; among the source's items, only OrderedTableView
		// accessors get coordinate sorting enabled.
		CacheableSource cacheable = source as CacheableSource;
		if (cacheable == null) {
			return;
		}
		foreach (IDataSourceAccessor accessor in cacheable.GetItems()) {
			(accessor as OrderedTableView)?.EnableCoordinateSorting();
		}
	}
	public Zalsatra.Core.Data.DataSource.GDataSource CreateDataSource(Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes contentsType, Zalsatra.Core.Data.DataSource.GDataSource.CreationFlags flags = Zalsatra.Core.Data.DataSource.GDataSource.CreationFlags.UpdateTimeStamp) {
		// A null result from the hub is returned as is; otherwise the new source is marked unnamed
		// and opened in a view at once.
		Zalsatra.Core.Data.DataSource.GDataSource source = AppHost.GetMessageHub().CreateSource(contentsType, null, flags);
		if (source != null) {
			source.SetUnnamed(true);
			DocumentManager.Open(DocumentManager.CreateDocument(source, null), null);
		}
		return source;
	}
	public bool CloseSource(Zalsatra.Core.Data.DataSource.GDataSource source) {
		Zalsatra.Core.Data.DataSource.GDataSource target = source;
		// Returns false without closing anything when AllowsEmpty is false.
		if (!target.AllowsEmpty()) {
			return false;
		}
		System.Collections.Generic.List<DataSourceView> views = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(DocumentManager.GetDocuments(), (DataSourceView view) => {
			return view.GetDataSource() == target;
		}));
		// A viewless source other than Project is closed through the hub, and that result is
		// returned. A viewless Project source falls through and returns true with nothing closed.
		// Otherwise each view is closed, and the last one releases the source.
		if (views.Count <= 0 && target.GetContentsType() != Zalsatra.Core.Data.DataSource.GDataSource.DataContentsTypes.Project) {
			Logger.Log(CacheDecoder.LookupString(1405749410), target, null, Logger.LogOptions.Silent);
			return AppHost.GetMessageHub().CloseDataSource(target);
		}
		foreach (DataSourceView view in views) {
			DocumentManager.CloseDocument(view);
		}
		return true;
	}
	public bool CloseAllSources() {
		// Returns false when there is nothing to close.
		if (AppHost.GetMessageHub().GetDataSources().Count <= 0) {
			return false;
		}
		// Always closes the first source, so the loop advances only as each successful CloseSource
		// removes that source from the hub list. The first refusal returns false and leaves the
		// rest open.
		while (AppHost.GetMessageHub().GetDataSources().Count > 0) {
			if (!this.CloseSource(AppHost.GetMessageHub().GetDataSources()[0])) {
				return false;
			}
		}
		return true;
	}
	public static DataSourceView FindDocument(Zalsatra.Core.Data.DataSource.GDataSource source) {
		DocumentManager.SourceMatcher matcher = new DocumentManager.SourceMatcher();
		matcher.Source = source;
		return System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where(DocumentManager.GetDocuments(), matcher.MatchesSource));
	}
	/// <summary>
	/// Holds the view that MatchesDocument compares against with == inside the LINQ Where
	/// predicate.
	/// </summary>
	private sealed class DocumentMatcher {
		public DataSourceView Document;
		public DocumentMatcher() {
		}
		internal bool MatchesDocument(DataSourceView view) {
			return view == this.Document;
		}
	}
	/// <summary>
	/// Holds the source that MatchesSource compares each view's data source against with ==.
	/// </summary>
	private sealed class SourceMatcher {
		public Zalsatra.Core.Data.DataSource.GDataSource Source;
		public SourceMatcher() {
		}
		internal bool MatchesSource(DataSourceView view) {
			return view.GetDataSource() == this.Source;
		}
	}
}
