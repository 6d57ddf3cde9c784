/// <summary>
/// The fonts of the user settings (ProjectSettings.GetFontSettings): the normal and subscript fonts of the
/// settings dialog, the plain-text and table fonts of ReportPaginator and the print and screen fonts of
/// PagePaginator's layout, and the editor font of ReportManagerPage (ProjectSettings.GetFonts). Stored as text through SymbolOptions.FormatTextStyle/ParseTextStyle, as every TextStyle setting.
/// </summary>
[Setting(Section = "FontSettings")]
public sealed class FontSettings : ConfigurableItem
{
    private TextStyle normalFont = new TextStyle();
    private TextStyle subscriptFont = new TextStyle();
    private TextStyle plainTextFont = new TextStyle();
    private TextStyle tableFont = new TextStyle();
    private TextStyle printFont = new TextStyle();
    private TextStyle screenFont = new TextStyle();
    private TextStyle editorFont = new TextStyle();

    [Setting(Key = "NormalFont")]
    public TextStyle NormalFont
    {
        get { return normalFont; }
        set { normalFont = value; }
    }

    [Setting(Key = "SubscriptFont")]
    public TextStyle SubscriptFont
    {
        get { return subscriptFont; }
        set { subscriptFont = value; }
    }

    [Setting(Key = "PlainTextFont")]
    public TextStyle PlainTextFont
    {
        get { return plainTextFont; }
        set { plainTextFont = value; }
    }

    [Setting(Key = "TableFont")]
    public TextStyle TableFont
    {
        get { return tableFont; }
        set { tableFont = value; }
    }

    [Setting(Key = "PrintFont")]
    public TextStyle PrintFont
    {
        get { return printFont; }
        set { printFont = value; }
    }

    [Setting(Key = "ScreenFont")]
    public TextStyle ScreenFont
    {
        get { return screenFont; }
        set { screenFont = value; }
    }

    [Setting(Key = "EditorFont")]
    public TextStyle EditorFont
    {
        get { return editorFont; }
        set { editorFont = value; }
    }
}
