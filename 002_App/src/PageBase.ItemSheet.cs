using App.Views;

/// <summary>
/// The short field names some pages (AngleDialog, ChainagePointEditor, OrthogonalOffsetPanel) use
/// for a page's fields: the text of an output item, its enabled state, whether an option is on, the
/// raw text of an entry item, the point of a hotspot group, a typed value in a cell and a refresh
/// of the results, each a short way to the page's own field members.
/// </summary>
public abstract partial class PageBase
{
    /// <summary>
    /// Makes the hotspot control of the info's group a drop target of this page, as
    /// FieldFormWindow.AttachHotspot does for a window: a page that does not handle drag-and-drop
    /// gets no target, and a group without a hotspot control is passed over.
    /// </summary>
    public void RegisterDragDrop(DragDropInfo info)
    {
        IDragDropHandler handler = this as IDragDropHandler;
        if (handler == null || info == null)
        {
            return;
        }
        DragDropHelper.Attach(handler, FindControl(new ControlBinding(info.GetHost(), HotspotId.Hotspot)), info);
    }

    /// <summary>
    /// Shows a text in an output item (the page's text of the binding).
    /// </summary>
    public void SetItemLocalInfo(ControlBinding binding, string text)
    {
        SetText(binding, text);
    }

    /// <summary>
    /// Enables or disables an item.
    /// </summary>
    public void SetItemEnabled(ControlBinding binding, bool enabled)
    {
        SetEnabled(binding, enabled, null);
    }

    /// <summary>
    /// Whether an option item is on (its check box is checked).
    /// </summary>
    public bool IsExist(ControlBinding binding)
    {
        return IsChecked(binding);
    }

    /// <summary>
    /// The text of an entry item read with the options, or null when the item is empty, so a
    /// caller can tell "nothing entered" from a text.
    /// </summary>
    public string GetItemValue(ControlBinding binding, ValueFormatter.ParseOptions options = ValueFormatter.ParseOptions.Default, BuildNode node = null)
    {
        string text = GetText(binding, options, node);
        return string.IsNullOrEmpty(text) ? null : text;
    }

    /// <summary>
    /// Reads the point of a hotspot group into the point: true when the group holds a point that
    /// could be read (the point is fixed), false (with the reader's message) when not.
    /// </summary>
    public bool CheckItemFixed(ControlGroup group, Zalsatra.Core.BaseTypes.GPoint point, BuildNode node, ValueFormatter.ParseOptions options)
    {
        return TryReadPoint(group, point, node, options);
    }

    /// <summary>
    /// Another name the pages use for SetDefaultState: true after the page's data was (re)loaded,
    /// false after rows were added or removed.
    /// </summary>
    public void SetUnchanged(bool value)
    {
        SetDefaultState(value);
    }
    /// <summary>
    /// Shows a value (a distance, chainage, number or text) in a cell of the page, as
    /// SetFieldValue does.
    /// </summary>
    public void SetCellValue(ControlBinding binding, object value)
    {
        SetFieldValue(binding, value);
    }

    /// <summary>
    /// Shows a value in the cell of a group's column.
    /// </summary>
    public void SetCellValue(ControlGroup group, App.Views.BindingScope part, object value)
    {
        SetFieldValue(new ControlBinding(group, part), value);
    }

    /// <summary>
    /// Shows a distance in the distance cell of a group (SetMeasure).
    /// </summary>
    public void SetCellValue(ControlGroup group, Zalsatra.Core.BaseTypes.GDistance distance)
    {
        SetMeasure(group, distance);
    }

    /// <summary>
    /// Has the page compute its results from what its fields hold now, at once: it is calculated
    /// as on confirming (ExecuteInput), but the page stays open; then the controls' state is
    /// brought up to date.
    /// </summary>
    public void RequestRefresh(BuildNode node)
    {
        ExecuteInput(node);
        UpdateView(node);
    }
}
