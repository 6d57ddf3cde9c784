/// <summary>
/// Container surface with paired getters and setters for layout, selection, count and tag. It also
/// has a read-only value and list of child columns, removal of one item by index or of all items,
/// and click-handler registration through WPF routed events.
/// </summary>
public interface IContainer {
    EntryCollection GetLayout();
    void SetLayout(EntryCollection layout);
    ColumnDescriptor GetSelection();
    void SetSelection(ColumnDescriptor selection);
    System.Collections.Generic.List<GridColumn> GetChildren();
    int GetCount();
    void SetCount(int count);
    object GetTag();
    void SetTag(object tag);
    object GetValue();
    void ClearItems();
    void SetPair(object first, object second);
    void RemoveAt(int index);
    void AddClickHandler(System.Windows.RoutedEventHandler handler);
}
