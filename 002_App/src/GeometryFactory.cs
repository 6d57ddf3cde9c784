/// <summary>
/// The program's value formatters, built from the user's format settings
/// (AppHost.GetFormatSettings): one shared formatter that the views and reports format and parse
/// with, made on first use and dropped by ReleaseAll, and new formatters for callers that change
/// their own copy. The callers name the shared formatter in many ways; every getter below is that
/// one formatter, every Create* a new one.
/// </summary>
public static class GeometryFactory
{
    private static ValueFormatter shared;

    /// <summary>
    /// (Re)builds the shared formatter from the current format settings.
    /// </summary>
    public static void Initialize()
    {
        ReleaseAll();
        shared = CreateFormatter();
    }

    public static void ReleaseAll()
    {
        if (shared != null)
        {
            shared.Dispose();
            shared = null;
        }
    }

    public static ValueFormatter GetFormatter()
    {
        if (shared == null)
        {
            shared = CreateFormatter();
        }
        return shared;
    }

    public static ValueFormatter CreateFormatter()
    {
        return new ValueFormatter(AppHost.GetFormatSettings());
    }

    public static ValueFormatter CreatePrimaryFormatter() => CreateFormatter();
    public static ValueFormatter CreateSecondaryFormatter() => CreateFormatter();
    public static ValueFormatter CreateValueFormatter() => CreateFormatter();

    public static ValueFormatter GetDefaultFormatter() => GetFormatter();
    public static ValueFormatter GetDefault() => GetFormatter();
    public static ValueFormatter GetInstance() => GetFormatter();
    public static ValueFormatter GetMeasureKind() => GetFormatter();
    public static ValueFormatter GetDisplayFormatter() => GetFormatter();
    public static ValueFormatter GetClipboardFormatter() => GetFormatter();
    public static ValueFormatter GetCoordinateFormatter() => GetFormatter();
    public static ValueFormatter GetHeightFormatter() => GetFormatter();
    public static ValueFormatter GetNumberFormatter() => GetFormatter();
    public static ValueFormatter GetInputFormatter() => GetFormatter();
    public static ValueFormatter GetOutputFormatter() => GetFormatter();
    public static ValueFormatter GetPointFormatter() => GetFormatter();
    public static ValueFormatter GetPointIdFormatter() => GetFormatter();
    public static ValueFormatter GetFormatterA() => GetFormatter();
    public static ValueFormatter GetFormatterB() => GetFormatter();
    public static ValueFormatter GetFormatterC() => GetFormatter();

    /// <summary>
    /// The display settings (digits, units) of the shared formatter.
    /// </summary>
    public static MeasurementSettings GetSettings() => GetFormatter().GetDisplaySettings();
}
