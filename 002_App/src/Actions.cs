/// <summary>
/// Action that a selection editor runs on its points.
/// </summary>
public enum Actions
{
    None = 0
}
