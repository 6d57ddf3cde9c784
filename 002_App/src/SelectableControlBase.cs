/*
 * Abstract base for a WPF selection control. Derived classes supply the selected index, item and
 * items, and may override the event add/remove hooks, which do nothing here. The class also keeps
 * a display name, a dirty flag, and a bound value that GetValue returns. It adds static helpers
 * that fill empty grid column headers, swap X/Y coordinate columns and resolve special index
 * codes.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

public abstract class SelectableControlBase
{
	private string m_displayName;
	private object m_boundValue;
	private bool m_isDirty;

	public abstract int GetSelectedIndex();

	public abstract void SetSelectedIndex(int index);

	public abstract object GetSelectedItem();

	public abstract void SetSelectedItem(object item);

	public abstract IList GetSelectedItems();

	protected SelectableControlBase()
	{
	}

	/// <summary>
	/// The default hooks ignore the handler, so adding one has no effect unless a subclass
	/// overrides them.
	/// </summary>
	public virtual void AddSelectionChanged(SelectionChangedEventHandler handler)
	{
	}

	public virtual void RemoveSelectionChanged(SelectionChangedEventHandler handler)
	{
	}

	public virtual void AddMouseButtonDown(MouseButtonEventHandler handler)
	{
	}

	public virtual void RemoveMouseButtonDown(MouseButtonEventHandler handler)
	{
	}

	public virtual void AddLoaded(RoutedEventHandler handler)
	{
	}

	public virtual void RemoveLoaded(RoutedEventHandler handler)
	{
	}

	public string GetDisplayName()
	{
		return m_displayName;
	}

	public void SetDisplayName(string value)
	{
		m_displayName = value;
	}

	protected object GetBoundValue()
	{
		return m_boundValue;
	}

	protected void SetBoundValue(object value)
	{
		m_boundValue = value;
	}

	public bool GetIsDirty()
	{
		return m_isDirty;
	}

	public void SetIsDirty(bool value)
	{
		m_isDirty = value;
	}

	/// <summary>
	/// Only columns with no header get one, taken as field i of the view's column-name string.
	/// Nothing changes when that string is null or empty.
	/// </summary>
	protected static void ApplyColumnNames(ItemCollectionView view)
	{
		for (int i = 0; i < view.GetColumns().Count; i++)
		{
			GridColumn column = view.GetColumns()[i];
			if (string.IsNullOrEmpty(column.GetHeader()) && !string.IsNullOrEmpty((string)view.GetColumnNames()))
				column.SetHeader((string)view.GetColumnNames().FieldAt(i, CacheDecoder.LookupString(1405698156)));
		}
	}

	public object GetValue()
	{
		return GetBoundValue();
	}

	/// <summary>
	/// When licensed, an X column maps to the view's matching Y column and a Y column to its X;
	/// difference and second-coordinate kinds swap the same way. Unlicensed, or for any other kind,
	/// the column itself is returned.
	/// </summary>
	protected static GridColumn ResolveCoordinateColumn(ItemCollectionView view, GridColumn column)
	{
		GridColumn result = column;
		if (AppState.IsLicensed())
		{
			if (column.GetKind() == ColumnKind.Coord_X)
				result = view.GetColumns().Find(c => c.GetKind() == ColumnKind.Coord_Y);
			else if (column.GetKind() == ColumnKind.Coord_Y)
				result = view.GetColumns().Find(c => c.GetKind() == ColumnKind.Coord_X);
			else if (column.GetKind() == ColumnKind.CoordDiff_X)
				result = view.GetColumns().Find(c => c.GetKind() == ColumnKind.CoordDiff_Y);
			else if (column.GetKind() == ColumnKind.CoordDiff_Y)
				result = view.GetColumns().Find(c => c.GetKind() == ColumnKind.CoordDiff_X);
			else if (column.GetKind() == ColumnKind.Coord_X2)
				result = view.GetColumns().Find(c => c.GetKind() == ColumnKind.Coord_Y2);
			else if (column.GetKind() == ColumnKind.Coord_Y2)
				result = view.GetColumns().Find(c => c.GetKind() == ColumnKind.Coord_X2);
		}
		return result;
	}

	/// <summary>
	/// -1 means the current index and -2 the last one; any result still negative becomes -1. With
	/// count 5, -2 gives 4; with count 0 it gives -1. Indices at or beyond count are not clamped.
	/// </summary>
	protected static int ResolveIndex(int index, int count, int current)
	{
		if (index == -1)
			index = current;
		if (index == -2)
			index = count - 1;
		if (index < 0)
			index = -1;
		return index;
	}

	public virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
	{
	}
}
