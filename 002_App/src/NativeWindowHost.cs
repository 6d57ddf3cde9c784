/*
 * Hosts a pair of native Win32 windows inside a WPF layout: BuildWindowCore creates an outer
 * window under the parent handle WPF supplies and an inner window inside it, both sized from the
 * constructor's width and height after scaling by the display's DPI transform. HwndHost manages
 * and destroys the outer handle, while GetHostHandle exposes the inner one. Home, End and Tab are
 * caught in the preview key phase and sent straight to the native window that has focus.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

public sealed class NativeWindowHost : HwndHost
{
    /// <summary>
    /// Handle of the inner window; zero until BuildWindowCore runs.
    /// </summary>
    private IntPtr idEdit;
    /// <summary>
    /// Handle of the outer window, the one returned to HwndHost.
    /// </summary>
    private IntPtr hwndEdit;
    /// <summary>
    /// Holds the size in WPF units from the constructor; BuildWindowCore replaces it with device
    /// pixels.
    /// </summary>
    private int editHeight;
    private int editWidth;
    private NativeWindowHost.WndProcDelegate WndProcPtr;

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    internal static extern IntPtr CreateWindowEx(int dwExStyle, string lpszClassName, string lpszWindowName, int style, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInst, [MarshalAs(UnmanagedType.AsAny)] object pvParam);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    internal static extern bool DestroyWindow(IntPtr hwnd);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

    [DllImport("user32.dll")]
    private static extern IntPtr GetFocus();

    /// <summary>
    /// Fractional parts are dropped: a width of 200.7 is stored as 200.
    /// </summary>
    public NativeWindowHost(double height, double width)
    {
        this.editHeight = (int)height;
        this.editWidth = (int)width;
    }

    public NativeWindowHost.WndProcDelegate GetWndProc()
    {
        return this.WndProcPtr;
    }

    public void SetWndProc(NativeWindowHost.WndProcDelegate value)
    {
        this.WndProcPtr = value;
    }

    public IntPtr GetHostHandle()
    {
        return this.idEdit;
    }

    protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        // Already-handled messages keep their flag, and for all others handled is reset to false;
        // in both cases the result is zero and nothing is processed here.
        if (handled)
        {
            return IntPtr.Zero;
        }
        handled = false;
        return IntPtr.Zero;
    }

    protected override void DestroyWindowCore(HandleRef hwnd)
    {
        // Destroys the outer window; Win32 destroys child windows along with their parent, so the
        // inner window goes too.
        NativeWindowHost.DestroyWindow(hwnd.Handle);
    }

    protected override HandleRef BuildWindowCore(HandleRef hwndParent)
    {
        this.idEdit = IntPtr.Zero;
        this.hwndEdit = IntPtr.Zero;
        // Converts the size to device pixels with the horizontal and vertical DPI factors: 200×100
        // at a factor of 1.5 becomes 300×150. Without a presentation source the size stays as
        // given.
        var source = PresentationSource.FromVisual(this);
        if (source != null)
        {
            this.editWidth = (int)(editWidth * source.CompositionTarget.TransformToDevice.M11);
            this.editHeight = (int)(editHeight * source.CompositionTarget.TransformToDevice.M22);
        }
        // The outer window is placed at the parent's origin at full size.
        this.hwndEdit = NativeWindowHost.CreateWindowEx(0, CacheDecoder.LookupString(1405691522), string.Empty, 1342177280, 0, 0, this.editWidth, this.editHeight, hwndParent.Handle, new IntPtr(2), IntPtr.Zero, 0);
        // The inner window is a child of the outer one with the same size, so it covers the outer
        // window's whole area.
        this.idEdit = NativeWindowHost.CreateWindowEx(0, CacheDecoder.LookupString(1405691543), string.Empty, 1352663041, 0, 0, this.editWidth, this.editHeight, this.hwndEdit, IntPtr.Zero, IntPtr.Zero, 0);
        // HwndHost takes the outer window as the hosted handle; DestroyWindowCore later receives
        // this same handle.
        return new HandleRef(this, this.hwndEdit);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        // Each key is forwarded to whichever native window holds focus and then marked handled, so
        // WPF does not act on it as well.
        if (e.Key == Key.Home)
        {
            NativeWindowHost.SendMessage(NativeWindowHost.GetFocus(), 256U, new IntPtr(36), new IntPtr(0));
            e.Handled = true;
        }
        if (e.Key == Key.End)
        {
            NativeWindowHost.SendMessage(NativeWindowHost.GetFocus(), 256U, new IntPtr(35), new IntPtr(0));
            e.Handled = true;
        }
        if (e.Key == Key.Tab)
        {
            NativeWindowHost.SendMessage(NativeWindowHost.GetFocus(), 256U, new IntPtr(9), new IntPtr(0));
            e.Handled = true;
        }
    }

    public delegate IntPtr WndProcDelegate(IntPtr hwnd, int message, IntPtr wParam, IntPtr lParam, ref bool handled);
}
