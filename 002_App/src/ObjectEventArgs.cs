/*
 * Event arguments carrying one StationRecord, set in the constructor and replaceable afterwards
 * through SetValue.
 */
using System;

public sealed class ObjectEventArgs : EventArgs
{
    private StationRecord value;
    public ObjectEventArgs(StationRecord value)
    {
        SetValue(value);
    }
    public StationRecord GetValue()
    {
        return value;
    }
    public void SetValue(StationRecord value)
    {
        this.value = value;
    }
}
