using System;

/// <summary>
/// One entry of the program's runtime information (ItemUpdater): a message with its kind, title
/// and the document it concerns, when it came and whether it is live or history. The runtime
/// information page lists these.
/// </summary>
public sealed class ReportContext2
{
    private string message;
    private LogLevel3 kind;
    private string title;
    private DocumentHandle filter;
    private DateTime timestamp;
    private InfoLevel level;
    private string label;

    public string GetMessage()
    {
        return message;
    }

    public void SetMessage(string value)
    {
        message = value;
    }

    public LogLevel3 GetKind()
    {
        return kind;
    }

    public void SetKind(LogLevel3 value)
    {
        kind = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    /// <summary>
    /// The document (report) the entry concerns.
    /// </summary>
    public DocumentHandle GetFilter()
    {
        return filter;
    }

    public void SetFilter(DocumentHandle value)
    {
        filter = value;
    }

    public DateTime GetTimestamp()
    {
        return timestamp;
    }

    public void SetTimestamp(DateTime value)
    {
        timestamp = value;
    }

    public InfoLevel GetLevel()
    {
        return level;
    }

    public void SetLevel(InfoLevel value)
    {
        level = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }
}
