/// <summary>
/// What a grid binds to a cell range (ISurveyEvents.Bind, DiagramControl.SetAnnotation,
/// ElementHandlerBase.Bind): an annotation object handed through to the grid engine. No caller
/// creates one or reads a member of it in this tree, so it carries no members yet.
/// </summary>
public sealed class CellBinding
{
    public CellBinding()
    {
    }
}
