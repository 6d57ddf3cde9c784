/*
 * Stateless alignment element that reports its data kind as ELEM_STRAIGHT.
 */
#pragma warning disable
public sealed class StraightElement : AlignmentElement
{
    public StraightElement() { }
    internal override ElementKind GetDataKind() { return ElementKind.ELEM_STRAIGHT; }
}
