using System.Collections.Generic;

/// <summary>
/// The list model behind the grid lists (ItemCollectionView): the rows (an EntryCollection), the
/// columns shown, the column names that fill empty headers, whether the columns are made from
/// those names, the ListPanel that shows the list, and how the panel is filled: an editable list
/// has an extra row for a new entry, a read-only list also shows the rows hidden from the grid.
/// </summary>
public class ListModel
{
    private EntryCollection items = new EntryCollection();
    private readonly List<GridColumn> columns = new List<GridColumn>();
    private ColumnDescriptor columnNames;
    private bool autoColumns = true;
    private ListPanel panel;
    private bool editable;
    private bool readOnly;
    private bool? multiSelect;
    private bool numbered;
    private bool checkable;

    public EntryCollection GetItems()
    {
        return items;
    }

    public void SetItems(EntryCollection value)
    {
        items = value;
    }

    /// <summary>
    /// The row at index.
    /// </summary>
    public PointRecord5 this[int index]
    {
        get { return items.GetEntries()[index]; }
    }

    public List<GridColumn> GetColumns()
    {
        return columns;
    }

    /// <summary>
    /// The column names, one field a column, that empty headers are taken from.
    /// </summary>
    public ColumnDescriptor GetColumnNames()
    {
        return columnNames;
    }

    public void SetDescriptor(ColumnDescriptor value)
    {
        columnNames = value;
    }

    public bool GetAutoColumns()
    {
        return autoColumns;
    }

    public void SetAutoColumns(bool value)
    {
        autoColumns = value;
    }

    /// <summary>
    /// Runs before the grid lays out the columns: a list with automatic columns and none of its
    /// own gets one Indexed column per field of its column names.
    /// </summary>
    public void PrepareColumns()
    {
        if (!autoColumns || columns.Count > 0 || string.IsNullOrEmpty((string)columnNames))
        {
            return;
        }
        int count = columnNames.CountFields(CacheDecoder.LookupString(1405698156));
        for (int i = 0; i < count; i++)
        {
            columns.Add(new GridColumn(ColumnKind.Indexed, null, -1, GridColumn.BindingMode.Default));
        }
    }

    public ListPanel GetPanel()
    {
        return panel;
    }

    public void AttachPanel(ListPanel value)
    {
        panel = value;
    }

    public bool IsEditable()
    {
        return editable;
    }

    public void SetEditable(bool value)
    {
        editable = value;
    }

    public bool IsReadOnly()
    {
        return readOnly;
    }

    public void SetReadOnly(bool value)
    {
        readOnly = value;
    }

    /// <summary>
    /// Whether several rows can be selected at once or only one; null (not set) leaves the grid in
    /// its own mode. The grid takes it when it is attached (SelectableListView.Attach).
    /// </summary>
    public bool? IsMultiSelect()
    {
        return multiSelect;
    }

    public void SetMultiSelect(bool value)
    {
        multiSelect = value;
    }

    /// <summary>
    /// Whether the list shows its rows numbered in their order (the polygon point list of Codec24).
    /// </summary>
    public bool IsNumbered()
    {
        return numbered;
    }

    public void SetNumbered(bool value)
    {
        numbered = value;
    }

    /// <summary>
    /// Whether the rows are checked on and off in the list (MeasureWindow's rows, taken into the
    /// adjustment or left out through their check box column).
    /// </summary>
    public bool IsCheckable()
    {
        return checkable;
    }

    public void SetCheckable(bool value)
    {
        checkable = value;
    }
}
