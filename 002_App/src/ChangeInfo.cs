/// <summary>
/// A change notification handed on to the UI thread: the kind of change (ChangeArgs) and the
/// object that raised it.
/// </summary>
public class ChangeInfo : ChangeArgs
{
    private object sender;

    public ChangeInfo(NotificationKind kind)
    {
        SetSource(kind);
    }

    public object GetSender()
    {
        return sender;
    }

    public void SetSender(object value)
    {
        sender = value;
    }
}
