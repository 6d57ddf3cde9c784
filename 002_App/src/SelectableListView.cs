/*
 * Wraps a WPF ListView with a GridView inside a DockPanel and exposes it as a selectable control,
 * with GetView returning the panel to place in a layout. Attach builds one grid column per visible
 * column of an ItemCollectionView, each with a checkbox, detail button or text cell, and wires
 * cell clicks and selection changes to a ListPanel. InsertItem then refills the rows from an entry
 * collection and restores a selection through the shared ResolveIndex rule.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

public sealed class SelectableListView : SelectableControlBase, IListControlHost
{
	private EventSetter doubleClickSetter;
	private DockPanel dockPanel;
	private System.Windows.Controls.ListView listView;

	/// <summary>
	/// The grid view starts with no columns; Attach adds them later.
	/// </summary>
	public SelectableListView()
	{
		dockPanel = new DockPanel();
		listView = new System.Windows.Controls.ListView();
		listView.BorderThickness = new Thickness(1);
		System.Windows.Controls.GridView gridView = new System.Windows.Controls.GridView();
		listView.View = gridView;

		dockPanel.Children.Add(listView);
	}

	public override void AddSelectionChanged(System.Windows.Controls.SelectionChangedEventHandler handler)
	{
		listView.SelectionChanged += handler;
	}

	public override void RemoveSelectionChanged(System.Windows.Controls.SelectionChangedEventHandler handler)
	{
		listView.SelectionChanged -= handler;
	}

	/// <summary>
	/// The double-click handler is attached to each ListViewItem through an item container style.
	/// Each call replaces the whole style, so only the latest handler is active.
	/// </summary>
	public override void AddMouseButtonDown(System.Windows.Input.MouseButtonEventHandler handler)
	{
		Style mouseDoubleClickStyle = new Style();
		mouseDoubleClickStyle.TargetType = typeof(System.Windows.Controls.ListViewItem);

		doubleClickSetter = new EventSetter(System.Windows.Controls.Control.MouseDoubleClickEvent, handler);
		mouseDoubleClickStyle.Setters.Add(doubleClickSetter);
		listView.ItemContainerStyle = mouseDoubleClickStyle;
	}

	public override void RemoveMouseButtonDown(System.Windows.Input.MouseButtonEventHandler handler)
	{
	}

	public override void AddLoaded(System.Windows.RoutedEventHandler handler)
	{
		listView.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, handler);
	}

	/// <summary>
	/// Click events bubbling up from buttons and checkboxes inside the cells reach this handler.
	/// </summary>
	public void AddButtonClick(System.Windows.RoutedEventHandler handler)
	{
		listView.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, handler);
	}

	public override int GetSelectedIndex()
	{
		return listView.SelectedIndex;
	}

	public override void SetSelectedIndex(int index)
	{
		SelectIndex(index);
	}

	public override object GetSelectedItem()
	{
		return listView.SelectedItem;
	}

	public override void SetSelectedItem(object item)
	{
		listView.SelectedItem = item;
	}

	public override IList GetSelectedItems()
	{
		return listView.SelectedItems;
	}

	public int GetSelectedIndex2()
	{
		return listView.Items.Count;
	}

	public FrameworkElement GetView()
	{
		return dockPanel;
	}

	/// <summary>
	/// ResolveIndex combines the requested index with the item count and the current selection.
	/// Scrolling happens only for a result inside 0..Count-1, so a result of -1 just clears the
	/// selection.
	/// </summary>
	public void SelectIndex(int index)
	{
		int num = SelectableControlBase.ResolveIndex(index, listView.Items.Count, GetSelectedIndex());
		listView.SelectedIndex = num;
		if (num >= 0 && num < listView.Items.Count) {
			listView.ScrollIntoView(listView.Items[num]);
		}
	}

	/// <summary>
	/// Precondition: the resolved index must lie inside Items, because it is indexed here without a
	/// range check.
	/// </summary>
	public void SetItemSelected(int index, bool isSelected)
	{
		int num = SelectableControlBase.ResolveIndex(index, listView.Items.Count, GetSelectedIndex());
		object value = listView.Items[num];
		if (isSelected) {
			listView.SelectedItems.Add(value);
		} else {
			listView.SelectedItems.Remove(value);
		}
	}

	/// <summary>
	/// The list columns of the grid, as ListPanel built them.
	/// </summary>
	public System.Collections.Generic.IEnumerable<ListColumn> GetListColumns()
	{
		// Yields nothing when the view is not a GridView, and skips plain columns that are not
		// ListColumn.
		System.Windows.Controls.GridView gridView = listView.View as System.Windows.Controls.GridView;
		if (gridView == null) {
			yield break;
		}
		foreach (System.Windows.Controls.GridViewColumn column in gridView.Columns) {
			if (column is ListColumn listColumn) {
				yield return listColumn;
			}
		}
	}

	/// <summary>
	/// Setting an auto (NaN) width to 0 and back to NaN makes WPF measure the column again.
	/// Auto-sized columns then fit the new rows instead of keeping their old width.
	/// </summary>
	public static void FixNaNColumnWidths(System.Windows.Controls.GridView gridView)
	{
		foreach (System.Windows.Controls.GridViewColumn gridViewColumn in gridView.Columns) {
			if (double.IsNaN(gridViewColumn.Width)) {
				gridViewColumn.Width = 0.0;
				gridViewColumn.Width = double.NaN;
			}
		}
	}

	/// <summary>
	/// Clears and refills the rows. Read-only mode shows every entry, otherwise only entries whose
	/// GetGridVisible is true, and each shown entry is deselected first. Add mode appends an empty
	/// NodeViewModel row. The index is resolved against the unfiltered entry count and the old
	/// selection, then resolved again by SelectIndex against the rows actually shown.
	/// </summary>
	public void InsertItem(EntryCollection entries, ListPanel.ListInsertMode mode, int index = -1)
	{
		if (listView.View is System.Windows.Controls.GridView) {
			SelectableListView.FixNaNColumnWidths(listView.View as System.Windows.Controls.GridView);
		}

		int num = SelectableControlBase.ResolveIndex(index, entries.GetEntries().Count, GetSelectedIndex());

		listView.Items.Clear();
		foreach (PointRecord5 entry in entries.GetEntries()) {
			if ((mode & ListPanel.ListInsertMode.IsReadOnly) != 0 || entry.GetGridVisible()) {
				entry.IsSelected = false;
				listView.Items.Add(entry);
			}
		}

		if ((mode & ListPanel.ListInsertMode.Add) != 0) {
			NodeViewModel newEntry = new NodeViewModel();
			newEntry.AllVisible = false;
			listView.Items.Add(newEntry);
		}

		SelectIndex(num);
	}

	private void BindPanel(ListPanel panel)
	{
		SetBoundValue(panel);
		listView.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(OnSelectionChanged);
	}

	/// <summary>
	/// Apart from column names and selection mode, nothing is built when panel is null. num counts
	/// the checkbox and button columns added so far, so indexed columns bind by i - num. For
	/// example, with a checkbox at 0 and indexed columns at 1 and 2, those bind indexes 0 and 1.
	/// </summary>
	public void Attach(ComponentBase component, ListPanel panel, ItemCollectionView view)
	{
		SelectableControlBase.ApplyColumnNames(view);
		// A null IsMultiSelect keeps the ListView's current mode; true gives Extended and false
		// gives Single.
		if (view.IsMultiSelect().HasValue) {
			listView.SelectionMode = view.IsMultiSelect().Value ? System.Windows.Controls.SelectionMode.Extended : System.Windows.Controls.SelectionMode.Single;
		}
		int num = 0;
		if (panel != null) {
			BindPanel(panel);
			System.Windows.Controls.GridView gridView = listView.View as System.Windows.Controls.GridView;
			view.PrepareColumns();
			for (int i = 0; i < view.GetColumns().Count; i++) {
				GridColumn sourceColumn = view.GetColumns()[i];
				// Appearance flags are read from the source column, while kind, header and
				// bindings come from the resolved column.
				GridColumn column = SelectableControlBase.ResolveCoordinateColumn(view, sourceColumn);
				// A hidden column is skipped without changing num but still uses up an i, so the
				// indexed columns after it bind one index higher.
				if (column.IsHidden()) {
					continue;
				}
				Binding obj;
				if (column.GetKind() == ColumnKind.Indexed) {
					obj = column.GetIndexedBinding(i - num);
				} else {
					obj = column.GetBinding();
				}
				TextAlignment textAlignment = TextAlignment.Left;
				if ((sourceColumn.GetFlags() & GridColumn.BindingMode.AlignRight) != 0) {
					textAlignment = TextAlignment.Right;
				}
				// Center wins over Right when both flags are set. A header starting with '-'
				// forces Left and drops that character, so "-Name" shows Name left-aligned;
				// alignment only affects text cells.
				if ((sourceColumn.GetFlags() & GridColumn.BindingMode.AlignCenter) != 0) {
					textAlignment = TextAlignment.Center;
				}
				if (!string.IsNullOrEmpty(column.GetHeader()) && column.GetHeader()[0] == '-') {
					textAlignment = TextAlignment.Left;
					column.SetHeader(column.GetHeader().Substring(1));
				}
				FontWeight normal = FontWeights.Normal;
				if ((sourceColumn.GetFlags() & GridColumn.BindingMode.FontWeightBold) != 0) {
					normal = FontWeights.Bold;
				}
				System.Windows.Media.Brush foreground = null;
				if ((sourceColumn.GetFlags() & GridColumn.BindingMode.FontBrushRed) != 0) {
					foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
				}
				// The negative 5-unit left and right margin and padding go to checkbox and button
				// cells; the 15-unit width goes to checkboxes only.
				Thickness thickness = new Thickness(-5.0, 0.0, -5.0, 0.0);
				double num2 = 15.0;

				FrameworkElementFactory frameworkElementFactory;
				// The three checkbox kinds differ only in which panel handler their Click calls.
				// Each binds IsChecked to the column binding and Visibility to the column's
				// visibility path.
				if (column.GetKind() == ColumnKind.CheckBox_Enabled) {
					num++;
					frameworkElementFactory = new FrameworkElementFactory(typeof(System.Windows.Controls.CheckBox));
					frameworkElementFactory.SetValue(FrameworkElement.WidthProperty, num2);
					frameworkElementFactory.SetValue(FrameworkElement.MarginProperty, thickness);
					frameworkElementFactory.SetValue(System.Windows.Controls.Control.PaddingProperty, thickness);
					frameworkElementFactory.SetBinding(System.Windows.Controls.CheckBox.IsCheckedProperty, obj);
					frameworkElementFactory.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler(panel.OnCheckBoxClick));
					Binding binding = new Binding(column.GetVisibilityPath());
					frameworkElementFactory.SetBinding(UIElement.VisibilityProperty, binding);
				} else if (column.GetKind() == ColumnKind.CheckBox_UseForPosition) {
					num++;
					frameworkElementFactory = new FrameworkElementFactory(typeof(System.Windows.Controls.CheckBox));
					frameworkElementFactory.SetValue(FrameworkElement.WidthProperty, num2);
					frameworkElementFactory.SetValue(FrameworkElement.MarginProperty, thickness);
					frameworkElementFactory.SetValue(System.Windows.Controls.Control.PaddingProperty, thickness);
					frameworkElementFactory.SetBinding(System.Windows.Controls.CheckBox.IsCheckedProperty, obj);
					frameworkElementFactory.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler(panel.OnRemoveClick));
					Binding binding2 = new Binding(column.GetVisibilityPath());
					frameworkElementFactory.SetBinding(UIElement.VisibilityProperty, binding2);
				} else if (column.GetKind() == ColumnKind.CheckBox_UseForHeight) {
					num++;
					frameworkElementFactory = new FrameworkElementFactory(typeof(System.Windows.Controls.CheckBox));
					frameworkElementFactory.SetValue(FrameworkElement.WidthProperty, num2);
					frameworkElementFactory.SetValue(FrameworkElement.MarginProperty, thickness);
					frameworkElementFactory.SetValue(System.Windows.Controls.Control.PaddingProperty, thickness);
					frameworkElementFactory.SetBinding(System.Windows.Controls.CheckBox.IsCheckedProperty, obj);
					frameworkElementFactory.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler(panel.OnOrientationClick));
					Binding binding3 = new Binding(column.GetVisibilityPath());
					frameworkElementFactory.SetBinding(UIElement.VisibilityProperty, binding3);
				} else if (column.GetKind() == ColumnKind.Button_ShowDetail) {
					// The detail button has no binding; its click goes to OnDialogButtonClick.
					num++;
					frameworkElementFactory = new FrameworkElementFactory(typeof(App.Views.DetailButton));
					frameworkElementFactory.SetValue(FrameworkElement.MarginProperty, thickness);
					frameworkElementFactory.SetValue(System.Windows.Controls.Control.PaddingProperty, thickness);
					frameworkElementFactory.AddHandler(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, new RoutedEventHandler(panel.OnDialogButtonClick));
				} else {
					frameworkElementFactory = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
					frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.TextAlignmentProperty, textAlignment);
					frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.FontWeightProperty, normal);
					if (foreground != null) {
						frameworkElementFactory.SetValue(System.Windows.Controls.TextBlock.ForegroundProperty, foreground);
					}
					frameworkElementFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
					// Indexed is bound again with the same i - num, since num has not changed
					// since the binding chosen above.
					if (column.GetKind() == ColumnKind.Indexed) {
						obj = column.GetIndexedBinding(i - num);
					}
					frameworkElementFactory.SetBinding(System.Windows.Controls.TextBlock.TextProperty, obj);
				}
				System.Windows.DataTemplate dataTemplate = new System.Windows.DataTemplate();
				dataTemplate.VisualTree = frameworkElementFactory;
				// Each ListColumn keeps the panel and the resolved column, and GetListColumns
				// returns these columns later.
				ListColumn gridViewColumn = new ListColumn(panel, column);
				gridViewColumn.CellTemplate = dataTemplate;
				if (column.GetHeader() != null) {
					gridViewColumn.Header = column.GetHeader();
				}
				gridView.Columns.Add(gridViewColumn);
			}
		}
	}
}
