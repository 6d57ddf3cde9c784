/// <summary>
/// Binds values to a target object: text, an index, text with an index, an item sequence, or a
/// format string.
/// </summary>
public interface IValueBinder {
    void BindTextIndex(object target, string text, int index);
    void BindIndex(object target, int index);
    void BindItems(object target, System.Collections.IEnumerable items);
    void BindText(object target, string text);
    void BindFormat(object target, string format);
}
