using ICSharpCode.AvalonEdit;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// View of a data source whose contents are lines of text shown in a text editor, such as a report.
/// The edit commands (Delete, Cut, Copy, Paste, Ctrl+C and Copy All) act on that editor, and
/// printing lays its lines out through ReportPaginator.
/// </summary>
public abstract class DataSourceBase : DataSourceView
{
    protected DataSourceBase(GDataSource dataSource)
        : base(dataSource)
    {
    }

    /// <summary>
    /// The editor that shows the text, or null while none is attached to the data source.
    /// </summary>
    public TextEditor GetEditor()
    {
        return (GetDataSource() as TextEditorDataSource)?.GetEditor();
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
        return (int)GetDataSource().CountItems(DataScope.Visible);
    }
}
