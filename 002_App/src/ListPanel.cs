using System;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// Base of the list controls that show the entries of an ItemCollectionView in a grid: it hosts
/// the grid control (a SelectableListView), lays out the columns of the collection in it, fills
/// it, keeps its selection, and passes the clicks of its checkboxes and buttons to handlers that
/// subclasses override (the handlers do nothing unless a subclass overrides them; the detail
/// button goes to the collection's item handler).
/// </summary>
public class ListPanel : UserControl
{
    /// <summary>
    /// How the grid is filled: Add (also named ACTIVATED) appends an empty entry for a new row,
    /// IsReadOnly (also named FAMILIARIZED) shows the entries that are hidden from the grid too.
    /// </summary>
    [Flags]
    public enum ListInsertMode
    {
        None = 0,
        Add = 1,
        ACTIVATED = Add,
        IsReadOnly = 2,
        FAMILIARIZED = IsReadOnly
    }

    private readonly IListControlHost grid;
    private ItemCollectionView columns;
    private ControlBinding context;
    private ControlGroup headerInfo;

    /// <summary>
    /// A list placed as it is in a page's markup shows its grid, and lays out the columns of the
    /// collection that the page attached to it once it stands in its window.
    /// </summary>
    public ListPanel()
        : this(ListViewMode.BaseListView)
    {
        Content = grid.GetView();
        Loaded += OnPanelLoaded;
    }

    private void OnPanelLoaded(object sender, RoutedEventArgs e)
    {
        Loaded -= OnPanelLoaded;
        if (columns != null)
        {
            OnInitialized();
        }
    }

    /// <summary>
    /// Every mode is shown in a SelectableListView, the one grid control of the program.
    /// </summary>
    public ListPanel(ListViewMode mode)
    {
        grid = new SelectableListView();
        grid.AddSelectionChanged(OnSelectionChanged);
    }

    public IListControlHost GetGrid()
    {
        return grid;
    }

    public ItemCollectionView GetColumns()
    {
        return columns;
    }

    /// <summary>
    /// Every column of the grid goes back to unsorted, the order a header click starts from.
    /// </summary>
    public void ResetColumnSorts()
    {
        foreach (ListColumn column in ((SelectableListView)grid).GetListColumns())
        {
            column.ColumnInfo.SetSortOrder(ColumnDataType.None);
        }
    }

    public void SetColumns(ItemCollectionView value)
    {
        columns = value;
    }

    public ControlBinding GetContext()
    {
        return context;
    }

    public void SetContext(ControlBinding value)
    {
        context = value;
    }

    public ControlGroup GetHeaderInfo()
    {
        return headerInfo;
    }

    public void SetHeaderInfo(ControlGroup value)
    {
        headerInfo = value;
    }

    private ItemCollectionView laidOut;

    /// <summary>
    /// Lays out the columns of the collection in the grid, for the window the panel is in, once
    /// for each collection (PointListView2 calls this again each time it refills its rows).
    /// </summary>
    public void OnInitialized()
    {
        if (laidOut == GetColumns())
        {
            return;
        }
        laidOut = GetColumns();
        grid.Attach(Window.GetWindow(this) as ComponentBase, this, GetColumns());
    }

    /// <summary>
    /// Refills the grid with the entries of the collection and selects index (-1 keeps the
    /// selection, -2 selects the last entry).
    /// </summary>
    public void InsertItem(ListInsertMode mode, int index)
    {
        grid.InsertItem(GetColumns().GetItems(), mode, index);
    }

    /// <summary>
    /// Index of the selected row.
    /// </summary>
    public int GetItemCount()
    {
        return grid.GetSelectedIndex();
    }

    public void SetSelectedIndex(int index)
    {
        grid.SelectIndex(index);
    }

    public void SetCurrentIndex(int index)
    {
        SetSelectedIndex(index);
    }

    /// <summary>
    /// Click on the enable checkbox of a row.
    /// </summary>
    public void OnCheckBoxClick(object sender, RoutedEventArgs e)
    {
        OnItemChecked(sender, e);
    }

    public virtual void OnItemChecked(object sender, RoutedEventArgs e)
    {
    }

    public virtual void OnRemoveClick(object sender, RoutedEventArgs e)
    {
    }

    public virtual void OnOrientationClick(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Click on the detail button of a row: the collection's item handler gets the button's kind
    /// and the row (as PointListViewModel.OnDialogRequested hands them to its invoker).
    /// </summary>
    public virtual void OnDialogButtonClick(object sender, RoutedEventArgs e)
    {
        ProjectEventHandler handler = GetColumns()?.GetItemHandler();
        if (handler != null && sender is DependencyObject button)
        {
            handler.Invoke(DialogProperties.GetDialogDataType(button), button.GetValue(FrameworkElement.DataContextProperty));
        }
    }

    public virtual void OnButtonAdd(object sender, RoutedEventArgs e)
    {
    }

    public virtual void OnDeleteClick(object sender, RoutedEventArgs e)
    {
    }

    public virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
    }
}
