/// <summary>
/// Declares user32 entry points for finding a top-level window by class or title, moving and
/// resizing it, giving it keyboard focus and reparenting it under another handle. FindWindow,
/// MoveWindow and SetFocus record the last Win32 error for Marshal.GetLastWin32Error.
/// </summary>
internal sealed class NativeMethods2
{
	[global::System.Runtime.InteropServices.DllImport("user32.dll", CharSet = global::System.Runtime.InteropServices.CharSet.Unicode, EntryPoint = "FindWindow", SetLastError = true)]
	public static extern nint FindWindow(string className, string windowName);

	[global::System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MoveWindow", SetLastError = true)]
	public static extern bool MoveWindow(nint hWnd, int x, int y, int width, int height, bool repaint);

	[global::System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetFocus", SetLastError = true)]
	public static extern bool SetFocus(nint hWnd);

	[global::System.Runtime.InteropServices.DllImport("user32", EntryPoint = "SetParent", CharSet = global::System.Runtime.InteropServices.CharSet.Auto, ExactSpelling = true)]
	internal static extern nint SetParent(nint hWndChild, nint hWndNewParent);
}
