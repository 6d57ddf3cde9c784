using System.Windows;
using System.Windows.Controls;

/// <summary>
/// The classic menu's counterpart of ReportListBox (MainWindow8 feeds both): the bound menu item
/// lists the item contexts as sub-items, numbered as in the ribbon's list; a click on a sub-item
/// makes its item current.
/// </summary>
public sealed class MenuItemBinder : MenuBinderBase, IViewHost
{
    /// <summary>
    /// The menu item whose sub-items list the sections.
    /// </summary>
    private FrameworkElement view;

    public MenuItemBinder(FrameworkElement element) : base(element)
    {
    }

    public override void SetView(FrameworkElement element)
    {
        view = element;
    }

    /// <summary>
    /// Rebuilds the sub-items from the item contexts on every data change; a view that is not a
    /// MenuItem is left alone.
    /// </summary>
    public override void SetPresenter(MenuContext context)
    {
        MenuItem menuItem = view as MenuItem;
        if (menuItem == null)
        {
            return;
        }
        menuItem.Items.Clear();
        for (int i = 0; i < DocumentManager.GetHost().layout.GetList().Count; i++)
        {
            ItemContext itemContext = DocumentManager.GetHost().layout.GetList()[i];
            MenuItem entry = new MenuItem
            {
                Header = string.Format(CacheDecoder.LookupString(1405698077), i + 1, itemContext.GetTruncatedTitle()),
                Tag = itemContext,
            };
            entry.Click += new RoutedEventHandler(OnEntryClick);
            menuItem.Items.Add(entry);
        }
    }

    private void OnEntryClick(object sender, RoutedEventArgs e)
    {
        ItemContext item = (sender as MenuItem)?.Tag as ItemContext;
        if (item != null)
        {
            SetCurrentItem(item);
        }
    }
}
