/// <summary>
/// The Can methods only ask whether an action is allowed; they do not carry it out.
/// </summary>
internal interface IEditableItem {
    string GetTitle();
    bool IsDirty();
    string GetSource();
    void SetSource(string source);
    void Clear();
    bool CanRename(string name, ActionMode mode);
    bool CanRemove(SurveyTable table);
    bool CanMove(SurveyTable table, ActionMode mode);
    bool CanInsert(SurveyTable table);
    /// <summary>
    /// Attach takes a table and format options, and Detach takes a record item.
    /// </summary>
    void Attach(TextTable table, FormatOptions options);
    void Detach(IRecordItem item);
    /// <summary>
    /// The text written so far (PointRecorder.GetText/ToString), and one more line of it in the given mode (PointRecorder.WriteRaw).
    /// </summary>
    string GetText();
    void WriteLine(string text, ActionMode mode);
}
