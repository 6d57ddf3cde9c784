/// <summary>
/// Text which is marked when it contains the default database folder name.
/// </summary>
public sealed class MarkedText : IReadinessCheck
{
    /// <summary>
    /// Derived from the text in SetText, so it always matches the current text.
    /// </summary>
    private bool marked;
    private string text;

    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="text">The text.</param>
    internal MarkedText(string text)
    {
        this.SetText(text);
    }

    /// <summary>
    /// Is the text ready, eg. not blank?
    /// </summary>
    /// <returns>True, if it is.</returns>
    public bool IsReady()
    {
        // Whitespace-only text is treated as not ready.
        return !string.IsNullOrWhiteSpace(this.GetText());
    }

    /// <summary>
    /// Is the text marked?
    /// </summary>
    /// <returns>True, if it is.</returns>
    public bool IsMarked()
    {
        return this.marked;
    }

    private void SetMarked(bool value)
    {
        this.marked = value;
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <returns>The text.</returns>
    public string GetText()
    {
        return this.text;
    }

    /// <summary>
    /// Sets the text and its mark.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetText(string value)
    {
        this.text = value;
        // The mark is recomputed on every set; a null value throws here.
        if (this.text.Contains(DatabaseManager.GetDefaultFolderName()))
        {
            this.SetMarked(true);
            return;
        }

        this.SetMarked(false);
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return this.GetText();
    }

    /// <summary>
    /// Converts the string to the marked text.
    /// </summary>
    /// <param name="value">The string.</param>
    public static implicit operator MarkedText(string value)
    {
        // Every conversion from a string creates a new instance and computes its mark.
        return new MarkedText(value);
    }

    /// <summary>
    /// Converts the marked text to the string.
    /// </summary>
    /// <param name="value">The marked text.</param>
    public static implicit operator string(MarkedText value)
    {
        // Throws on a null MarkedText.
        return value.GetText();
    }

    /// <summary>
    /// Renders the text, substituting the folder name when marked.
    /// </summary>
    /// <param name="parser">The parser.</param>
    /// <returns>The rendered text.</returns>
    public string Render(TextParser parser)
    {
        // Unmarked text is returned unchanged, so the parser is touched only when the folder name
        // occurs.
        if (this.IsMarked())
        {
            // Configures the parser as a side effect, so the parser keeps this setting after the
            // call.
            parser.SetSpecialChars(DatabaseManager.GetDefaultFolderName());
            return parser.SubstituteChars(this.GetText());
        }

        return this.GetText();
    }
}
