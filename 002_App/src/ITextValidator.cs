internal interface ITextValidator
{
    /// <summary>
    /// Provides the text and checks whether a given text is valid.
    /// </summary>
    string GetText();
    bool IsValid(string text);
}
