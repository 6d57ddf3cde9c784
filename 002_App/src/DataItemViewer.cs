/// <summary>
/// Shows a document of the open project (a DataSourceAdapter entry, the project tree's node): its
/// source is opened, or the open one reused, and a view of it is shown, as a stored window entry is
/// reopened (WindowManagerBase.ResolveEntry).
/// </summary>
public static class DataItemViewer
{
    public static void Open(DataSourceAdapter.DataItem item)
    {
        if (item == null || item.GetLocation() == null)
        {
            return;
        }
        AppHost.GetMessageHub().GetOrCreateDataSource(item.GetLocation(), item.GetDataObject(), null, default(DataSourceManager.SourceOptions));
    }
}
