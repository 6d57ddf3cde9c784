using System.Windows;

/// <summary>
/// Base of the program's tool windows: a field form window (FieldFormWindow: its fields, hotspots and
/// point records) that ComponentBase.Layout.cs joins to AppHost's window list and its saved layout.
/// </summary>
public partial class ComponentBase : FieldFormWindow
{
    /// <summary>
    /// How strictly a measurement read from the window's controls is checked.
    /// </summary>
    public enum ValidationOption
    {
        None,
        Required,
        PointId,
    }

    /// <summary>
    /// The name the window's layout is stored under: one layout per window class.
    /// </summary>
    public virtual string GetLayoutName()
    {
        return GetType().FullName;
    }

    /// <summary>
    /// Asked before the program closes the window; a window with unsaved work refuses.
    /// </summary>
    public virtual bool CanClose()
    {
        return true;
    }

    private DragDropHelper.DropState dropState = DragDropHelper.DropState.None;

    /// <summary>
    /// Whether the window takes dropped points into its fields (HostRouter skips the id and
    /// attribute fields while Locked); a kept value, None until the window sets it.
    /// </summary>
    public DragDropHelper.DropState GetDropState()
    {
        return dropState;
    }

    public void SetDropState(DragDropHelper.DropState value)
    {
        dropState = value;
    }
}
