using System;
using System.Collections;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using Zalsatra.Core.Data.DataSource;
using static Zalsatra.Core.Daemons.Watchdog;

/// <summary>
/// Exposes its items through IValueProvider rather than IEnumerator.
/// </summary>
internal interface IItemSequence<T0> : IBoxedProvider
{
	IValueProvider<T0> GetEnumerator();
}

public delegate void ObjectEventHandler(object l, CellLocator m);

internal interface IValueHolder2
{
	IResolverFactory GetValue();

	void SetValue(IResolverFactory l);
}

public interface IPointValidator
{
	ValueFormatter GetRule();

	FilterBuilder GetMessage();

	bool IsValid(ViewContext l);

	/// <summary>
	/// Returns whether the point passes the check; n is the out string set by the call.
	/// </summary>
	bool TryValidate(ViewContext l, IPointData m, out string n);

	bool CanValidate(ViewContext l);
}

public interface IObjectReceiver
{
	void Receive(ClearMode l);
}

public interface IDataSourceAccessor
{
	GDataSource GetDataSource();

	ContentsDescriptor GetContents();

	/// <summary>
	/// SetStorageIndex, SetCount and HandleChange update what this accessor points at and react to
	/// source changes.
	/// </summary>
	void SetStorageIndex(StorageIndex l);

	void SetCount(int l);

	void HandleChange(object l, ChangeArgs2 m);

	/// <summary>
	/// Counts the items that fall within the given DataScope.
	/// </summary>
	long CountItems(DataScope l);

	bool CanImport(ImportOptions3 l);

	void Reset();
}

public interface IExportOperations
{
	string GetExportName();

	string GetExportExtension();

	GPathName GetExportPath();

	/// <summary>
	/// Export entry points: the whole document, the document with options, single items or single
	/// points. Finish completes the export. Each returns false on failure.
	/// </summary>
	bool ExportTo(DocumentNode l, GPathName m);

	bool ExportToWithOptions(DocumentNode l, GPathName m, ContentBox n);

	bool CanExport(DocumentNode l);

	bool ExportItem(IFlagSettings l, DocumentNode m, GPathName n, PointRecorder o);

	bool ExportPoint(IFullPointRecord l);

	bool Finish();
}

public interface IViewHost
{
	void SetView(System.Windows.FrameworkElement l);

	void SetPresenter(MenuContext l);
}

public interface IRecordValidator
{
	TypeBinding GetRecord();

	bool Validate(ExportOptions l);
}

public delegate void NotifyEventHandler(object l, CellLocator m);

public interface IDisplayNamed
{
	string GetDisplayName();

	ModuleInfo GetSettings();

	void SetSettings(ModuleInfo l);

	bool IsEnabled();

	bool Matches(string l);
}

internal interface IReadinessCheck
{
	bool IsReady();
}

/// <summary>
/// Disposable, so callers must dispose the session to release it.
/// </summary>
public interface IStorageSession : IDisposable
{
	long GetPosition();

	void SetPosition(long l);

	void SetTitle(string l);

	void SetFileName(string l);

	bool IsOpen();

	void SetReadOnly(bool l);

	bool IsUpgraded();

	/// <summary>
	/// Sets a range given by two long values.
	/// </summary>
	void SetRange(long l, long m);

	void SetKey(string l);

	void SetStatusKind(StatusTypes.StatusKind l);

	void Flush();
}

public interface IWindowHandleHolder
{
	string GetTitle();

	/// <summary>
	/// Native window handle, stored as a pointer-sized integer.
	/// </summary>
	nint GetHandle();

	void SetHandle(nint l);

	bool HitTest(BindingMode l, System.Drawing.Point m);

	IStateHost GetOwner();

	/// <summary>
	/// SetOwner and ReleaseOwner report through their bool result whether the ownership change took
	/// effect.
	/// </summary>
	bool SetOwner(IFullPointRecord l, IStateHost m);

	bool ReleaseOwner(IStateHost l);
}

public interface IDataSourceFactory
{
	/// <summary>
	/// Creates, opens and closes data sources. The close methods report success through their bool
	/// result.
	/// </summary>
	GDataSource CreateDataSource(GDataSource.DataContentsTypes l, GDataSource.CreationFlags m);

	IDataSourceAccessor OpenAccessor(GDataSource l, AccessorOptions m);

	bool CloseAllSources();

	bool CloseSource(GDataSource l);

	void Unload(GDataSource l);
}

public delegate void StatusEventHandler(object l, CellLocator m);

public interface IDocumentLink
{
	IDocumentHost GetDocument();

	void SetDocument(IDocumentHost l);

	PointRecorder GetTarget();

	void SetTarget(PointRecorder l);
}

public interface IRefreshable2
{
	void Refresh();
}

internal delegate void ItemEventHandler(object l, ChangeArgs m);

public interface IListControlHost
{
	void AddSelectionChanged(System.Windows.Controls.SelectionChangedEventHandler l);

	void RemoveSelectionChanged(System.Windows.Controls.SelectionChangedEventHandler l);

	void AddMouseButtonDown(System.Windows.Input.MouseButtonEventHandler l);

	void RemoveMouseButtonDown(System.Windows.Input.MouseButtonEventHandler l);

	void AddLoaded(System.Windows.RoutedEventHandler l);

	void RemoveLoaded(System.Windows.RoutedEventHandler l);

	int GetSelectedIndex2();

	int GetSelectedIndex();

	void SetSelectedIndex(int l);

	object GetSelectedItem();

	void SetSelectedItem(object l);

	IList GetSelectedItems();

	void SelectIndex(int l);

	void SetItemSelected(int l, bool m);

	void InsertItem(EntryCollection l, ListPanel.ListInsertMode m, int n);

	void Attach(ComponentBase l, ListPanel m, ItemCollectionView n);

	System.Windows.FrameworkElement GetView();
}

public interface IProjectFileService
{
	GPathName GetProjectPath();

	void SetProjectPath(GPathName l);

	/// <summary>
	/// Lists project entries under the given path.
	/// </summary>
	List<ProjectEntry> ListEntries(PathName l);

	string ResolvePath(string l, string m, string n);

	bool TryFindFile(string l, string m, string n, string o);

	List<string> ListNames(string l);

	void DeleteFile(string l);
}

public interface IObjectFactory
{
	GDbId GetDbId();

	ColumnLabels GetContainer();

	/// <summary>
	/// Builds a reader from the factory, import batch, id, two date values, a string and an IFrozen
	/// argument.
	/// </summary>
	IDataReader CreateReader(IObjectFactory l0, PointImportBatch l1, GDbId l2, DateValue l3, DateValue l4, string l5, IFrozen l6);
}

public interface IStatusSource
{
	DocumentHandle GetStatus();

	string GetStatusText();
}

public delegate void DataEventHandler(object l, DefaultView m);

public interface IFilterCheck
{
	bool Accepts(DrawingElement l, RuleSet m);
}

public delegate void ProjectEventHandler(App.Views.ProjectView l, object m);

public interface IRecordItem
{
	DocumentHandle GetStatus();

	bool IsReady();

	string GetName();

	DateTime GetDate();

	void SetParent(IRecordItem l);

	string GetVersion();

	void SetLabel(string l);
}

public interface IMessageSink
{
	void Write(string l);
}
