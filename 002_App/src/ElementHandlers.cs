/// <summary>
/// Implements the status reporter interface with empty bodies, so every text, element, clear and
/// progress report sent to it is discarded.
/// </summary>
public sealed class ElementHandlers : global::IStatusReporter
{
	public void ReportText(global::StatusTypes.StatusKind kind, string message)
	{
	}

	public void ReportElement(global::StatusTypes.StatusKind kind, global::System.Windows.FrameworkElement element, string text)
	{
	}

	public void ClearElement(global::StatusTypes.StatusKind kind, global::System.Windows.FrameworkElement element)
	{
	}

	public void ReportProgress(global::StatusTypes.StatusKind kind, global::DataItem item, global::DataContext context)
	{
	}
}
