using System;
using System.Windows;

/// <summary>
/// A window joins AppHost's window list when it is loaded, takes its saved layout there, and leaves
/// the list with its layout saved when it closes, so that the shutdown checks
/// (AreAllWindowsClosable, CloseAll) and WindowManager.OpenWindow/FindWindow reach it.
/// </summary>
public partial class ComponentBase
{
    public ComponentBase()
    {
        Loaded += OnComponentLoaded;
        Closed += OnComponentClosed;
    }

    private void OnComponentLoaded(object sender, RoutedEventArgs e)
    {
        AppHost.GetLogger().AddWindow(this);
        AppHost.GetLogger().RestoreLayout(this);
    }

    private void OnComponentClosed(object sender, EventArgs e)
    {
        AppHost.GetLogger().SaveLayout(this);
        AppHost.GetLogger().RemoveWindow(this);
    }
}
