/// <summary>
/// The print job of a session as the print job window shows it: the version (major, minor) and
/// the count read from the session, and the session itself (null when no printer serves it).
/// </summary>
internal sealed class JobSettings
{
    private int major;
    private int minor;
    private int count;
    private IEditSession session;

    public int GetMajor()
    {
        return major;
    }

    public void SetMajor(int value)
    {
        major = value;
    }

    public int GetMinor()
    {
        return minor;
    }

    public void SetMinor(int value)
    {
        minor = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public IEditSession GetSession()
    {
        return session;
    }

    public void SetSession(IEditSession value)
    {
        session = value;
    }
}
