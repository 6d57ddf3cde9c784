using System.Windows;
using App.Views;

public abstract class LoadableView : ViewBase
{
    /// <summary>
    /// The control connection is initialised on each Loaded event, and Loaded can fire more than
    /// once.
    /// </summary>
    public LoadableView()
    {
        Loaded += OnLoaded;
    }

    protected void OnLoaded(object sender, RoutedEventArgs e)
    {
        InitControlConntection(sender, e);
    }

    /// <summary>
    /// Connects the view's controls when it is loaded. A view that has controls to connect
    /// overrides this; the base view has none, and no view in the sources overrides it.
    /// </summary>
    protected virtual void InitControlConntection(object sender, RoutedEventArgs e)
    {
    }

    public bool CanExportReport()
    {
        return true;
    }

    /// <summary>
    /// Reports success without writing anything to reportFilePath.
    /// </summary>
    public bool ExportIfPossible(string reportFilePath)
    {
        return true;
    }
}
