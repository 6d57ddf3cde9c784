/// <summary>
/// The project document that a database profile belongs to; a profile only keeps it.
/// </summary>
public sealed class ProjectDocument
{
}
