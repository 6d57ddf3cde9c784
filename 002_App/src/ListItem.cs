/// <summary>
/// Holds a list entry's enabled flag and its primary and secondary texts; each field stays false or
/// null until its setter runs, and GetName reads the primary text rather than a separate field.
/// </summary>
public sealed class ListItem
{
    private bool enabled;
    private string primaryText;
    private string secondaryText;

    public ListItem()
    {
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public string GetPrimaryText()
    {
        return this.primaryText;
    }

    public void SetPrimaryText(string value)
    {
        this.primaryText = value;
    }

    /// <summary>
    /// The item's name (its primary text), as list callers read it.
    /// </summary>
    public string GetName()
    {
        return GetPrimaryText();
    }

    public string GetSecondaryText()
    {
        return this.secondaryText;
    }

    public void SetSecondaryText(string value)
    {
        this.secondaryText = value;
    }
}
