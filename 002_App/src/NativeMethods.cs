/*
 * Declares static P/Invoke entry points into user32 and kernel32 for Win32 window handling (focus,
 * moving, finding, reparenting) and for loading and freeing native libraries, so callers use them
 * without creating an instance.
 */
using System;
using System.Runtime.InteropServices;

internal sealed class NativeMethods
{
    [DllImport("user32.dll", EntryPoint = "SetFocus", SetLastError = true)]
    public static extern bool SetFocus(IntPtr hwnd);

    [DllImport("user32.dll", EntryPoint = "MoveWindow", SetLastError = true)]
    public static extern bool MoveWindow(IntPtr hwnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

    [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

    /// <summary>
    /// ExactSpelling keeps the runtime from looking for an A- or W-suffixed export, so this binds
    /// to the SetParent export by that exact name.
    /// </summary>
    [DllImport("user32", EntryPoint = "SetParent", ExactSpelling = true, CharSet = CharSet.Auto)]
    internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

    [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern IntPtr LoadLibrary(String lpFileName);

    [DllImport("kernel32.dll", EntryPoint = "FreeLibrary", CharSet = CharSet.Auto)]
    public static extern bool FreeLibrary(IntPtr hModule);
    public NativeMethods()
    {
    }
}
