public interface IResolverFactory {
    /// <summary>
    /// Returns a DialogResult.
    /// </summary>
    DialogResult CreateResolver(LogLevel3 level, string name, LabeledValue value);
}
