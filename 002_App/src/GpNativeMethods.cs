/*
 * Declares P/Invoke bindings into Gp.dll, each bound by its decorated C++ export name with the
 * Cdecl calling convention, so renaming or re-signing a native export breaks that binding at call
 * time. Every import sets SetLastError, so callers can read Marshal.GetLastWin32Error right after
 * a failing call. Results declared bool use the default 4-byte Win32 BOOL marshalling, where any
 * nonzero value becomes true.
 */
using System.Runtime.InteropServices;

internal sealed class GpNativeMethods
{
    /// <summary>
    /// Hands a window handle plus message, wParam and lParam to the native side and returns its int
    /// result unchanged.
    /// </summary>
    [DllImport ("Gp.dll", EntryPoint = "?gp_dispatchWndMessage@@YAJPAUHWND__@@HHJ@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern int DispatchWndMessage (nint hWnd, int msg, int wParam, long lParam);
    [DllImport ("Gp.dll", EntryPoint = "?gp_isDbConnected@@YAHXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool IsDbConnected ();
    [DllImport ("Gp.dll", EntryPoint = "?gp_fileDialog@@YAHPAUHWND__@@HH@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool FileDialog (nint hWnd, int save, int loadProject);
    [DllImport ("Gp.dll", EntryPoint = "?gp_setup@@YAHPAUHWND__@@PAD@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool Setup (nint hWnd, string? buf);
    [DllImport ("Gp.dll", EntryPoint = "?gp_setSheetHandles@@YAHQAPAUHWND__@@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool SetSheetHandles (nint[] hWnd);
    [DllImport ("Gp.dll", EntryPoint = "?gp_invokeCommand@@YAJPAUHWND__@@HJ@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    private static extern int InvokeCommandNative (nint MdiClient, int id, long param);
    /// <summary>
    /// The public wrapper widens the native int result to long; callers never see a value outside
    /// the int range.
    /// </summary>
    public static long InvokeCommand (nint MdiClient, int id, long param) => InvokeCommandNative (MdiClient, id, param);
    [DllImport ("Gp.dll", EntryPoint = "?gp_canClose@@YAHXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool CanClose ();
    [DllImport ("Gp.dll", EntryPoint = "?gp_isDemoMode@@YAHXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool IsDemoMode ();
    [DllImport ("Gp.dll", EntryPoint = "?gp_setDemoMode@@YAXH@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void SetDemoMode (bool value);
    [DllImport ("Gp.dll", EntryPoint = "?app_parseCommand@@YAHPAD@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool ParseCommand (string? args);
    /// <summary>
    /// Returned as a raw pointer rather than a string, so the marshaller neither copies nor frees
    /// the native buffer and the caller must convert it.
    /// </summary>
    [DllImport ("Gp.dll", EntryPoint = "?gp_getReport@@YAPADXZ", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern nint GetReport ();

    /// <summary>
    /// Passed by ref so native code receives the address of the caller's CallbackHost.CallbackTable
    /// for the duration of the call.
    /// </summary>
    [DllImport ("Gp.dll", EntryPoint = "?RegisterCallbacks@@YAXPBUAPP_INTERFACE@@@Z", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void RegisterCallbacks (ref CallbackHost.CallbackTable gp);
}
