/// <summary>
/// Event argument that stores a FlagPair next to the MapView given to its base; SetContext replaces
/// it at any time.
/// </summary>
public sealed class ContextHolder2 : ItemEventArgs
{
    private FlagPair context;

    public ContextHolder2(MapView view, FlagPair context) : base(view)
    {
        SetContext(context);
    }

    public FlagPair GetContext()
    {
        return context;
    }

    public void SetContext(FlagPair context)
    {
        this.context = context;
    }
}
