/// <summary>
/// Base of the text formats that write points into export files (IPointValidator): each keeps its
/// own value formatter (its rule), prepares itself in IsValid and writes one line in TryValidate.
/// </summary>
public abstract class TextFormatBase
{
    /// <summary>
    /// Which end of a text Truncate cuts: Left keeps the rightmost characters, Right keeps the
    /// leftmost ones.
    /// </summary>
    public enum TruncateMode
    {
        Left = 0,
        Right
    }

    /// <summary>
    /// Which side of a text Pad fills with blanks: Left pads on the left (right-aligned text),
    /// Right pads on the right.
    /// </summary>
    public enum PadMode
    {
        Left = 0,
        Right
    }

    private ValueFormatter rule;

    /// <summary>
    /// The value formatter of this format; made from the program's format settings on first use.
    /// </summary>
    public ValueFormatter GetRule()
    {
        if (rule == null)
        {
            rule = new ValueFormatter(AppHost.GetFormatSettings());
        }
        return rule;
    }

    public void SetRule(ValueFormatter value)
    {
        rule = value;
    }

    public abstract bool IsValid(ViewContext context);

    public abstract bool TryValidate(ViewContext context, IPointData data, out string line);

    /// <summary>
    /// A format can write for a context that carries an export binding.
    /// </summary>
    public virtual bool CanValidate(ViewContext context)
    {
        return context != null && context.GetData() != null;
    }

    /// <summary>
    /// Cuts a text to at most width characters from the given end.
    /// </summary>
    public static void Truncate(ref string text, int width, TruncateMode mode)
    {
        if (text == null || text.Length <= width)
        {
            return;
        }
        text = mode == TruncateMode.Left ? text.Substring(text.Length - width) : text.Substring(0, width);
    }

    /// <summary>
    /// Fills a text with blanks to the given width on one side; a longer text stays as it is.
    /// </summary>
    protected static void Pad(ref string text, int width, PadMode mode)
    {
        if (text == null)
        {
            text = string.Empty;
        }
        text = mode == PadMode.Left ? text.PadLeft(width) : text.PadRight(width);
    }
}
