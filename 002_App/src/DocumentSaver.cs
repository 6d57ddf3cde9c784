/// <summary>
/// The report-document writer that saves to the caller's file (MainWindow's SaveToFile/ExportToFile:
/// SetFileName, then the sheets): the workbook is written as the batch export writes it
/// (ExcelReportWriter, into its working copy of the template) and, when finished with save, that
/// copy is copied to the file named by SetFileName.
/// </summary>
public sealed class DocumentSaver : IDocumentSink
{
    private readonly ExcelReportWriter writer = new ExcelReportWriter();

    public DocumentSaver()
    {
    }

    public override void OpenTemplate() { writer.OpenTemplate(); }

    public override void CloseWorkbook()
    {
        writer.CloseWorkbook();
        System.IO.File.Copy(CacheDecoder.LookupString(1405974659), GetFileName(), true);
    }

    public override void SetFlag(bool value) { writer.SetFlag(value); }
    public override void SetIndex(int index) { writer.SetIndex(index); }
    public override void SelectCell(int column, int row) { writer.SelectCell(column, row); }
    public override void AddSheet(string name) { writer.AddSheet(name); }
    public override void SetMargins(double left, double top, double right, double bottom) { writer.SetMargins(left, top, right, bottom); }
    public override void SetScale(double scale) { writer.SetScale(scale); }
    public override void AppendCells(int row, int count) { writer.AppendCells(row, count); }
    public override void SetCellValue(string text) { writer.SetCellValue(text); }
    public override void SetColumnWidth(int column, double width) { writer.SetColumnWidth(column, width); }
    public override void SetRowHeight(int row, double height) { writer.SetRowHeight(row, height); }
    public override void SetReportValue(AlignmentFlags alignment) { writer.SetReportValue(alignment); }
    public override void SetBorder(int column, int row, CellStyle2 style) { writer.SetBorder(column, row, style); }
    public override void SetFontSize(int size) { writer.SetFontSize(size); }
    public override void SetTextColor(int color) { writer.SetTextColor(color); }
    public override void SetPadding(int left, int top, int right, int bottom) { writer.SetPadding(left, top, right, bottom); }
    public override void BindDataRow(CellStyleInfo style, CellColorScheme colors) { writer.BindDataRow(style, colors); }
}
