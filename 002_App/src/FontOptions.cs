/// <summary>
/// The print font of the user settings (ProjectSettings.GetFontOptions) that PrintSettingsDialog and
/// PrintSettingsWindow hand to FontPicker.
/// </summary>
[Setting(Section = "FontOptions")]
public sealed class FontOptions : ConfigurableItem
{
    private TextStyle font = new TextStyle();

    [Setting(Key = "Font")]
    public TextStyle Font
    {
        get { return font; }
        set { font = value; }
    }
}
