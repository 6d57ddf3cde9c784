using System;
using System.Windows;

#pragma warning disable CS1591
/// <summary>
/// Shell window of a module whose own view is not in the first commit (DataWindow, GraphicWindow),
/// registered in ElementRegistry like the other module shells (ViewWindow, MainWindow, HostWindow).
/// When no window is given, the shell creates a plain one titled with its command's caption. Its
/// licence goes through the module check (SaveDocument: AppHost.HandleSessionEnd or
/// PrinterHelper.TryUnlock), which stays in force.
/// </summary>
public abstract class ModuleShellWindow : ShellWindow, IDisplayNamed
{
    private Window myWindow;

    protected ModuleShellWindow(Window window, string name, string caption, ModuleId module) : base(window)
    {
        DocumentName(name);
        SetBaseTitle(caption);
        if (window == null)
        {
            window = new Window();
            window.ShowInTaskbar = false;
        }
        SetWindow(window);
        // The shell leaves the registry when its window closes.
        window.Closed += OnWindowClosed;
        SetSettings(new ModuleInfo(module, (int)GlobalState.Instance.Major, new BoolChangedHandler(OnCompleted)));
        SaveDocument();
        UpdateTitle(window, null);
        window.Show();
    }

    public Window GetWindow()
    {
        return myWindow;
    }

    public void SetWindow(Window window)
    {
        myWindow = window;
    }

    private void OnWindowClosed(object sender, EventArgs e)
    {
        RequestClose();
    }

    /// <summary>
    /// The module check's result marks the shell dirty or clean; the title follows on the UI
    /// thread, as the check may report from another thread.
    /// </summary>
    public void OnCompleted(bool dirty)
    {
        SetDirty(dirty);
        AppHost.RunOnUiThread(new Action(RefreshTitle));
    }

    private void RefreshTitle()
    {
        UpdateTitle(GetWindow(), null);
    }
}
