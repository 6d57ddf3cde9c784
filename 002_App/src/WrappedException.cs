/// <summary>
/// Event arguments built from a MapView, passed straight to ItemEventArgs with nothing added.
/// </summary>
public sealed class WrappedException : ItemEventArgs
{
    public WrappedException(MapView view) : base(view)
    {
    }
}
