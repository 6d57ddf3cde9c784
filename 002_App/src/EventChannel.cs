using System.Collections.Generic;

/// <summary>
/// The subscriptions of one notification kind on the EventBus, kept in the order they were made.
/// </summary>
internal sealed class EventChannel
{
    private readonly NotificationKind kind;
    private readonly List<DataChangeNotifier> subscribers = new List<DataChangeNotifier>();

    public EventChannel(NotificationKind kind)
    {
        this.kind = kind;
    }

    public NotificationKind GetKind() => kind;

    public List<DataChangeNotifier> GetSubscribers() => subscribers;
}
