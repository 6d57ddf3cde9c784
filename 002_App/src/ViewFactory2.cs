/// <summary>
/// Maps a dialog kind to a progress session. Dialog box and status bar each get their own type; any
/// other kind is logged and gets a progress dialog with a null document.
/// </summary>
public static class ViewFactory2
{
    public static IStorageSession Create(ProgressDialog.DialogKind kind)
    {
        switch (kind)
        {
            case ProgressDialog.DialogKind.DialogBox:
                return new ProgressController();
            case ProgressDialog.DialogKind.StatusBar:
                return new StatusBarProgress();
            default:
                Logger.Log(CacheDecoder.LookupString(1405730179), kind, null, Logger.LogOptions.None);
                DocumentHandle document = null;
                return new ProgressDialog(document);
        }
    }
}
