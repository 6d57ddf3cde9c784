using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

internal sealed partial class AppBootstrap
{
    [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
    private static extern uint GetWindowThreadProcessId(IntPtr window, out uint processId);

    /// <summary>
    /// The path of the program file of the process that owns the window (QueryExistingInstance
    /// compares it with the program's name); a failure is caught by the caller.
    /// </summary>
    private static string GetWindowModulePath(IntPtr window)
    {
        GetWindowThreadProcessId(window, out uint processId);
        using (Process process = Process.GetProcessById((int)processId))
        {
            return process.MainModule?.FileName ?? string.Empty;
        }
    }
}
