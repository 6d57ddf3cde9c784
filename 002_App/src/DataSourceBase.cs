using ICSharpCode.AvalonEdit;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// View of a data source whose contents are lines of text shown in a text editor, such as a report.
/// The edit commands (Delete, Cut, Copy, Paste, Ctrl+C and Copy All) act on that editor, and
/// printing lays its lines out through ReportPaginator.
/// </summary>
public abstract class DataSourceBase : DataSourceView
{
    private readonly TextEditor editor;

    /// <summary>
    /// The view of a text source makes its editor here and hands it to the source: the editor shows
    /// the source's text, and what is edited in it becomes the source's text (so a report stored
    /// later goes after it, and saving writes it).
    /// </summary>
    protected DataSourceBase(GDataSource dataSource)
        : base(dataSource)
    {
        TextEditorDataSource text = dataSource as TextEditorDataSource;
        if (text != null)
        {
            editor = new TextEditor();
            text.SetEditor(editor);
            LoadText();
            editor.TextChanged += (sender, e) => text.SetCachedText(editor.Text);
        }
    }

    /// <summary>
    /// The editor that shows the text, or null for a source that is not a text.
    /// </summary>
    public TextEditor GetEditor()
    {
        return editor;
    }

    /// <summary>
    /// Shows the source's text in the editor when it is not what the editor shows (a report was
    /// stored, the file was read again); the editor starts a new undo history with it.
    /// </summary>
    private void LoadText()
    {
        string text = (GetDataSource() as TextEditorDataSource).GetCachedText() ?? string.Empty;
        if (text != editor.Text)
        {
            editor.Document = new ICSharpCode.AvalonEdit.Document.TextDocument(text);
        }
    }

    /// <summary>
    /// The source's contents changed: the editor shows its text again.
    /// </summary>
    public override void RefreshStatus()
    {
        if (editor == null)
        {
            base.RefreshStatus();
            return;
        }
        LoadText();
    }

    /// <summary>
    /// Reset (Ctrl+F on a report view): the source drops its text and the editor shows it empty.
    /// </summary>
    public override void Reset()
    {
        if (editor == null)
        {
            base.Reset();
            return;
        }
        (GetDataSource() as TextEditorDataSource).Reset();
        LoadText();
    }

    /// <summary>
    /// Ctrl+C: copies the selection, or the whole text when nothing is selected.
    /// </summary>
    public void CopySpecial()
    {
        TextEditor editor = GetEditor();
        if (editor == null)
        {
            return;
        }
        if (editor.SelectionLength > 0)
        {
            editor.Copy();
        }
        else
        {
            CopyAll();
        }
    }

    /// <summary>
    /// Selects the whole text and copies it.
    /// </summary>
    public void CopyAll()
    {
        TextEditor editor = GetEditor();
        if (editor == null)
        {
            return;
        }
        editor.SelectionStart = 0;
        editor.SelectionLength = editor.Document.TextLength;
        editor.Copy();
    }

    /// <summary>
    /// A text view has no data entry dialog of its own (its settings are opened by the report
    /// settings command).
    /// </summary>
    public override void OpenSourceDialog()
    {
    }

    /// <summary>
    /// A text view keeps the layout that TableLayout sets up for printing.
    /// </summary>
    public override void OnMessage(TableLayout layout)
    {
    }

    /// <summary>
    /// Number of lines that the view shows.
    /// </summary>
    public override int GetItemCount()
    {
        TextEditor editor = GetEditor();
        if (editor != null)
        {
            return editor.LineCount;
        }
        return GetDataSource().CountItems(DataScope.Visible);
    }
}
