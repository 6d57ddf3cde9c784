/// <summary>
/// Stores the text labels for a column or table output (header, footer, prefix, caption, legend,
/// note, source and a placeholder) together with a ProfileSettings format. Each one has a simple
/// getter and setter with no checks. All string fields start null except the placeholder, which is
/// filled from a lookup when the object is created.
/// </summary>
public sealed class ColumnLabels
{
    private string m_Header;
    private string m_Footer;
    private ProfileSettings m_Format;
    private string m_Prefix;
    private string m_Caption;
    private string m_Legend;
    private string m_Note;
    private string m_Source;
    /// <summary>
    /// The default placeholder comes from CacheDecoder at construction; SetPlaceholder replaces it,
    /// and setting null makes GetPlaceholder return null.
    /// </summary>
    private string m_Placeholder = CacheDecoder.LookupString(1405695088);

    public string GetHeader()
    {
        return m_Header;
    }

    public void SetHeader(string value)
    {
        m_Header = value;
    }

    public string GetFooter()
    {
        return m_Footer;
    }

    public void SetFooter(string value)
    {
        m_Footer = value;
    }

    public ProfileSettings GetFormat()
    {
        return m_Format;
    }

    public void SetFormat(ProfileSettings value)
    {
        m_Format = value;
    }

    public string GetPrefix()
    {
        return m_Prefix;
    }

    public void SetPrefix(string value)
    {
        m_Prefix = value;
    }

    public string GetPlaceholder()
    {
        return m_Placeholder;
    }

    public void SetPlaceholder(string value)
    {
        m_Placeholder = value;
    }

    public string GetCaption()
    {
        return m_Caption;
    }

    public void SetCaption(string value)
    {
        m_Caption = value;
    }

    public string GetLegend()
    {
        return m_Legend;
    }

    public void SetLegend(string value)
    {
        m_Legend = value;
    }

    public string GetNote()
    {
        return m_Note;
    }

    public void SetNote(string value)
    {
        m_Note = value;
    }

    public string GetSource()
    {
        return m_Source;
    }

    public void SetSource(string value)
    {
        m_Source = value;
    }
}
