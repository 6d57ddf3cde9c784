/// <summary>
/// Configuration store offering the whole text as get and set, one long value, a section and key
/// lookup with rewrite flags, and item text by index.
/// </summary>
public interface IConfigStore {
    string GetText();
    void SetText(string text);
    long GetLongValue();
    bool TryGetValue(string section, string key, MessageCatalog.RewriteFlags flags);
    string GetItemText(int index);
}
