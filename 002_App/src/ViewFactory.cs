/// <summary>
/// Creates the list control host for a list view mode: both known modes get a SelectableListView,
/// and any other mode is logged and yields null.
/// </summary>
public static class ViewFactory
{
    internal static IListControlHost CreateView(ListViewMode mode)
    {
        switch (mode)
        {
            case ListViewMode.BaseListView:
                return new SelectableListView();
            case ListViewMode.Report:
                return new SelectableListView();
            default:
                Logger.Log(CacheDecoder.LookupString(1405730256), mode, null, Logger.LogOptions.None);
                return null;
        }
    }
}
