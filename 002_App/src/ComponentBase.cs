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

    private bool shownAsDialog;

    /// <summary>
    /// Shows the window as a modal dialog: a page's confirmation then ends it with its dialog result.
    /// </summary>
    public new bool? ShowDialog()
    {
        shownAsDialog = true;
        return base.ShowDialog();
    }

    public bool IsShownAsDialog()
    {
        return shownAsDialog;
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

    /// <summary>
    /// The window's caption (the text of a form, as AppHelpers.ShowSymbolText sets it on the viewer).
    /// </summary>
    public void SetText(string text)
    {
        Title = text;
    }

    /// <summary>
    /// Brings the tab whose header is the given text to the front (MeasureWindow's demo steps open
    /// the report manager's tab of the step); a window without such a tab stays as it is.
    /// </summary>
    public void OpenTab(string header)
    {
        System.Windows.Controls.TabItem tab = FindTab(this, header);
        if (tab != null)
        {
            tab.IsSelected = true;
        }
    }

    private static System.Windows.Controls.TabItem FindTab(DependencyObject root, string header)
    {
        System.Windows.Controls.TabItem tab = root as System.Windows.Controls.TabItem;
        if (tab != null && tab.Header != null && tab.Header.ToString() == header)
        {
            return tab;
        }
        foreach (object child in LogicalTreeHelper.GetChildren(root))
        {
            DependencyObject element = child as DependencyObject;
            if (element != null)
            {
                System.Windows.Controls.TabItem found = FindTab(element, header);
                if (found != null)
                {
                    return found;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Hands a message to the window's page handlers now (HostRouter publishes the captured
    /// instrument reading to the target window); a window that is no page has no handlers.
    /// </summary>
    internal void Publish(BuildNode node)
    {
        PageBase page = this as PageBase;
        if (page != null)
        {
            page.Dispatch(node);
        }
    }

    /// <summary>
    /// Hands a message on to the window's page handlers after the current message is done.
    /// </summary>
    internal void Forward(BuildNode node)
    {
        PageBase page = this as PageBase;
        if (page != null)
        {
            page.PostEvent(node);
        }
    }

    /// <summary>
    /// Submits the window's page as if confirmed (null: a plain confirm).
    /// </summary>
    internal void Submit(BuildNode node)
    {
        PageBase page = this as PageBase;
        if (page != null)
        {
            page.Dispatch(node ?? new BuildNode(EventKind.Confirm));
        }
    }

    /// <summary>The enabled flags of the window's controls, kept per group and scope (ParameterUtils' flag exchange).</summary>
    private readonly System.Collections.Generic.Dictionary<(ControlGroup, DialogElementType), bool> controlFlags = new System.Collections.Generic.Dictionary<(ControlGroup, DialogElementType), bool>();

    public void SetFlag(ControlGroup group, DialogElementType scope, bool enabled)
    {
        controlFlags[(group, scope)] = enabled;
    }

    /// <summary>The kept flag of the group's control; false when none was set.</summary>
    public bool GetFlag(ControlGroup group, DialogElementType scope)
    {
        bool enabled;
        return controlFlags.TryGetValue((group, scope), out enabled) && enabled;
    }

    /// <summary>Enables or disables the control bound to the binding (none: nothing to do).</summary>
    public void SetAssigned(ControlBinding binding, bool active)
    {
        FrameworkElement element = App.Views.DialogHelper.FindElementByGroup(this, binding.Key(), binding.Scope());
        if (element != null)
        {
            element.IsEnabled = active;
        }
    }
}
