using System.IO;

/// <summary>
/// Undoes a step of the dictionary update (DictionaryImporter.EnsureDictionaries), last change
/// first: a file copied in is deleted again; a file the path checker released is taken back by
/// it (it notes the file as it is now).
/// </summary>
public static class ChangeRollback
{
    public static void Revert(ListingGroup group)
    {
        for (int i = group.GetItems().Count - 1; i >= 0; i--)
        {
            IChangeTracker item = group.GetItems()[i];
            if (item is CopyOperation copy)
            {
                if (copy.HasChanges())
                {
                    File.Delete(copy.GetTarget().GetFullPath());
                }
            }
            else if (item is PathHolder holder)
            {
                DefaultProviderHolder.GetInstance().IsModified(holder.GetPath());
            }
        }
    }
}
