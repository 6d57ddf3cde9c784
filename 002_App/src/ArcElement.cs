/// <summary>
/// An arc element: it reports ELEM_ARC as its data kind and keeps an Origin point alongside what
/// CircularElement provides.
/// </summary>
public sealed class ArcElement : CircularElement
{
    internal Zalsatra.Core.BaseTypes.GPoint Origin;

    public ArcElement()
    {
    }

    internal override ElementKind GetDataKind()
    {
        return ElementKind.ELEM_ARC;
    }
}
