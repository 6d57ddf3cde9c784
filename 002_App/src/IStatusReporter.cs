/*
 * Posts status to a slot chosen by StatusKind: plain text, a WPF element with optional text,
 * removal of that element, or progress for a data item within its context.
 */
#nullable enable

using Zalsatra.Core.BaseTypes;

public interface IStatusReporter
{
    void ReportText(StatusTypes.StatusKind kind, string text);
    void ReportElement(StatusTypes.StatusKind kind, System.Windows.FrameworkElement element, string? text);
    void ClearElement(StatusTypes.StatusKind kind, System.Windows.FrameworkElement element);
    void ReportProgress(StatusTypes.StatusKind kind, DataItem item, DataContext context);
}
