/// <summary>
/// Levelling settings stored in the configuration file
/// </summary>
[Setting(FileName = "Levelling.ini", Section = "Settings")]
public sealed class LevellingSettings : ConfigurableItem
{
    /// <summary>
    /// Defaults are four height decimals and font size 8. They apply until the configuration file
    /// supplies values.
    /// </summary>
    private int m_heightDecimalPlaces = 4;
    private int m_fontSize = 8;
    private string m_tolerationFormula = GetDefaultTolerationFormula();
    /// <summary>
    /// This field is public and has no Setting key, so it is not read from or written to
    /// Levelling.ini.
    /// </summary>
    public double scaleFactor = 1d;

    public LevellingSettings(SyncService service) : base(service)
    {
    }

    /// <summary>
    /// The toleration formula the settings start with; the levelling settings page (ResultPage)
    /// puts it back when its field was left empty.
    /// </summary>
    public static string GetDefaultTolerationFormula()
    {
        return CacheDecoder.LookupString(1405796564);
    }

    [Setting(Key = "HeightDecimalPlaces")]
    public int HeightDecimalPlaces
    {
        get { return m_heightDecimalPlaces; }
        set { m_heightDecimalPlaces = value; }
    }

    [Setting(Key = "FontSize")]
    public int FontSize
    {
        get { return m_fontSize; }
        set { m_fontSize = value; }
    }

    [Setting(Key = "TolerationFormula")]
    public string TolerationFormula
    {
        get { return m_tolerationFormula; }
        set { m_tolerationFormula = value; }
    }
}
