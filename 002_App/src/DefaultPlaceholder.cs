/// <summary>
/// A stateful control that adds nothing to its base class.
/// </summary>
public class DefaultPlaceholder : StatefulControl
{
    public DefaultPlaceholder()
    {
    }
}
