using System;
using System.Runtime.InteropServices;

/// <summary>
/// Loads a native library, finds an export in it and frees it again (the Windows loader,
/// kernel32): MainWindow8.LoadNativeModule calls a module's entry point at start this way.
/// A handle of zero means the library or the export was not found.
/// </summary>
internal static class NativeModuleLoader
{
    [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
    public static extern IntPtr LoadLibrary(string fileName);

    [DllImport("kernel32", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern IntPtr GetProcAddress(IntPtr module, string procName);

    [DllImport("kernel32", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool FreeLibrary(IntPtr module);
}
