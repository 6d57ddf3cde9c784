using Zalsatra.Core.BaseTypes;

/// <summary>
/// Alignment element that has a parameter of its own: the radius of an arc, the parameter of a
/// transition curve.
/// </summary>
public abstract class CircularElement : AlignmentElement
{
    internal GDistance Parameter;

    protected CircularElement()
    {
    }
}
