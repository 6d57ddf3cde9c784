/// <summary>
/// The connection options of the user settings (ProjectSettings.GetConnectionSettings): which proxy
/// the program's web requests go through (ProxySettings) and, for a manual proxy, its address.
/// </summary>
[Setting(Section = "ConnectionSettings")]
public sealed class ConnectionSettings : ConfigurableItem
{
    private ProxyTypes.ProxyMode mode;
    private string address;

    [Setting(Key = "Mode")]
    public ProxyTypes.ProxyMode Mode
    {
        get { return mode; }
        set { mode = value; }
    }

    [Setting(Key = "Address")]
    public string Address
    {
        get { return address; }
        set { address = value; }
    }
}
