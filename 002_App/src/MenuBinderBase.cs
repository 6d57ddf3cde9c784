using System.Windows;

/// <summary>
/// Base of the presenters that bind a menu or list element to the item contexts: the element is
/// bound at construction, each data change is handed to SetPresenter, and a chosen entry is opened
/// or brought forward.
/// </summary>
public abstract class MenuBinderBase
{
    protected MenuBinderBase(FrameworkElement element)
    {
        SetView(element);
    }

    public abstract void SetView(FrameworkElement element);

    public abstract void SetPresenter(MenuContext context);

    /// <summary>
    /// Makes the chosen entry current: its data source is opened, or the open one is reused and
    /// shown, as for an entry of the recent list.
    /// </summary>
    protected void SetCurrentItem(ItemContext item)
    {
        AppHost.GetMessageHub().GetOrCreateDataSource(item.GetInfo(), item.GetModel(), null, default(DataSourceManager.SourceOptions));
    }
}
