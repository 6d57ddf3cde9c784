/*
 * Overrides the WPF mouse cursor while the scope is open and restores the prior override on
 * Dispose, so scopes nest inside using blocks.
 */
using System;
using System.Windows.Input;

public partial class WaitCursorScope : IDisposable
{
    private readonly Cursor previousCursor;
    public WaitCursorScope(WaitCursorScope.CursorKind kind)
    {
        previousCursor = Mouse.OverrideCursor;
        switch (kind)
        {
        case WaitCursorScope.CursorKind.Normal:
            Mouse.OverrideCursor = null;
            break;
        case WaitCursorScope.CursorKind.Wait:
            Mouse.OverrideCursor = Cursors.Wait;
            break;
        // An unknown kind is logged and leaves the cursor as it was; Dispose still restores the
        // saved one.
        default:
            Logger.Log(CacheDecoder.LookupString(1405688012));
            break;
        }
    }
    public void Dispose()
    {
        Mouse.OverrideCursor = previousCursor;
    }

    /// <summary>
    /// Cursor shown while the scope is open.
    /// </summary>
    public enum CursorKind
    {
        Normal = 0,
        Default = Normal,
        Wait
    }
}
