/// <summary>
/// The view options of the user settings (ProjectSettings.GetViewOptions).
/// </summary>
[Setting(apal = "ViewOptions")]
public sealed class ViewSettings : ConfigurableItem
{
    private bool showLabels;
    [Setting(apan = "ShowLabels")]
    public bool ShowLabels
    {
        get { return showLabels; }
        set { showLabels = value; }
    }

    private bool highlightFirstSelected;
    [Setting(apan = "HighlightFirstSelected")]
    public bool HighlightFirstSelected
    {
        get { return highlightFirstSelected; }
        set { highlightFirstSelected = value; }
    }

    private bool autoDeselectAtMouseSelects;
    [Setting(apan = "AutoDeselectAtMouseSelects")]
    public bool AutoDeselectAtMouseSelects
    {
        get { return autoDeselectAtMouseSelects; }
        set { autoDeselectAtMouseSelects = value; }
    }
}
