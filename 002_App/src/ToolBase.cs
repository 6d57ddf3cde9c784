/// <summary>
/// Abstract base for tools, adding nothing to selectable control behaviour.
/// </summary>
public abstract class ToolBase : SelectableControlBase
{
    protected ToolBase()
    {
    }
}
