using System.Windows.Media;

/// <summary>
/// Background and foreground colour of a table cell.
/// </summary>
public sealed class CellColorScheme
{
    private Color background;
    private Color foreground;

    public Color GetBackground()
    {
        return background;
    }

    public void SetBackground(Color value)
    {
        background = value;
    }

    public Color GetForeground()
    {
        return foreground;
    }

    public void SetForeground(Color value)
    {
        foreground = value;
    }
}
