/*
 * Event arguments carrying a NotificationKind source, an arbitrary value object and a ControlGroup
 * state, each read and replaced through get and set pairs; the state starts as
 * ControlGroup.GetNone() instead of being left unset.
 */
using System;


public class ChangeArgs : EventArgs
{
    private NotificationKind source;
    private object value;
    private ControlGroup state = ControlGroup.GetNone();

    public ChangeArgs()
    {
    }

    public NotificationKind GetSource()
    {
        return this.source;
    }

    public void SetSource(NotificationKind value)
    {
        this.source = value;
    }

    public object GetValue()
    {
        return this.value;
    }

    public void SetValue(object value)
    {
        this.value = value;
    }

    public ControlGroup GetState()
    {
        return this.state;
    }

    public void SetState(ControlGroup value)
    {
        this.state = value;
    }
}
