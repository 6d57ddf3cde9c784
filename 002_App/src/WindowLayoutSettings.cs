/// <summary>
/// The window layout of the user settings (ProjectSettings.GetLayoutSettings): the saved layout the
/// main window applies when it is loaded and saves on closing (empty = the default layout).
/// </summary>
[Setting(apal = "LayoutSettings")]
public sealed class WindowLayoutSettings : ConfigurableItem
{
    private string layout;

    [Setting(apan = "Layout")]
    public string Layout
    {
        get { return layout; }
        set { layout = value; }
    }

    /// <summary>
    /// Back to the default layout (the Reset layout command): the arrangement and the main window's
    /// stored layout (WindowManagerBase.SaveLayout/RestoreLayout) are cleared; saved with the group.
    /// </summary>
    public void Reset()
    {
        layout = null;
        SettingsManager.WriteValue(WindowManagerBase.LayoutSection, WindowManagerBase.DefaultCaption, null);
        SetModified(true);
    }
}
