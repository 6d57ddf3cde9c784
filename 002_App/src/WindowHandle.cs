using System;

/// <summary>
/// A top-level window found by WindowFinder: its native handle. GetEmpty is the handle of no window.
/// </summary>
public sealed class WindowHandle
{
    private readonly IntPtr handle;

    public WindowHandle(IntPtr handle)
    {
        this.handle = handle;
    }

    public static WindowHandle GetEmpty()
    {
        return new WindowHandle(IntPtr.Zero);
    }

    public IntPtr GetHandle() => handle;
}
