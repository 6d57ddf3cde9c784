internal interface ITextValidator
{
    /// <summary>
    /// Provides the text and checks whether a given text is valid.
    /// </summary>
    string GetText();
    bool IsValid(string text);
    /// <summary>
    /// Writes one line of the log (ReportLogger).
    /// </summary>
    void WriteLine(string text);
}
