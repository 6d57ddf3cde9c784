/*
 * Lists a station adjustment's observations in a grid and turns the grid's check, remove,
 * orientation, add, delete and selection events into changes to that adjustment and to the hosting
 * page. BuildOptionItems lays out the columns from the adjustment's option flags. LoadPointSet
 * stores the adjustment and fills the rows, and the handlers below read it back through
 * GetCurrentPointSet. Changes are announced by raising routed events on the PageBase window that
 * holds the view, and OrientationHelper resets or refreshes the orientation afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
  /// <summary>
  /// Interaction logic for ResecWizPage2.xaml
  /// </summary>
  public sealed partial class PointListView2 : ListPanel
  {
    #region Private fields

    /// <summary>
    /// Adjustment shown in the grid; it stays null until SetCurrentPointSet or LoadPointSet runs.
    /// </summary>
    private StationAdjustment dsData;

    #endregion

    public PointListView2() : base(ListViewMode.BaseListView)
    {
      InitializeComponent();
      // The grid's view becomes the control's content once the XAML parts exist.
      Content = GetGrid().GetView();
    }

    internal StationAdjustment GetCurrentPointSet()
    {
      return dsData;
    }

    internal void SetCurrentPointSet(StationAdjustment l)
    {
      dsData = l;
    }

    internal void BuildOptionItems(StationAdjustment l)
    {
      // Create columns
      SetColumns(new ItemCollectionView());
      GetColumns().SetItems(new EntryCollection());
      GetColumns().SetAutoColumns(false);
      GetColumns().SetDescriptor((ColumnDescriptor)LocalizedStrings4.LocalizedText169());
      // All titles come from one localized descriptor. Indexes 0 to 6 belong to fixed columns, so
      // a skipped column leaves its index unused rather than shifting the others.
      ColumnDescriptor headers = (ColumnDescriptor)LocalizedStrings4.LocalizedText169();
      GetColumns().GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, (string)headers.FieldAt(0, CacheDecoder.LookupString(1405698156)), -1, GridColumn.BindingMode.Default));
      // Column count depends on the two flags. Neither flag gives five columns, SplitUsage alone
      // gives seven, and HeightOnly alone gives three.
      if ((l.GetOptions() & StationAdjustment.FeatureFlag.SplitUsage) != 0)
      {
        GetColumns().GetColumns().Add(new GridColumn(ColumnKind.CheckBox_UseForPosition, (string)headers.FieldAt(1, CacheDecoder.LookupString(1405698156)), -1, GridColumn.BindingMode.Default));
        GetColumns().GetColumns().Add(new GridColumn(ColumnKind.CheckBox_UseForHeight, (string)headers.FieldAt(2, CacheDecoder.LookupString(1405698156)), -1, GridColumn.BindingMode.Default));
      }
      GetColumns().GetColumns().Add(new GridColumn(ColumnKind.PntId, (string)headers.FieldAt(3, CacheDecoder.LookupString(1405698156)), -1, GridColumn.BindingMode.Default));
      // HeightOnly drops the angle and distance error columns, leaving height error as the only
      // error column.
      if ((l.GetOptions() & StationAdjustment.FeatureFlag.HeightOnly) == 0)
      {
        GetColumns().GetColumns().Add(new GridColumn(ColumnKind.AngleError, (string)headers.FieldAt(4, CacheDecoder.LookupString(1405698156)), -1, GridColumn.BindingMode.Default));
        GetColumns().GetColumns().Add(new GridColumn(ColumnKind.DistanceError, (string)headers.FieldAt(5, CacheDecoder.LookupString(1405698156)), -1, GridColumn.BindingMode.Default));
      }
      GetColumns().GetColumns().Add(new GridColumn(ColumnKind.HeightError, (string)headers.FieldAt(6, CacheDecoder.LookupString(1405698156)), -1, GridColumn.BindingMode.Default));
    }

    internal void LoadPointSet(StationAdjustment l)
    {
      SetCurrentPointSet(l);

      // Fill the item list
      GetColumns().GetItems().ClearEntries();
      // Rows are cleared and then rebuilt in the order of the adjustment's observations.
      foreach (MeasureErrorState om in l.Observations)
      {
        GetColumns().GetItems().InsertEntry(om, -1);
      }
      OnInitialized();
      InsertItem(ListPanel.ListInsertMode.None, -1);
    }

    /// <summary>
    /// Observation changed in the table
    /// </summary>
    public override void OnItemChecked(object s, RoutedEventArgs e)
    {
      // A node whose points are hidden only has AllVisible cleared and sends no change notice; any
      // other sender goes on to PostChangeNotice.
      if (s is NodeViewModel node && !node.GetPointsVisible())
      {
        node.AllVisible = false;
        return;
      }
      PostChangeNotice(s, e);
    }

    /// <summary>
    /// Recalculation process
    /// </summary>
    /// <param name="s"></param>
    /// <param name="e"></param>
    public void PostChangeNotice(object s, RoutedEventArgs e)
    {
      // DataChanged is raised only when the view sits in a PageBase window. The orientation reset
      // depends only on whether the current adjustment is active.
      PageBase mainWindow = Window.GetWindow(this) as PageBase;
      if (mainWindow is not null)
      {
        BuildNode noc = new BuildNode(EventKind.DataChanged, s);
        mainWindow?.RaiseEvent(noc);
      }
      if (GetCurrentPointSet().GetActive())
      {
        OrientationHelper.ResetOrientation(mainWindow, GetCurrentPointSet());
      }
    }

    /// <summary>
    /// Remove and orientation clicks do nothing beyond the shared change notice.
    /// </summary>
    public override void OnRemoveClick(object s, RoutedEventArgs e)
    {
      PostChangeNotice(s, e);
    }

    public override void OnOrientationClick(object s, RoutedEventArgs e)
    {
      PostChangeNotice(s, e);
    }

    public void RefreshView()
    {
      PageBase mainWindow = Window.GetWindow(this) as PageBase;
      // A refresh needs the hosting page; without it the view logs a message and stops.
      if (mainWindow is null)
      {
        Logger.Log(CacheDecoder.LookupString(1405763052));
        return;
      }
      ControlGroup group = DialogProperties.GetDialogGroup(this);
      // The refresh event carries the current adjustment and is tagged with this view's dialog
      // group and data type, read from DialogProperties.
      BuildNode node = new BuildNode(EventKind.ViewRefresh, GetCurrentPointSet());
      node.SetSource(new ControlBinding(group, DialogProperties.GetDialogDataType(this)));
      mainWindow?.RaiseEvent(node);
    }

    /// <summary>
    /// Add a new observation
    /// </summary>
    public override void OnButtonAdd(object s, RoutedEventArgs e)
    {
      // Get the window
      PageBase mainWindow = Window.GetWindow(this) as PageBase;
      if (mainWindow is null)
      {
        Logger.Log(CacheDecoder.LookupString(1405763011));
        return;
      }
      ControlGroup group = DialogProperties.GetDialogGroup(this);
      // Adding needs a non-empty dialog group as well as the page; either one missing is logged
      // and ends the handler.
      if (group.IsEmpty())
      {
        Logger.Log(CacheDecoder.LookupString(1405762866));
        return;
      }
      // Only when OrientationHelper accepts the group's data does the orientation refresh, the
      // last row become selected, the view refresh and focus move to the group's Num field.
      if (OrientationHelper.TryApplyOrientation(mainWindow, GetCurrentPointSet(), group))
      {
        OrientationHelper.RefreshOrientation(mainWindow, GetCurrentPointSet());
        SetSelectedIndex(GetColumns().GetItems().GetCount() - 1);
        RefreshView();
        mainWindow.FocusElement(group, GColumn.Num, true);
      }
    }

    public override void OnDeleteClick(object s, RoutedEventArgs e)
    {
      int index = GetItemCount();
      // The position comes from GetItemCount() and must be a valid observation index before
      // anything is removed.
      if (index >= 0 && index < GetCurrentPointSet().Observations.Count)
      {
        GetCurrentPointSet().Observations.RemoveAt(index);
        // Compute runs straight after the removal, so the adjustment's results reflect the
        // remaining observations before the page is touched.
        GetCurrentPointSet().Compute();
        PageBase mainWindow = Window.GetWindow(this) as PageBase;
        // Without a page, the removal and Compute have already happened and only the page updates
        // are skipped.
        if (mainWindow is null)
        {
          Logger.Log(CacheDecoder.LookupString(1405762940));
          return;
        }
        OrientationHelper.TryLoadHeight(mainWindow, GetCurrentPointSet());
        OrientationHelper.RefreshOrientation(mainWindow, GetCurrentPointSet());
        // Selection keeps its position but is clamped to the last row; for example, index 4 with
        // four rows listed selects index 3.
        SetSelectedIndex(Math.Min(index, GetColumns().GetItems().GetCount() - 1));
        RefreshView();
      }
    }

    public override void OnSelectionChanged(object s, SelectionChangedEventArgs e)
    {
      int index = GetItemCount();
      if (index >= 0 && index < GetCurrentPointSet().Observations.Count)
      {
        ComponentBase mainWindow = Window.GetWindow(this) as ComponentBase;
        ControlGroup group = DialogProperties.GetDialogGroup(this);
        MeasureErrorState observation = GetCurrentPointSet().Observations[index];
        // The selected observation's point and measurement records are written into the dialog
        // group only when a window exists and the group is not the none group. The group is
        // cleared first when the window is a PageBase.
        if (mainWindow is not null && group != ControlGroup.GetNone())
        {
          (mainWindow as PageBase)?.ClearGroup(group);
          mainWindow.SetPointRecord(group, observation.Point());
          mainWindow.SetMeasureRecord(group, observation.GetMeasData());
        }
      }
    }
  }
}
