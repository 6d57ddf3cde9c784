using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

/// <summary>
/// The status bar of the main window (MainWindow8.xaml, row 3): the system message, the general
/// message, the count of items and of selected items, a place for one visual that stands in for the
/// general message, and the stack of background progress visuals. StatusBarPresenter writes them.
/// </summary>
public class ProgressView : UserControl
{
    public readonly TextBlock Message = new TextBlock();
    public readonly TextBlock Message2 = new TextBlock();
    public readonly TextBlock ItemsCount = new TextBlock();
    public readonly TextBlock SelectedItemsCount = new TextBlock();
    public readonly StackPanel PlaceHolder = new StackPanel { Orientation = Orientation.Horizontal, Visibility = Visibility.Collapsed };
    public readonly StackPanel BackgroundProgress = new StackPanel { Orientation = Orientation.Horizontal };

    public ProgressView()
    {
        StatusBar bar = new StatusBar();
        bar.Items.Add(new StatusBarItem { Content = Message });
        bar.Items.Add(new Separator());
        bar.Items.Add(new StatusBarItem { Content = Message2 });
        bar.Items.Add(new StatusBarItem { Content = PlaceHolder });
        bar.Items.Add(new Separator());
        bar.Items.Add(new StatusBarItem { Content = BackgroundProgress });
        bar.Items.Add(new Separator());
        bar.Items.Add(new StatusBarItem { Content = ItemsCount });
        bar.Items.Add(new Separator());
        bar.Items.Add(new StatusBarItem { Content = SelectedItemsCount });
        Content = bar;
    }

    /// <summary>
    /// The start-up demonstration of the debug layout (MainWindow8.RunStartupSequence): the status bar
    /// shows a running background progress bar, taken off again by Shutdown.
    /// </summary>
    public void RunDemo()
    {
        BackgroundProgress.Children.Add(new ProgressBar { IsIndeterminate = true, Width = 100, Height = 12 });
    }

    /// <summary>
    /// Closing the main window: the background progress visuals and the visual standing in for the
    /// general message are taken off, and the general message shows again.
    /// </summary>
    public void Shutdown()
    {
        BackgroundProgress.Children.Clear();
        PlaceHolder.Children.Clear();
        PlaceHolder.Visibility = Visibility.Collapsed;
        Message2.Visibility = Visibility.Visible;
    }
}
