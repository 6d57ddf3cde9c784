using System;
using System.Text;

/// <summary>
/// The text behind a PointRecorder (AdapterFactory.CreateAdapter; PointRecorder.GetEditor): the
/// lines written so far, the label the recorder is given, whether anything was written since the
/// last Clear, and the record item it was put under. Tables are written in the recorder's value
/// format.
/// </summary>
internal sealed class Adapter : IEditableItem
{
    private readonly PointRecorder recorder;
    private readonly StringBuilder text = new StringBuilder();
    private string source;
    private bool dirty;
    private IRecordItem parent;

    public Adapter(PointRecorder recorder)
    {
        this.recorder = recorder;
    }

    /// <summary>
    /// The label the recorder was given, or the recorders' default name while it has none.
    /// </summary>
    public string GetTitle()
    {
        return string.IsNullOrEmpty(source) ? PointRecorder.GetDefaultName() : source;
    }

    /// <summary>
    /// True once a line or a table was written since the last Clear.
    /// </summary>
    public bool IsDirty()
    {
        return dirty;
    }

    public string GetSource()
    {
        return source;
    }

    public void SetSource(string value)
    {
        source = value;
    }

    public void Clear()
    {
        text.Clear();
        dirty = false;
    }

    public bool CanRename(string name, ActionMode mode)
    {
        return !string.IsNullOrWhiteSpace(name);
    }

    public bool CanRemove(SurveyTable table)
    {
        return table != null;
    }

    public bool CanMove(SurveyTable table, ActionMode mode)
    {
        return table != null;
    }

    public bool CanInsert(SurveyTable table)
    {
        return table != null;
    }

    /// <summary>
    /// Writes the table, laid out by the options, in the recorder's value format.
    /// </summary>
    public void Attach(TextTable table, FormatOptions options)
    {
        text.Append(table.Format(recorder.GetTranslator(), options));
        dirty = true;
    }

    /// <summary>
    /// Keeps the record item the recorder's text belongs to.
    /// </summary>
    public void Detach(IRecordItem item)
    {
        parent = item;
    }

    public string GetText()
    {
        return text.ToString();
    }

    public void WriteLine(string line, ActionMode mode)
    {
        text.Append(line).Append(Environment.NewLine);
        dirty = true;
    }
}
