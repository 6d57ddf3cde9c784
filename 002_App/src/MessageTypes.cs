/// <summary>
/// Kinds used by the message catalog.
/// </summary>
public static class MessageTypes
{
    /// <summary>
    /// Severity of a message, from the least to the most severe.
    /// </summary>
    public enum Severity
    {
        Verbose = 0,
        Debug,
        Information,
        Success,
        Warning,
        Error,
        Critical
    }
}
