/// <summary>
/// State of an import context: open, or closed after its last record.
/// </summary>
public enum ContextValue
{
    None = 0,
    Close
}
