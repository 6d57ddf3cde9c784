using System.IO;
using System.Text;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

/// <summary>
/// Writes the rows of a table document's source (CommandBindings.ExportTable_Executed, for the
/// coordinates table OrderedTableView) into a text file the user names: one line a record in the
/// source's order, in the program's text line format (PointTextFormatter.FormatText, the lines the
/// clipboard copy writes), all columns, with the display formatter.
/// </summary>
public sealed class TableExporter
{
    private GDataSource source;

    public GDataSource GetSource()
    {
        return source;
    }

    public void SetSource(GDataSource value)
    {
        source = value;
    }

    /// <summary>
    /// Asks for the file and writes it; false without a source, when the user cancels, or when the
    /// file cannot be written (the error is logged).
    /// </summary>
    public bool Run()
    {
        if (source == null)
        {
            return false;
        }
        Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
        dialog.FileName = source.FormatName(GDataSource.IdentFlags.FileNameOnly);
        dialog.OverwritePrompt = true;
        if (dialog.ShowDialog(AppHost.GetMainWindow()) != true)
        {
            return false;
        }
        try
        {
            File.WriteAllText(dialog.FileName, BuildText());
            return true;
        }
        catch (IOException ex)
        {
            Logger.Log(dialog.FileName, ex, Logger.LogOptions.None);
            return false;
        }
        catch (System.UnauthorizedAccessException ex)
        {
            Logger.Log(dialog.FileName, ex, Logger.LogOptions.None);
            return false;
        }
    }

    /// <summary>
    /// The lines of every point and measurement of the source; other records (notes, headers) have
    /// no table line and are skipped.
    /// </summary>
    public string BuildText()
    {
        StringBuilder text = new StringBuilder();
        ValueFormatter formatter = GeometryFactory.GetFormatter();
        GDataSourceCursor cursor = new GDataSourceCursor(source, GDataSourceCursor.CursorTypes.SearchCursor, null);
        while (cursor.SkipForward())
        {
            GDataObject item = cursor.FetchItem()?.GetTypedItem();
            string line = null;
            if (item is GPoint point)
            {
                line = PointTextFormatter.FormatText(point, null, formatter, PointTextFormatter.TextOptions.None);
            }
            else if (item is GMeasData data)
            {
                line = PointTextFormatter.FormatText(data, null, formatter, PointTextFormatter.TextOptions.None);
            }
            if (line != null)
            {
                text.Append(line);
            }
        }
        return text.ToString();
    }
}
