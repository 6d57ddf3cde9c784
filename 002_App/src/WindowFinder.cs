/*
 * Wraps window enumeration from FileOps in handle-based searches. FindAll collects each window a
 * predicate accepts, FindFirst keeps the first match, and GetCurrentHandle wraps the active
 * window.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class WindowFinder
{
    public static WindowHandle GetCurrentHandle()
    {
        return new WindowHandle(FileOps.GetActiveWindowHandle());
    }

    public static IEnumerable<WindowHandle> FindAll(Predicate<WindowHandle> predicate)
    {
        if (predicate == null)
        {
            return null;
        }

        // The list is created only on the first match, and the callback always returns true so
        // every window is visited. A null predicate gives null, while no match gives an empty
        // sequence.
        List<WindowHandle> results = null;
        FileOps.EnumWindows((hWnd, lParam) =>
        {
            WindowHandle handle = new WindowHandle(hWnd);
            if (predicate(handle))
            {
                if (results == null)
                {
                    results = new List<WindowHandle>();
                }
                results.Add(handle);
            }
            return true;
        }, IntPtr.Zero);

        return results ?? Enumerable.Empty<WindowHandle>();
    }

    public static WindowHandle FindFirst(Predicate<WindowHandle> predicate)
    {
        if (predicate == null)
        {
            return default(WindowHandle);
        }

        WindowHandle result = WindowHandle.GetEmpty();
        // The callback returns false on the first match to end enumeration. A null predicate gives
        // default(WindowHandle), while no match gives GetEmpty().
        FileOps.EnumWindows((hWnd, lParam) =>
        {
            WindowHandle handle = new WindowHandle(hWnd);
            if (predicate(handle))
            {
                result = handle;
                return false;
            }
            return true;
        }, IntPtr.Zero);

        return result;
    }
}
