/// <summary>
/// Carries an edit mode, a grid cell and an event-args value together through plain get/set pairs;
/// nothing is checked and each starts at its default value.
/// </summary>
public sealed class ToolContext
{
    private BaseParameterControl.EditAction mode;
    private GridCell tool;
    private EventArgsBase target;

    public BaseParameterControl.EditAction GetMode()
    {
        return mode;
    }

    public void SetMode(BaseParameterControl.EditAction mode)
    {
        this.mode = mode;
    }

    public GridCell GetTool()
    {
        return tool;
    }

    public void SetTool(GridCell tool)
    {
        this.tool = tool;
    }

    public EventArgsBase GetTarget()
    {
        return target;
    }

    public void SetTarget(EventArgsBase target)
    {
        this.target = target;
    }
}
