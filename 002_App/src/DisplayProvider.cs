using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Screen = System.Windows.Forms.Screen;

/// <summary>
/// Window and screen plumbing: the screen the main window is on, putting a saved layout back on a
/// window, and the text or label of a control.
/// </summary>
public static class DisplayProvider
{
    /// <summary>
    /// The screen that shows the main window; the primary screen while there is none.
    /// </summary>
    public static Screen GetCurrentScreen()
    {
        Window window = Application.Current?.MainWindow;
        if (window == null)
        {
            return Screen.PrimaryScreen;
        }
        return Screen.FromHandle(new WindowInteropHelper(window).Handle);
    }

    /// <summary>
    /// The reverse of FieldFormWindow.CaptureLayout: position, the sizes that were set, and the
    /// window state.
    /// </summary>
    public static void ApplyWindowLayout(Window window, FieldFormWindow.WindowLayout layout)
    {
        window.Left = layout.Left;
        window.Top = layout.Top;
        if (!double.IsNaN(layout.GetWidth()))
        {
            window.Width = layout.GetWidth();
        }
        if (!double.IsNaN(layout.GetHeight()))
        {
            window.Height = layout.GetHeight();
        }
        window.WindowState = layout.GetState();
    }

    /// <summary>
    /// A text box takes the text as its text, any other content control as its content.
    /// </summary>
    public static void SetText(Control control, string text)
    {
        if (control is TextBox textBox)
        {
            textBox.Text = text;
        }
        else if (control is ContentControl content)
        {
            content.Content = text;
        }
    }

    /// <summary>
    /// A headed control (a tool bar) shows the label as its header; any other element as its tool tip.
    /// </summary>
    public static void SetLabel(FrameworkElement element, string label)
    {
        if (element is HeaderedItemsControl headed)
        {
            headed.Header = label;
        }
        else
        {
            element.ToolTip = label;
        }
    }
}
