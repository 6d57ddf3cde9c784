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
}
