/// <summary>
/// The element a value binding reads from (ValueBinding.GetSource); the binding reads nothing from it.
/// </summary>
public sealed class ElementLocator
{
}
