/// <summary>
/// What a tool page keeps about itself for drag and drop and for its result (the pages set these in
/// their constructors): its drag-and-drop state, the kind of items dropped on it and whether it can
/// be dragged from, the control group that shows the tool's result, and the bindings of the result
/// point that must be filled.
/// </summary>
public abstract partial class PageBase
{
    private DragDropHelper.PageState pageState;
    private DragDropHelper.DropMode dropMode;
    private DragDropHelper.DropKind dropKind;
    private DragDropHelper.DragMode dragMode;
    private ControlGroup resultGroup = ControlGroup.GetNone();
    private ControlBinding[] requiredBindings = new ControlBinding[0];
    private bool autoScroll = true;

    public DragDropHelper.PageState GetPageState()
    {
        return pageState;
    }

    public void SetPageState(DragDropHelper.PageState value)
    {
        pageState = value;
    }

    public DragDropHelper.DropMode GetDropMode()
    {
        return dropMode;
    }

    public void SetDropMode(DragDropHelper.DropMode value)
    {
        dropMode = value;
    }

    /// <summary>
    /// Another name the pages use for SetDropMode.
    /// </summary>
    public void SetDragDropMode(DragDropHelper.DropMode value)
    {
        SetDropMode(value);
    }

    public DragDropHelper.DropKind GetDropKind()
    {
        return dropKind;
    }

    public void SetDragDropMode(DragDropHelper.DropKind value)
    {
        dropKind = value;
    }

    public DragDropHelper.DragMode GetDragMode()
    {
        return dragMode;
    }

    public void SetDragMode(DragDropHelper.DragMode value)
    {
        dragMode = value;
    }

    /// <summary>
    /// A page that passes a drop mode here means the items dragged from it (the same modes as dropped).
    /// </summary>
    public void SetDragMode(DragDropHelper.DropMode value)
    {
        SetDropMode(value);
    }

    public ControlGroup GetResultGroup()
    {
        return resultGroup;
    }

    public void SetResultGroup(ControlGroup value)
    {
        resultGroup = value;
    }

    public void SetResultSource(ControlGroup value)
    {
        SetResultGroup(value);
    }

    public void SetOutputColumn(ControlGroup value)
    {
        SetResultGroup(value);
    }

    public void SetPointRow(ControlGroup value)
    {
        SetResultGroup(value);
    }

    public ControlBinding[] GetRequiredBindings()
    {
        return requiredBindings;
    }

    public void SetRequiredBindings(ControlBinding[] value)
    {
        requiredBindings = value ?? new ControlBinding[0];
    }

    public void SetIdControls(ControlBinding[] value)
    {
        SetRequiredBindings(value);
    }

    /// <summary>
    /// Whether the page's list follows its last row (Codec24 turns it off after removing a row).
    /// </summary>
    public bool GetAutoScroll()
    {
        return autoScroll;
    }

    public void SetAutoScroll(bool value)
    {
        autoScroll = value;
    }
}
