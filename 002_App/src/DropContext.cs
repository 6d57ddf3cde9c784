/// <summary>
/// Where a drag-and-drop ends (IDragDropHandler.CanDrop); the handlers read nothing from it.
/// </summary>
public sealed class DropContext
{
}
