using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// The item contexts (open documents and reports) that the menus and the report list show; the
/// views listen to changes of the collection and rebuild their entries from it.
/// </summary>
public sealed class MenuContext
{
    private readonly ObservableCollection<ItemContext> items = new ObservableCollection<ItemContext>();

    public ObservableCollection<ItemContext> GetItems()
    {
        return items;
    }

    public IList<ItemContext> GetList()
    {
        return items;
    }
}
