/*
 * Declares the contracts through which components validate point data, export documents and
 * points, host views and list controls, link a document host to a point recorder, create data
 * readers and filter drawing elements. It also declares several event delegate types.
 * NotifyEventHandler, StatusEventHandler and ObjectEventHandler share the signature (object,
 * CellLocator), yet they are distinct types. One handler method fits all three, but an instance of
 * one delegate type cannot be assigned to another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using Zalsatra.Core.Data.DataSource;
using static Zalsatra.Core.Daemons.Watchdog;

public delegate void ObjectEventHandler(object l, CellLocator m);

public interface IPointValidator
{
	ValueFormatter GetRule();

	FilterBuilder GetMessage();

	bool IsValid(ViewContext l);

	/// <summary>
	/// Besides the boolean result, this reports a string through the out parameter n.
	/// </summary>
	bool TryValidate(ViewContext l, IPointData m, out string n);

	bool CanValidate(ViewContext l);
}

public interface IExportOperations
{
	string GetExportName();

	string GetExportExtension();

	GPathName GetExportPath();

	bool ExportTo(DocumentNode l, GPathName m);

	/// <summary>
	/// This takes the same document and path as ExportTo, plus a ContentBox.
	/// </summary>
	bool ExportToWithOptions(DocumentNode l, GPathName m, ContentBox n);

	bool CanExport(DocumentNode l);

	/// <summary>
	/// Exports a single item using flag settings, a document, a path and a point recorder. The
	/// return value signals success.
	/// </summary>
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

public delegate void StatusEventHandler(object l, CellLocator m);

public interface IDocumentLink
{
	IDocumentHost GetDocument();

	void SetDocument(IDocumentHost l);

	PointRecorder GetTarget();

	void SetTarget(PointRecorder l);
}

public interface IListControlHost
{
	/// <summary>
	/// Event subscriptions come in Add/Remove pairs. Each pair takes the same WPF handler type for
	/// selection changes, mouse button presses and Loaded.
	/// </summary>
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

	/// <summary>
	/// The insertion mode comes from ListPanel.ListInsertMode, and n gives the position for the
	/// inserted entries.
	/// </summary>
	void InsertItem(EntryCollection l, ListPanel.ListInsertMode m, int n);

	void Attach(ComponentBase l, ListPanel m, ItemCollectionView n);

	System.Windows.FrameworkElement GetView();
}

public interface IObjectFactory
{
	GDbId GetDbId();

	ColumnLabels GetContainer();

	/// <summary>
	/// Receives a factory as its first argument, separate from the implementing instance, along
	/// with a batch, an id, two DateValue bounds, a string and an IFrozen.
	/// </summary>
	IDataReader CreateReader(IObjectFactory l0, PointImportBatch l1, GDbId l2, DateValue l3, DateValue l4, string l5, IFrozen l6);
}

public interface IFilterCheck
{
	/// <summary>
	/// Decides for one drawing element whether it passes the given rule set.
	/// </summary>
	bool Accepts(DrawingElement l, RuleSet m);
}

public delegate void ProjectEventHandler(ControlId l, object m);
