using System.Globalization;
using System.Windows;

/// <summary>
/// A saved window layout (WindowManager): the layout name, the window's bounds, and how many
/// windows of that name were opened, which numbers the title of each later one.
/// </summary>
public sealed class PageCounter
{
    private string label;
    private Rect bounds;
    // The window whose save created the entry is the first.
    private int page = 1;

    public string Label() => label;
    public void SetLabel(string value) => label = value;
    public Rect Bounds() => bounds;
    public void SetBounds(Rect value) => bounds = value;

    public void IncrementPage()
    {
        page++;
    }

    public string FormatPageLabel()
    {
        return string.Format(CultureInfo.InvariantCulture, " ({0})", page);
    }
}
