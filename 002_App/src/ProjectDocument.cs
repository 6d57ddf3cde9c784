/// <summary>
/// The kind of project document a database profile belongs to (ProfileSettings.GetDocument):
/// ProjectManager works a read-only one in its read-only mode.
/// </summary>
public enum ProjectDocument
{
    None = 0,
    ReadOnly = 1
}
