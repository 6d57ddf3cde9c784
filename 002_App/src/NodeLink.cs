/// <summary>
/// Pairs a settable primary LinkTarget and secondary LinkHandle with the KeyBinding2 owner; host is
/// readonly and can't be replaced after the constructor runs.
/// </summary>
public sealed class NodeLink
{
    private LinkTarget primary;
    private LinkHandle secondary;
    private readonly KeyBinding2 host;
    public NodeLink(KeyBinding2 owner)
    {
        host = owner;
    }
    public LinkTarget GetPrimary()
    {
        return primary;
    }
    public void SetPrimary(LinkTarget value)
    {
        primary = value;
    }
    public LinkHandle GetSecondary()
    {
        return secondary;
    }
    public void SetSecondary(LinkHandle value)
    {
        secondary = value;
    }
    public KeyBinding2 GetHost()
    {
        return host;
    }
}
