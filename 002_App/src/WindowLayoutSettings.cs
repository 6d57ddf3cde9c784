/// <summary>
/// The window layout of the user settings (ProjectSettings.GetLayoutSettings): the saved layout the
/// main window applies when it is loaded and saves on closing (empty = the default layout).
/// </summary>
[Setting(Section = "LayoutSettings")]
public sealed class WindowLayoutSettings : ConfigurableItem
{
    private string layout;
    private bool reset;

    [Setting(Key = "Layout")]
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
        reset = true;
        SettingsManager.WriteValue(WindowManagerBase.LayoutSection, WindowManagerBase.DefaultCaption, null);
        SetModified(true);
    }

    /// <summary>
    /// True after Reset layout in this run: the closing does not store the main window's layout
    /// again, though the reset group may already have been written by a settings sync.
    /// </summary>
    public bool IsReset()
    {
        return reset;
    }
}
