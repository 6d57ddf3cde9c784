using System;
public interface IResolverFactory {
    /// <summary>
    /// Returns a DialogResult.
    /// </summary>
    DialogResult CreateResolver(LogLevel3 level, string name, LabeledValue value);

    /// <summary>
    /// Shows a message about an argument (e.g. a file) and returns the user's answer.
    /// </summary>
    DialogResult ShowMessage(LogLevel3 level, string message, string argument, Exception exception, MessageOptions options);
}
