using System.Runtime.InteropServices;

/// <summary>
/// The program's side of the native computation engine's callbacks (Gp.dll,
/// GpNativeMethods.RegisterCallbacks). While a modal step of the program runs (the settings
/// dialog, MainWindow.OnSettings) the host is suspended, and callbacks that arrive then are not
/// to be served; Resume lets them through again. Suspensions nest.
/// </summary>
internal static class CallbackHost
{
    private static int suspendCount;

    /// <summary>
    /// The table of entry points handed to the engine (APP_INTERFACE). Its layout is the native
    /// side's and is not in the sources; nothing registers a table yet.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CallbackTable
    {
    }

    public static void Suspend()
    {
        suspendCount++;
    }

    public static void Resume()
    {
        if (suspendCount > 0)
        {
            suspendCount--;
        }
    }

    /// <summary>
    /// True while no suspension is in force.
    /// </summary>
    public static bool IsActive()
    {
        return suspendCount == 0;
    }
}
