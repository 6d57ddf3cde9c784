/*
 * Backs a list panel of points. It wraps an ISpreadsheetEditor for row count, selection and value,
 * and binds a ListPanel and its ItemCollectionView to a dialog binding. It hooks the add and
 * remove buttons found in that binding's group. It also turns selection, move and column-header
 * clicks into events or sort requests sent to the hosting PageBase window. Most accessors use the
 * model, point collection, selection binding or dialog invoker without null checks. So the model
 * must be set first, by the ListViewMode constructor or SetModel, and the selection binding by
 * Bind.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using App.Views;

public class PointListViewModel : LoadableView
{
    /// <summary>
    /// Only the ListViewMode constructor and SetModel assign this; after the parameterless
    /// constructor it is null until SetModel is called.
    /// </summary>
    private ISpreadsheetEditor _Model;
    private ColumnDescriptor _Title;
    private ItemCollectionView _PointCollection;
    private ControlGroup _ColumnSet;
    private ControlBinding _SelectionItem;
    private ProjectEventHandler _DialogInvoker;

    public PointListViewModel()
    {
    }

    /// <summary>
    /// The second check can never be true, because None (no view mode) has just been replaced; the chosen
    /// mode is not stored.
    /// </summary>
    public PointListViewModel(ListViewMode listViewType)
    {
        if (listViewType == ListViewMode.None)
        {
            listViewType = ListViewMode.BaseListView;
        }

        if (listViewType == ListViewMode.None)
        {
            Logger.Log(CacheDecoder.LookupString(1405758693));
        }

        // The editor is created with a null argument whatever view mode is passed.
        SetModel(EditorFactory.Create(null));
    }

    public ISpreadsheetEditor GetModel()
    {
        return _Model;
    }

    public void SetModel(ISpreadsheetEditor dataTable)
    {
        _Model = dataTable;
    }

    public ColumnDescriptor GetTitle()
    {
        return _Title;
    }

    public void SetTitle(ColumnDescriptor value)
    {
        _Title = value;
    }

    /// <summary>
    /// Row count, selection and value calls all delegate to the model.
    /// </summary>
    public int GetRowCount()
    {
        return GetModel().GetRowCount();
    }

    public int GetSelectedIndex()
    {
        return GetModel().GetSelectedIndex();
    }

    public void SetSelectedIndex(int idx)
    {
        GetModel().SetSelectedIndex(idx);
    }

    /// <summary>
    /// Logs the call and returns a new empty list each time, without reading the model or the point
    /// collection.
    /// </summary>
    public IList GetItems()
    {
        Logger.Log(CacheDecoder.LookupString(1405758663), this, null, Logger.LogOptions.None);
        List<string> list = new List<string>();
        return list;
    }

    public ItemCollectionView GetPointCollection()
    {
        return _PointCollection;
    }

    public void SetPointCollection(ItemCollectionView value)
    {
        _PointCollection = value;
    }

    internal ControlGroup GetColumnSet()
    {
        return _ColumnSet;
    }

    internal void SetColumnSet(ControlGroup value)
    {
        _ColumnSet = value;
    }

    public ControlBinding GetSelectionItem()
    {
        return _SelectionItem;
    }

    public void SetSelectionItem(ControlBinding value)
    {
        _SelectionItem = value;
    }

    /// <summary>
    /// The selection binding is read from the container first, because SetContext, SetHeaderInfo
    /// and AttachButtons all read it through GetSelectionItem. The container's columns are set
    /// before Item attaches the panel.
    /// </summary>
    public void Bind(ComponentBase win, ListPanel container, ItemCollectionView Item)
    {
        SetSelectionItem(DialogProperties.GetDialogBinding(container));
        container.SetColumns(Item);
        Item.AttachPanel(container);
        container.SetContext(GetSelectionItem());
        container.SetHeaderInfo(GetSelectionItem().GetGroup());
        AttachButtons(win);
    }

    public object GetValue()
    {
        return GetModel().GetValue();
    }

    public void SetIndex(int idx)
    {
        GetModel().SetSelectedIndex(idx);
    }

    /// <summary>
    /// Looks up the add and remove buttons in the binding's group and skips any element that is
    /// missing or is not a ButtonPage. Each call adds one more Click subscription to the buttons it
    /// finds, and the handlers do nothing unless overridden.
    /// </summary>
    private void AttachButtons(ComponentBase win)
    {
        ButtonPage addPage = win.ResolveElement(GetSelectionItem().GetGroup(), DialogDataType.BtnAdd, null) as ButtonPage;

        if (addPage != null)
        {
            addPage.FocusTarget.Click += OnAddButtonClick;
        }

        ButtonPage removePage = win.ResolveElement(GetSelectionItem().GetGroup(), DialogDataType.BtnRemove, null) as ButtonPage;

        if (removePage != null)
        {
            removePage.FocusTarget.Click += OnRemoveButtonClick;
        }
    }

    public void Initialize()
    {
    }

    public virtual void OnOpenClicked(object sender, RoutedEventArgs e)
    {
        Logger.LogObject(this);
    }

    public virtual void OnEditClicked(object sender, RoutedEventArgs e)
    {
        Logger.LogObject(this);
    }

    public virtual void OnDeleteClicked(object sender, RoutedEventArgs e)
    {
        Logger.LogObject(this);
    }

    public ProjectEventHandler GetDialogInvoker()
    {
        return _DialogInvoker;
    }

    public void SetDialogInvoker(ProjectEventHandler value)
    {
        _DialogInvoker = value;
    }

    /// <summary>
    /// Passes the sender's dialog data type and DataContext to the dialog invoker. Senders that are
    /// not DependencyObjects are ignored, and the invoker must have been set with SetDialogInvoker.
    /// </summary>
    public virtual void OnDialogRequested(object sender, RoutedEventArgs e)
    {
        DependencyObject depObj = sender as DependencyObject;

        if (depObj != null)
        {
            DialogDataType dType = DialogProperties.GetDialogDataType(depObj);

            GetDialogInvoker().Invoke(dType, depObj.GetValue(FrameworkElement.DataContextProperty));
        }
    }

    public virtual void OnAddButtonClick(object sender, RoutedEventArgs e)
    {
    }

    public virtual void OnRemoveButtonClick(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// Clears the sort order of every column in the point collection, which must have been set.
    /// </summary>
    public void ResetSortOrder()
    {
        var columns = GetPointCollection().GetColumns();

        foreach (GridColumn Item in columns)
        {
            Item.SetSortOrder(ColumnDataType.None);
        }
    }

    /// <summary>
    /// An event is dispatched only when the hosting window is a PageBase, and it carries the
    /// model's current selected index and the selection binding. OnMoveRequested below works the
    /// same way with EventKind.MoveRequested.
    /// </summary>
    public virtual void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        PageBase win = Window.GetWindow(this) as PageBase;

        if (win != null)
        {
            BuildNode npe = new BuildNode(EventKind.SelectionChanged, sender);
            npe.SetIndex(GetSelectedIndex());
            npe.SetSource(GetSelectionItem());
            win.Dispatch(npe);
        }
    }

    public virtual void OnMoveRequested(object sender, RoutedEventArgs e)
    {
        PageBase win = Window.GetWindow(this) as PageBase;

        if (win != null)
        {
            BuildNode npe = new BuildNode(EventKind.MoveRequested, sender);
            npe.SetIndex(GetSelectedIndex());
            npe.SetSource(GetSelectionItem());
            win.Dispatch(npe);
        }
    }

    /// <summary>
    /// Cycles the clicked column's sort from None to Asc to Desc and back to None, after clearing
    /// every column sort in its list, so at most that column stays sorted; a column at Asc becomes
    /// Desc. The binding check uses the sender, but the request's source is this view's binding. A
    /// click not raised by a ListColumn header still reaches ApplySort with no column assigned. A
    /// ListColumn without ColumnInfo returns without sorting.
    /// </summary>
    public virtual void OnColumnHeaderClick(object sender, RoutedEventArgs e)
    {
        PageBase win = Window.GetWindow(this) as PageBase;

        if (win != null)
        {
            if (DialogProperties.GetDialogBinding(sender as DependencyObject) == null)
            {
                Logger.Log(CacheDecoder.LookupString(1405758522), sender, null, Logger.LogOptions.None);
                return;
            }

            ColumnBinding Parameters = new ColumnBinding();
            Parameters.SetSource(DialogProperties.GetDialogBinding(this));

            ColumnBinding npf = Parameters;
            ListColumn column = (e.OriginalSource as GridViewColumnHeader)?.Column as ListColumn;

            if (column != null)
            {
                npf.Column = column.ColumnInfo;
                GridColumn columnInfo = npf.Column;

                if (columnInfo == null)
                {
                    return;
                }

                ColumnDataType sortType = columnInfo.GetSortOrder();
                column.ListControl.ResetColumnSorts();

                if (sortType == ColumnDataType.None)
                {
                    columnInfo.SetSortOrder(ColumnDataType.Asc);
                }
                else if (sortType == ColumnDataType.Asc)
                {
                    columnInfo.SetSortOrder(ColumnDataType.Desc);
                }
                else
                {
                    columnInfo.SetSortOrder(ColumnDataType.None);
                }
            }

            win.ApplySort(Parameters);
        }
    }
}
