/*
 * P/Invoke imports of Levelling.dll functions, bound by their decorated C++ entry names with the
 * cdecl convention. They pass window handles as nint, send the sheet handles and setup text,
 * forward window messages and commands, and query or set demo, close and changed state. With
 * SetLastError set, callers can read the Win32 error afterwards through Marshal.GetLastWin32Error.
 */
using System.Runtime.InteropServices;

internal sealed class LevellingNative
{
    [DllImport("Levelling.dll", EntryPoint = "?dll_setSheetHandles@@YAHQAPAUHWND__@@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool SetSheetHandles(nint[] sheetHandles);

    /// <summary>
    /// CharSet.Ansi marshals the text as an ANSI char pointer.
    /// </summary>
    [DllImport("Levelling.dll", EntryPoint = "?dll_setup@@YAHPAUHWND__@@PAD@Z", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool Setup(nint window, string text);

    [DllImport("Levelling.dll", EntryPoint = "?dll_dispatchWndMessage@@YAJPAUHWND__@@HHJ@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern int DispatchWndMessage(nint window, int message, int wParam, long lParam);

    [DllImport("Levelling.dll", EntryPoint = "?dll_invokeCommand@@YAJPAUHWND__@@HJ@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    private static extern int InvokeCommandNative(nint window, int command, long parameter);

    /// <summary>
    /// Wraps the private import and widens its int result to long.
    /// </summary>
    public static long InvokeCommand(nint window, int command, long parameter)
    {
        return InvokeCommandNative(window, command, parameter);
    }

    [DllImport("Levelling.dll", EntryPoint = "?dll_isDemoMode@@YAHXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool IsDemoMode();

    [DllImport("Levelling.dll", EntryPoint = "?dll_canClose@@YAHXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool CanClose();

    [DllImport("Levelling.dll", EntryPoint = "?dll_SetChanged@@YAXH@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void SetChanged(bool changed);

    /// <summary>
    /// All members are static, so instances carry no state.
    /// </summary>
    public LevellingNative()
    {
    }
}
