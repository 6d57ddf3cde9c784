using System;

/// <summary>
/// One subscription on the EventBus: who made it (tag), which sender it listens to (state, null
/// for any), its handler, and the debounce delay in milliseconds with its pending timer.
/// </summary>
internal sealed class DataChangeNotifier
{
    private object tag;
    private object state;
    private EventHandler<ChangeArgs> dataChanged;
    private int retryCount;
    private System.Timers.Timer timer;

    public object GetTag() => tag;
    public void SetTag(object value) => tag = value;
    public object GetState() => state;
    public void SetState(object value) => state = value;
    public EventHandler<ChangeArgs> GetDataChanged() => dataChanged;
    public void SetDataChanged(EventHandler<ChangeArgs> value) => dataChanged = value;
    public int GetRetryCount() => retryCount;
    public void SetRetryCount(int value) => retryCount = value;
    public System.Timers.Timer GetTimer() => timer;
    public void SetTimer(System.Timers.Timer value) => timer = value;

    public void RaiseDataChanged(object sender, ChangeArgs args)
    {
        dataChanged?.Invoke(sender, args);
    }
}
