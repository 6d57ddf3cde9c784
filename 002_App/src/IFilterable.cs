public interface IFilterable {
    /// <summary>
    /// Tests whether the given text matches this filter.
    /// </summary>
    bool IsMatch(string text);
}
