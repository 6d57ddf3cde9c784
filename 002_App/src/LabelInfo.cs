/// <summary>
/// Holds a title, a subtitle and visible and enabled flags, which stay null or false until set.
/// GetFullTitle returns the title alone when the subtitle is null or whitespace; otherwise it joins
/// the title, a separator string from CacheDecoder.LookupString and the subtitle.
/// </summary>
public sealed class LabelInfo
{
    #region Fields

    private string title;
    private string subtitle;
    private bool visible;
    private bool enabled;

    #endregion

    #region Public Methods

    public LabelInfo()
    {
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string l)
    {
        title = l;
    }

    public string GetSubtitle()
    {
        return subtitle;
    }

    public void SetSubtitle(string l)
    {
        subtitle = l;
    }

    public bool GetVisible()
    {
        return visible;
    }

    public void SetVisible(bool l)
    {
        visible = l;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool l)
    {
        enabled = l;
    }

    public string GetFullTitle()
    {
        if (string.IsNullOrWhiteSpace(GetSubtitle()))
            return GetTitle();
        return GetTitle() + CacheDecoder.LookupString(1405705445) + GetSubtitle();
    }

    #endregion
}
