/// <summary>
/// The view options of the user settings (ProjectSettings.GetViewOptions).
/// </summary>
[Setting(Section = "ViewOptions")]
public sealed class ViewSettings : ConfigurableItem
{
    private bool showLabels;
    [Setting(Key = "ShowLabels")]
    public bool ShowLabels
    {
        get { return showLabels; }
        set { showLabels = value; }
    }

    private bool highlightFirstSelected;
    [Setting(Key = "HighlightFirstSelected")]
    public bool HighlightFirstSelected
    {
        get { return highlightFirstSelected; }
        set { highlightFirstSelected = value; }
    }

    private bool autoDeselectAtMouseSelects;
    [Setting(Key = "AutoDeselectAtMouseSelects")]
    public bool AutoDeselectAtMouseSelects
    {
        get { return autoDeselectAtMouseSelects; }
        set { autoDeselectAtMouseSelects = value; }
    }
}
