/// <summary>
/// Wraps a string.
/// </summary>
public sealed class TextHolder
{
    /// <summary>
    /// Null until set.
    /// </summary>
    private string text;

    /// <summary>
    /// INITIALIZES anew instance of <see cref="TextHolder" />
    /// </summary>
    public TextHolder()
    {
    }

    /// <summary>
    /// INITIALIZES anew instance of <see cref="TextHolder" />
    /// </summary>
    /// <param name="text">The text.</param>
    public TextHolder(string text)
    {
        this.SetText(text);
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string l)
    {
        text = l;
    }

    /// <summary>
    /// RETURNS string.
    /// </summary>
    public override string ToString()
    {
        // Returns null when no text has been set, so callers formatting it must allow for null.
        return GetText();
    }
}
