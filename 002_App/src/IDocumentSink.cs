/// <summary>
/// A writer of a report document made of the program's sheets (DiagramControl), as the batch
/// export (BatchExecutor) and the main windows' save and export commands drive it: BeginDocument,
/// then for each sheet AddSection with the sheet's label and WriteItem, then EndDocument and
/// Finish. A sheet becomes one worksheet whose cells hold the sheet's cell texts. The kinds of
/// writer (ExcelReportWriter) supply the worksheet primitives.
/// </summary>
public abstract class IDocumentSink
{
    private string fileName;

    /// <summary>
    /// The file the document is written to, for writers that write to a file of the caller's.
    /// </summary>
    public void SetFileName(string name)
    {
        fileName = name;
    }

    public string GetFileName()
    {
        return fileName;
    }

    public void BeginDocument()
    {
        OpenTemplate();
    }

    public void AddSection(string label)
    {
        AddSheet(label);
    }

    /// <summary>
    /// Writes a sheet into the current worksheet: its rows are created first, then the cells are
    /// filled column by column (worksheet rows and columns count from 1). A running task is told
    /// of each column written, as BatchExecutor counts its steps by columns.
    /// </summary>
    public void WriteItem(BackgroundTask task, DiagramControl sheet)
    {
        int rows = sheet.GetRowCount();
        int columns = sheet.GetColumnCount();
        for (int row = 0; row < rows; row++)
        {
            AppendCells(row + 1, columns);
        }
        for (int column = 0; column < columns; column++)
        {
            for (int row = 0; row < rows; row++)
            {
                string text = sheet.GetCellText(column, row);
                if (!string.IsNullOrEmpty(text))
                {
                    SelectCell(column + 1, row + 1);
                    SetCellValue(text);
                }
            }
            if (task != null)
            {
                task.ReportStep();
            }
        }
    }

    /// <summary>
    /// The end of the sections. The worksheet writers here have nothing to close at this point
    /// (the workbook is closed by Finish); a writer that collects its sections overrides it.
    /// </summary>
    public virtual void EndDocument()
    {
    }

    /// <summary>
    /// Closes the document; with save, its workbook is written out.
    /// </summary>
    public void Finish(bool save)
    {
        if (save)
        {
            CloseWorkbook();
        }
    }

    public abstract void OpenTemplate();
    public abstract void CloseWorkbook();
    public abstract void SetFlag(bool value);
    public abstract void SetIndex(int index);
    public abstract void SelectCell(int column, int row);
    public abstract void AddSheet(string name);
    public abstract void SetMargins(double left, double top, double right, double bottom);
    public abstract void SetScale(double scale);
    public abstract void AppendCells(int row, int count);
    public abstract void SetCellValue(string text);
    public abstract void SetColumnWidth(int column, double width);
    public abstract void SetRowHeight(int row, double height);
    public abstract void SetReportValue(AlignmentFlags alignment);
    public abstract void SetBorder(int column, int row, CellStyle2 style);
    public abstract void SetFontSize(int size);
    public abstract void SetTextColor(int color);
    public abstract void SetPadding(int left, int top, int right, int bottom);
    public abstract void BindDataRow(CellStyleInfo style, CellColorScheme colors);
}
