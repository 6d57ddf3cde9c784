/// <summary>
/// The message a page gets with a point taken from a selected list row (rather than typed into
/// the page's fields).
/// </summary>
public sealed class RowSelectedArgs : BuildNode
{
    public RowSelectedArgs() : base(EventKind.SelectionChanged)
    {
    }
}
