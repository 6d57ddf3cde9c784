using System;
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
    /// Reads the list again from the given settings file: the numbered recent entries that
    /// WindowManagerBase.TryShowMessage stores (key RecentFilesSettings.SettingsKey formatted with the
    /// number, section WindowManagerBase.DefaultCaption, value AccessorOptions.Format), numbers 0 to
    /// RecentFilesSettings.MaxCount - 1 in order; blank or unreadable entries are passed over.
    /// </summary>
    public void Load(Zalsatra.Core.Io.GPathName path)
    {
        IProjectFileService store = Activator.CreateInstance(SettingsManager.GetStore().GetType()) as IProjectFileService;
        store.SetProjectPath(path);
        items.Clear();
        for (int index = 0; index < RecentFilesSettings.MaxCount; index++)
        {
            string text = store.ResolvePath(null, string.Format(RecentFilesSettings.SettingsKey, index), WindowManagerBase.DefaultCaption);
            if (string.IsNullOrWhiteSpace(text))
            {
                continue;
            }
            if (AccessorOptions.TryParse(text, out AccessorOptions options, out DataKey key))
            {
                items.Add(new ItemContext(options, key));
            }
        }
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
