/// <summary>
/// A wait-cursor scope that always uses the Default cursor kind.
/// </summary>
public sealed class DefaultOptions : WaitCursorScope
{
    public DefaultOptions()
        : base(WaitCursorScope.CursorKind.Default)
    {
    }
}
