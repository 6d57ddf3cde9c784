/*
 * Hosts native Win32 windows inside WPF: BuildWindowCore creates a STATIC container at the host
 * size in device pixels, with a bordered EDIT control filling it. Every message reaching WndProc
 * is passed to all handlers registered through AddMessageHandler, along with the EDIT handle
 * rather than the receiving one. Home, End and Tab are caught in WPF preview and resent to the
 * focused native window as key-down messages.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

using Hwnd = System.IntPtr;

public sealed class ViewEvents : HwndHost
{
    [DllImport("user32.dll", EntryPoint = "CreateWindowEx", CharSet = CharSet.Unicode)]       
    private static extern Hwnd CreateWindowEx(int dwExStyle,
                              string lpszClassName,
                              string lpszWindowName,
                              int style,
                              int x, int y,
                              int width, int height,
                              Hwnd hwndParent,
                              Hwnd hMenu,
                              Hwnd hInst,
                              [MarshalAs(UnmanagedType.AsAny)] object pvParam);

    [DllImport("user32.dll", EntryPoint = "DestroyWindow", CharSet = CharSet.Unicode)]
    private static extern bool DestroyWindow(Hwnd hwnd);

    [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "GetFocus")]
    private static extern IntPtr GetFocus();
    /// <summary>
    /// Inner EDIT control, returned by GetWindowHandle; _hwnd is the outer container returned to
    /// WPF.
    /// </summary>
    private IntPtr hwndHost = IntPtr.Zero;
    private IntPtr _hwnd = IntPtr.Zero;

    private int hostHeight;
    private int hostWidth;
    private UpdateRequest? callback;

    public ViewEvents(double HostHeight, double HostWidth)
    {
        // Sizes are truncated toward zero here and scaled to device pixels only when the window is
        // built.
        this.hostHeight = (int)HostHeight;
        this.hostWidth = (int)HostWidth;
    }


    public IntPtr GetWindowHandle()
    {
        return hwndHost;
    }

    public void AddMessageHandler(UpdateRequest mCall)
    {
        // Handlers combine into one multicast delegate, and this class offers no way to remove
        // one.
        this.callback += mCall;
    }

    public static int GetHighWord(int n)
    {
        // Takes bits 16 to 31, e.g. 0x00030002 gives 3; the mask clears sign bits, so -1 gives
        // 0xffff.
        return (n >> 16) & 0xffff;
    }
   
    public delegate int UpdateRequest(IntPtr hwnd, int msg, int wParam, long lparam);

    protected override IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam, ref bool handled)
    {
        try
        { 
            if (null != callback)
            {
                // wParam is truncated to 32 bits without overflow checks; the handlers' return
                // values are ignored.
                callback.Invoke(hwndHost, msg, unchecked((int)wparam.ToInt64()), lparam.ToInt64());                    
            }
        }
        catch (Exception e)
        {
            // Any handler exception shows its message and ends the process with exit code 0.
            MessageBox.Show(e.Message);
            Environment.Exit(0); 
        }
      
        // Default processing always continues, whatever the handlers did.
        handled = false;
        return IntPtr.Zero;
    }

    protected override void DestroyWindowCore(HandleRef hwnd)
    {                     
        DestroyWindow(hwnd.Handle);
    }

    protected override HandleRef BuildWindowCore(HandleRef hwndParent)
    {
        hwndHost = IntPtr.Zero;
        _hwnd = IntPtr.Zero;

        var source = PresentationSource.FromVisual(this);
        if (null != source)
        {
            // Scales by the DPI transform when the host is connected, e.g. 200 at 1.5 becomes 300;
            // without a source the sizes stay unscaled.
            hostHeight = (int)(hostHeight * source.CompositionTarget.TransformToDevice.M11);
            hostWidth = (int)(hostWidth * source.CompositionTarget.TransformToDevice.M22);
        }

        // IDs 2 and 1 are passed in the menu slot, where child windows take their control ID.
        _hwnd = CreateWindowEx(0, "STATIC", string.Empty, 0x40000000 /*WS_CHILD*/ | 0x10000000 /*WS_VISIBLE*/, 0, 0,
            hostWidth, hostHeight, hwndParent.Handle, 2/*HOST_ID_ADDSYNCHRONIZE*/, IntPtr.Zero, 0);

        hwndHost = CreateWindowEx(0, "EDIT", string.Empty, 0x40000000 /*WS_CHILD*/ | 0x10000000 /*WS_VISIBLE*/ | 0x00800000 /*WS_BORDER*/,
            0, 0, hostWidth, hostHeight, _hwnd, 1 /*HOST_ID_ADDSYNCRECORD_EDIT*/, IntPtr.Zero, 0);

        // Destroying this container also destroys its EDIT child.
        return new HandleRef(this, _hwnd);
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        if (e.Key == Key.Home)
        {
            SendMessage(GetFocus(), 0x100 /*WM_KEYDOWN*/, 36/*VK_HOME*/, 0);
            // Marking handled stops WPF from routing the key further.
            e.Handled = true;
        }
        if (e.Key == Key.End)
        {
            SendMessage(GetFocus(), 0x100 /*WM_KEYDOWN*/, 35/*VK_END*/, 0);
            e.Handled = true;
        }
        if (e.Key == Key.Tab)
        {
            SendMessage(GetFocus(), 0x100 /*WM_KEYDOWN*/, 9/*VK_TAB*/, 0);
            e.Handled = true;
        }
    }
}
