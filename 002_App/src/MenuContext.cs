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

    /// <summary>
    /// Takes the entries of a closed view's document (the same file) off the list.
    /// </summary>
    public void Detach(DataSourceView view)
    {
        for (int i = items.Count - 1; i >= 0; i--)
        {
            if (items[i].GetInfo().GetFilePath() == view.GetDataSource().GetPath())
            {
                items.RemoveAt(i);
            }
        }
    }
}
