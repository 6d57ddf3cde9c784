/*
 * Hosts a point-list window in a shell window. The constructor names and titles the document, and
 * if no window is given it creates a PointListWindow kept out of the taskbar. It then registers
 * settings whose completion calls OnCompleted, saves the document and shows the window.
 * OnCompleted records the dirty state, then schedules CloseWindow on the UI thread, which
 * refreshes the point-list view.
 */
using System;
using App.Views;

#pragma warning disable CS1591
public sealed class ViewWindow : ShellWindow, IDisplayNamed
{
    private PointListWindow myWindow;

    /// <summary>
    /// The base receives the argument as passed, which is null when the window is created here.
    /// </summary>
    public ViewWindow(PointListWindow window = null) : base(window)
    {
        DocumentName(CacheDecoder.LookupString(1405804043));
        SetBaseTitle(ColumnLayouts.PointListTitle);
        if (window == null)
        {
            window = new PointListWindow();
            window.SetHost(this);
            window.ShowInTaskbar = false;
        }
        SetWindow(window);
        SetSettings(new ModuleInfo(ModuleId.MODULE_PLANE, (int)RetryPolicy.DefaultStep, new BoolChangedHandler(OnCompleted)));
        SaveDocument();
        window.Show();
    }

    public PointListWindow GetWindow()
    {
        return myWindow;
    }

    public void SetWindow(PointListWindow window)
    {
        myWindow = window;
    }

    public void CloseWindow()
    {
        GetWindow().RefreshView();
    }

    public void OnCompleted(bool dirty)
    {
        SetDirty(dirty);
        AppHost.RunOnUiThread(new Action(CloseWindow));
    }
} // of class 'ViewWindow'
