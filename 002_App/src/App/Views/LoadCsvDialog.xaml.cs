/*
 * Lists runtime info entries from ItemUpdater in two grids that cannot be edited, one for the live
 * level and one for the history level. The constructor builds both views with four columns each,
 * attaches them to their control groups, fills them once and subscribes to runtime info list
 * changes. Each change notification runs a refresh on the UI thread that rebuilds both grids from
 * the current entries, newest first. Closing the page through ValidateState commits and then
 * resets ItemUpdater.
 */
using System;
using System.Linq;
using System.Windows.Markup;
using System.Windows;
namespace App.Views;
using Zalsatra.Core.Data;

/// <summary>
/// Interaction logic for LoadCsvDialog.xaml
/// </summary>
public sealed partial class RuntimeInfoPage : PageBase, IKeyProvider
{
  private readonly ItemCollectionView liveView;
  private readonly ItemCollectionView historyView;
  /// <summary>
  /// Row collection for the live grid; the history grid gets a separate collection created in the
  /// constructor.
  /// </summary>
  private readonly RowCollection rows = new RowCollection();

  public RuntimeInfoPage()
  {
    InitializeComponent();
    liveView = new ItemCollectionView();
    liveView.SetDescriptor((ColumnDescriptor)Strings.GetRuntimeInfoColumns());
    liveView.SetEditable(false);
    liveView.GetColumns().Add(new GridColumn(ColumnKind.Custom1, GridColumn.BindingMode.Text));
    liveView.GetColumns().Add(new GridColumn(ColumnKind.Custom2, GridColumn.BindingMode.Text));
    liveView.GetColumns().Add(new GridColumn(ColumnKind.Custom3, GridColumn.BindingMode.Text));
    // The live grid binds its fourth column in date/time mode, while the history grid binds the
    // same column as text.
    liveView.GetColumns().Add(new GridColumn(ColumnKind.Custom4, GridColumn.BindingMode.DateTime));
    liveView.SetItems(rows);
    AttachView(ActionBindings.LiveGroup, liveView);
    historyView = new ItemCollectionView();
    historyView.SetDescriptor((ColumnDescriptor)Strings.GetRuntimeInfoColumns());
    historyView.SetEditable(false);
    historyView.GetColumns().Add(new GridColumn(ColumnKind.Custom1, GridColumn.BindingMode.Text));
    historyView.GetColumns().Add(new GridColumn(ColumnKind.Custom2, GridColumn.BindingMode.Text));
    historyView.GetColumns().Add(new GridColumn(ColumnKind.Custom3, GridColumn.BindingMode.Text));
    historyView.GetColumns().Add(new GridColumn(ColumnKind.Custom4, GridColumn.BindingMode.Text));
    historyView.SetItems(new RowCollection());
    AttachView(ActionBindings.HistoryGroup, historyView);
    // Initial fill, so entries that exist before any change event are shown at once.
    RefreshRows(null);
    EventBus.Subscribe(NotificationKind.RuntimeInfoListChanged, this, null, new EventHandler<ChangeArgs>(OnRuntimeInfoChanged), 500);
  }
  
  private readonly string title = CacheDecoder.LookupString(1405724841);

  [System.Runtime.CompilerServices.SpecialName]
  public override string GetTitle()
  {
    return title;
  }

  /// <summary>
  /// Clears all entries, adds a sample warning and commits, then reports a point error for point
  /// 4001 and a summary error before redrawing both grids. The int argument is not read and the
  /// method always returns true.
  /// </summary>
  public override bool HandleCommand(int l)
  {
    ItemUpdater.GetEntries().Clear();
    
    ItemUpdater.AddEntry(null, ErrorIds.GetSampleError(), LogLevel3.Warning);
    
    ItemUpdater.Commit();
        
    ItemUpdater.Report(ErrorIds.GetPointError(), new Zalsatra.Core.BaseTypes.GPntId(4001));
    ItemUpdater.Report(ErrorIds.GetSummaryError());

    RefreshRows(null);
    return true;
  }

  public void OnRuntimeInfoChanged(object o, ChangeArgs eventArg)
  {
    // Dispatcher.Invoke runs the refresh on the page's UI thread; the one-element array leaves its
    // slot null, so RefreshRows gets a null ChangeInfo.
    Dispatcher.Invoke(new RefreshHandler(RefreshRows), new object[1]);
  }

  public delegate void RefreshHandler(ChangeInfo dialogResult);

  /// <summary>
  /// Rebuilds one grid: Live picks liveView and any other level picks historyView, then that grid
  /// is cleared and refilled only with entries whose level equals the given one, sorted by
  /// timestamp with the newest first.
  /// </summary>
  public void RefreshRows(ChangeInfo dialogResult, InfoLevel type)
  {
    ItemCollectionView view = type == InfoLevel.Live ? liveView : historyView;

    view.GetItems().ClearEntries();

    foreach (ReportContext2 item in ItemUpdater.GetEntries()
      .OrderByDescending(info => info.GetTimestamp())
      .Where(info => info.GetLevel() == type))
    {
      RuntimeInfoRow t = new RuntimeInfoRow(item);
      
      t.SetInfo(item);
      
      // The Custom1 column shows this label, which is the entry's timestamp formatted with a
      // looked-up format string.
      t.SetLabel(item.GetTimestamp().ToString(CacheDecoder.LookupString(1405723830)));
      
      view.GetItems().InsertEntry(t, -1);
    }

    view.SetFlagsAndIndex(-1);
  }

  /// <summary>
  /// Refreshes the live grid first and then the history grid; both read the same ItemUpdater
  /// entries and split them by level.
  /// </summary>
  public void RefreshRows(ChangeInfo dialogResult)
  {
    RefreshRows(dialogResult, InfoLevel.Live);
    RefreshRows(dialogResult, InfoLevel.History);
  }

  /// <summary>
  /// Typed indexer over the base entries; the cast assumes every entry is a RuntimeInfoRow.
  /// </summary>
  private sealed class RowCollection : EntryCollection
  {
    public RuntimeInfoRow this[int index]
    {
      get { return (RuntimeInfoRow)(object)GetEntries()[index]; }
    }
  }

  /// <summary>
  /// Grid row that wraps one runtime info entry together with a display label.
  /// </summary>
  public sealed class RuntimeInfoRow : PointRecord5
  {
    private string label;
    private ReportContext2 info;
    
    public RuntimeInfoRow(ReportContext2 runtimeInfo)
    {
      IsEditable = false;
      
      SetInfo(runtimeInfo);
    }
    
    public string GetLabel()
    {
      return label;
    }

    public void SetLabel(string l)
    {
      label = l;
    }

    public ReportContext2 GetInfo()
    {
      return info;
    }

    public void SetInfo(ReportContext2 l)
    {
      info = l;
    }

    /// <summary>
    /// Custom1 gives the row label, Custom2 the entry title, Custom3 the entry label and Custom4
    /// its message; other columns fall back to the base record. Custom2 to Custom4 need info to be
    /// set.
    /// </summary>
    public override object ReadValue(ColumnKind l)
    {
      switch (l)
      {
        case ColumnKind.Custom1: return GetLabel();
        case ColumnKind.Custom2: return GetInfo().GetTitle();
        case ColumnKind.Custom3: return GetInfo().GetLabel();
        case ColumnKind.Custom4: return GetInfo().GetMessage();
        default: return base.ReadValue(l);
      }
    }
  }

  /// <summary>
  /// Group 0 holds the live grid and group 1 the history grid, matching the AttachView calls in the
  /// constructor.
  /// </summary>
  internal sealed class ActionBindings : KeyHolderBase
  {
    internal static readonly ControlGroup LiveGroup = new ControlGroup(0);

    internal static readonly ControlGroup HistoryGroup = new ControlGroup(1);

    internal static readonly ControlBinding LiveControl = new ControlBinding(LiveGroup, ControlSlot.Control1);

    internal static readonly ControlBinding HistoryControl = new ControlBinding(HistoryGroup, ControlSlot.Control2);
  }

  internal override void HandleMessage(BuildNode l)
  {
  }

  internal override bool ApplyOk(BuildNode l)
  {
    return true;
  }

  /// <summary>
  /// Commits pending ItemUpdater entries before resetting it, then returns NeedClose.
  /// </summary>
  internal override ResultCode ValidateState(BuildNode l)
  {
    ItemUpdater.Commit();
    
    ItemUpdater.Reset();

    return ResultCode.NeedClose;
  }
}
