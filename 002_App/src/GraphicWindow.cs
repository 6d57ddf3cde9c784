using System;
using System.Windows;
using App.Views;

#pragma warning disable CS1591
/// <summary>
/// Shell window of the graphics module (CommandBindings.GraphicWindow_Executed, Descriptors.Probe68),
/// registered in ElementRegistry like the other module shells (ViewWindow, MainWindow, HostWindow).
/// The module's own view is not in the first commit: when no window is given, the shell creates a
/// plain one titled with the command's caption. Its licence goes through the module check
/// (SaveDocument: AppHost.HandleSessionEnd or PrinterHelper.TryUnlock), which stays in force.
/// </summary>
public sealed class GraphicWindow : ShellWindow, IDisplayNamed
{
    private Window myWindow;

    public GraphicWindow(Window window = null) : base(window)
    {
        DocumentName(nameof(GraphicWindow));
        SetBaseTitle(Descriptors.Probe68.Text);
        if (window == null)
        {
            window = new Window();
            window.ShowInTaskbar = false;
        }
        SetWindow(window);
        // The shell leaves the registry when its window closes.
        window.Closed += OnWindowClosed;
        SetSettings(new ModuleInfo(ModuleId.MODULE_GRAPHICS, (int)GlobalState.Instance.Major, new BoolChangedHandler(OnCompleted)));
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
} // of class 'GraphicWindow'
