/// <summary>
/// Holds eleven independent text labels, each a private string that starts empty and is reached
/// through its own Get/Set pair. No method checks or changes a value: a setter stores whatever it
/// receives, null included, and the matching getter returns it as stored. A label that was never
/// set therefore reads as an empty string, not null. No label depends on another, so calls may come
/// in any order.
/// </summary>
public sealed class LabelSet
{
    public LabelSet()
    {
    }

    private string title = string.Empty;

    private string subtitle = string.Empty;

    private string header = string.Empty;

    private string footer = string.Empty;

    private string caption = string.Empty;

    private string note = string.Empty;

    private string prefix = string.Empty;

    private string suffix = string.Empty;

    private string separator = string.Empty;

    private string heading = string.Empty;

    private string summary = string.Empty;

    public string GetTitle() => title;

    public void SetTitle(string value) => title = value;

    public string GetSubtitle() => subtitle;

    public void SetSubtitle(string value) => subtitle = value;

    public string GetHeader() => header;

    public void SetHeader(string value) => header = value;

    public string GetFooter() => footer;

    public void SetFooter(string value) => footer = value;

    public string GetCaption() => caption;

    public void SetCaption(string value) => caption = value;

    public string GetNote() => note;

    public void SetNote(string value) => note = value;

    public string GetPrefix() => prefix;

    public void SetPrefix(string value) => prefix = value;

    public string GetSuffix() => suffix;

    public void SetSuffix(string value) => suffix = value;

    public string GetSeparator() => separator;

    public void SetSeparator(string value) => separator = value;

    public string GetHeading() => heading;

    public void SetHeading(string value) => heading = value;

    public string GetSummary() => summary;

    public void SetSummary(string value) => summary = value;
}
