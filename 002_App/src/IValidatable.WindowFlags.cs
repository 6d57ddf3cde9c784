using System;

public partial interface IValidatable
{
    /// <summary>
    /// How a window shows its data (AppHost.GetSelection().ApplyWindowFlags): marking changes, in
    /// compact form, with the date.
    /// </summary>
    [Flags]
    public enum WindowFlags
    {
        None = 0,
        Change = 1 << 0,
        Compact = 1 << 1,
        WithDate = 1 << 2
    }
}
