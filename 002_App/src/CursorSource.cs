using System;

/// <summary>
/// The report data source (contents Report; DataSourceManager makes one and finds it again with
/// GetReportDataSource): a text source that keeps the reports stored into it (ReportManager.OpenReport)
/// one after the other; ReportPaginator prints it page by page.
/// </summary>
public sealed class CursorSource : TextEditorDataSource
{
    public CursorSource()
    {
    }

    /// <summary>
    /// Whether the stored reports may be edited (ReportManager.CanEditReport): unless the source is
    /// read-only; the part of the text asked about (box) does not change that.
    /// </summary>
    public bool CanEdit(ContentBox box)
    {
        return !IsReadOnly();
    }

    /// <summary>
    /// Stores a report: its text goes after the reports stored before, on a line of its own, and the
    /// views of the source are told the contents changed. Nothing is stored without a report. Which
    /// window shows the source (args) is left to the one that opens it.
    /// </summary>
    public void Store(IRecordItem report, ChangeArgs2 args)
    {
        if (report == null)
        {
            return;
        }
        string stored = GetCachedText();
        string text = report.GetText();
        SetTextAndNotify(string.IsNullOrEmpty(stored) ? text : stored + Environment.NewLine + text);
    }
}
