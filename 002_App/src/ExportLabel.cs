/*
 * Holds a label string and a count behind plain getters and setters, next to an empty placeholder
 * class with no members.
 */
#pragma warning disable
public sealed class ExportLabel
{
    private string _Label;
    private int _Count;
    public ExportLabel() { }
    public string GetLabel() { return _Label; }
    public void SetLabel(string _) { _Label = _; }
    public int GetCount() { return _Count; }
    public void SetCount(int _) { _Count = _; }
}
public class ExportPlaceholder
{
    public ExportPlaceholder() { }
}
