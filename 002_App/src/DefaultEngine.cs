using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

/// <summary>
/// The main window's document engine (EngineRegistry.GetOrCreate): each opened view gets a
/// DockedWindow whose pane is placed in one document area (a Canvas that ShowInGrid puts in the
/// main window's grid). A table view shows through its grid control (App.Views.DataSourceView), a
/// text view through its editor, a project view builds its own tree (BuildContent). Arrange tiles
/// or cascades the panes; IsAllowed/CanApply store and reopen the list of open views.
/// </summary>
public sealed class DefaultEngine : WindowManagerBase
{
    private const double CascadeStep = 30.0;

    private readonly App.Views.MainWindow8 window;
    private readonly Canvas area = new Canvas();
    private int topZIndex;

    public DefaultEngine(App.Views.MainWindow8 window)
    {
        this.window = window;
        area.ClipToBounds = true;
    }

    public App.Views.MainWindow8 GetWindow()
    {
        return window;
    }

    public override void ShowInGrid(Grid grid)
    {
        Panel parent = area.Parent as Panel;
        if (parent != null)
        {
            parent.Children.Remove(area);
        }
        grid.Children.Add(area);
    }

    public override void SetContent(DataSourceView view, AccessorOptions options)
    {
        DockedWindow docked = new DockedWindow(view, options);
        DataSourceTreeView treeView = view as DataSourceTreeView;
        if (treeView != null)
        {
            treeView.BuildContent(options, docked, null);
        }
        else if (view is DataSourceViewModel)
        {
            docked.GetContentWindow().Content = new App.Views.DataSourceView((DataSourceViewModel)view);
        }
        else if (view is DataSourceBase)
        {
            docked.GetContentWindow().Content = ((DataSourceBase)view).GetEditor();
        }
        DockedWindow.DocumentPane pane = docked.GetChild();
        pane.Header = view.BuildDescription(0);
        // A new window opens one cascade step below and right of the last one.
        double offset = CascadeStep * (OpenWindows.Count % 10);
        pane.Position = new Point(offset, offset);
        pane.Width = Math.Max(200.0, area.ActualWidth * 2.0 / 3.0);
        pane.Height = Math.Max(150.0, area.ActualHeight * 2.0 / 3.0);
        pane.PreviewMouseDown += new System.Windows.Input.MouseButtonEventHandler(OnPaneMouseDown);
        area.Children.Add(pane);
        OpenWindows.Add(docked);
        Activate(view);
        // A table view reads its records once its grid stands, and its grid takes the focus.
        if (view is DataSourceViewModel)
        {
            view.Reset();
        }
    }

    private void OnPaneMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        foreach (WindowInfo info in OpenWindows)
        {
            DockedWindow docked = info as DockedWindow;
            if (docked != null && docked.GetChild() == sender)
            {
                BringToFront(docked);
                AppHost.SetDataSourceHost(docked.GetAccessor());
                return;
            }
        }
    }

    private void BringToFront(DockedWindow docked)
    {
        topZIndex++;
        Panel.SetZIndex(docked.GetChild(), topZIndex);
    }

    /// <summary>
    /// Brings the view's window to the front and makes the view the current one; null activates
    /// the window in front (the main window on load).
    /// </summary>
    public override void Activate(DataSourceView view)
    {
        DockedWindow docked = null;
        if (view != null)
        {
            docked = FindView(view) as DockedWindow;
        }
        else
        {
            int top = int.MinValue;
            foreach (WindowInfo info in OpenWindows)
            {
                DockedWindow candidate = info as DockedWindow;
                if (candidate != null && Panel.GetZIndex(candidate.GetChild()) >= top)
                {
                    top = Panel.GetZIndex(candidate.GetChild());
                    docked = candidate;
                }
            }
        }
        if (docked == null)
        {
            return;
        }
        BringToFront(docked);
        AppHost.SetDataSourceHost(docked.GetAccessor());
        docked.GetChild().Focus();
    }

    public override void Close(DataSourceView view)
    {
        DocumentManager.CloseDocument(view);
        Remove(view);
    }

    /// <summary>The view's window caption shows the view's description with the given count.</summary>
    public override void SetIndex(DataSourceView view, int index)
    {
        DockedWindow docked = FindView(view) as DockedWindow;
        if (docked != null)
        {
            docked.SetCount(index);
            docked.GetChild().Header = view.BuildDescription(index);
        }
    }

    /// <summary>Renews the caption and the drawing of the accessor's window.</summary>
    public override void Redraw(IDataSourceAccessor accessor)
    {
        DockedWindow docked = FindView(accessor) as DockedWindow;
        if (docked == null)
        {
            return;
        }
        DataSourceView view = accessor as DataSourceView;
        if (view != null)
        {
            docked.GetChild().Header = view.BuildDescription(docked.GetCount());
        }
        UIElement content = docked.GetContentWindow().Content as UIElement;
        if (content != null)
        {
            content.InvalidateVisual();
        }
    }

    public override void Remove(DataSourceView view)
    {
        WindowInfo info = FindView(view);
        if (info == null)
        {
            return;
        }
        DockedWindow docked = info as DockedWindow;
        if (docked != null)
        {
            area.Children.Remove(docked.GetChild());
        }
        OpenWindows.Remove(info);
        if (AppHost.GetDataSourceHost() == view)
        {
            AppHost.SetDataSourceHost(null);
            Activate(null);
        }
    }

    /// <summary>
    /// Stores the open views, one numbered entry each (TryShowMessage), in the given store (null:
    /// the settings store); false when an entry could not be stored.
    /// </summary>
    public override bool IsAllowed(IProjectFileService p0 = null)
    {
        bool stored = true;
        int index = 0;
        foreach (WindowInfo info in OpenWindows.ToArray())
        {
            DataSourceView view = info.GetAccessor() as DataSourceView;
            if (view == null)
            {
                continue;
            }
            if (!TryShowMessage(view, index, p0))
            {
                stored = false;
            }
            index++;
        }
        return stored;
    }

    /// <summary>
    /// Reopens the stored views, numbered from 0 up to the first missing entry (ResolveEntry opens
    /// each entry's source); true when at least one entry was read.
    /// </summary>
    public override bool CanApply(LookupMode p0 = LookupMode.HotSpot, IProjectFileService p1 = null, AccessorOptions p2 = null)
    {
        int index = 0;
        while (ResolveEntry(index, p0, DefaultCaption, p1, p2) != null)
        {
            index++;
        }
        return index > 0;
    }

    public override AccessorOptions GetEntry(DataSourceView p0)
    {
        WindowInfo info = FindView(p0);
        if (info == null)
        {
            return null;
        }
        if (info.GetOptions() == null)
        {
            info.SetOptions(new AccessorOptions());
        }
        return info.GetOptions();
    }

    public override WindowInfo FindView(IDataSourceAccessor p0)
    {
        if (p0 == null)
        {
            return null;
        }
        return OpenWindows.Find(info => info.GetAccessor() == p0);
    }

    public override void Dispose()
    {
        Release(null);
        Panel parent = area.Parent as Panel;
        if (parent != null)
        {
            parent.Children.Remove(area);
        }
    }

    /// <summary>
    /// Tiles the windows one above another (TileHorizontally) or side by side (TileVertically)
    /// over the whole document area, or cascades them one step apart at two thirds of its size.
    /// </summary>
    public override void Arrange(ArrangeMode p0)
    {
        List<DockedWindow> panes = new List<DockedWindow>();
        foreach (WindowInfo info in OpenWindows)
        {
            if (info is DockedWindow)
            {
                panes.Add((DockedWindow)info);
            }
        }
        if (panes.Count == 0)
        {
            return;
        }
        double width = area.ActualWidth;
        double height = area.ActualHeight;
        for (int i = 0; i < panes.Count; i++)
        {
            DockedWindow.DocumentPane pane = panes[i].GetChild();
            switch (p0)
            {
                case ArrangeMode.TileHorizontally:
                    pane.Position = new Point(0.0, i * height / panes.Count);
                    pane.Width = width;
                    pane.Height = height / panes.Count;
                    break;
                case ArrangeMode.TileVertically:
                    pane.Position = new Point(i * width / panes.Count, 0.0);
                    pane.Width = width / panes.Count;
                    pane.Height = height;
                    break;
                default:
                    pane.Position = new Point(i * CascadeStep, i * CascadeStep);
                    pane.Width = width * 2.0 / 3.0;
                    pane.Height = height * 2.0 / 3.0;
                    BringToFront(panes[i]);
                    break;
            }
        }
    }

    /// <summary>Takes the view's window (null: every window) out of the engine without closing its document.</summary>
    public override void Release(DataSourceView p0)
    {
        if (p0 != null)
        {
            Remove(p0);
            return;
        }
        foreach (WindowInfo info in OpenWindows.ToArray())
        {
            DockedWindow docked = info as DockedWindow;
            if (docked != null)
            {
                area.Children.Remove(docked.GetChild());
            }
        }
        OpenWindows.Clear();
    }
}
