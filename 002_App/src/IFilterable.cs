public interface IFilterable {
    /// <summary>
    /// Tests whether the given text matches this filter.
    /// </summary>
    bool IsMatch(string text);

    /// <summary>
    /// Evaluates the text as an expression; false when it cannot be evaluated.
    /// </summary>
    bool Evaluate(string text, out double result);
}
