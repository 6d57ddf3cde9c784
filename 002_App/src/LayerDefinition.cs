/// <summary>
/// The layer that a database profile draws into; a profile only keeps it.
/// </summary>
public sealed class LayerDefinition
{
}
