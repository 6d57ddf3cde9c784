using System.Globalization;

/// <summary>
/// Texts of the views (captions and column headers), read from the resources that ResourceStrings4 opens. Each text is
/// read under its accessor's name, as the strongly typed resource builder names them.
/// </summary>
public sealed class LocalizedStrings5
{
    internal LocalizedStrings5()
    {
    }

    private static string GetText(string name)
    {
        return ResourceStrings4.GetResourceManager().GetString(name, ResourceStrings4.GetResourceCulture());
    }
    public static string CoordinatesOnlyText => GetText(nameof(CoordinatesOnlyText));
    public static string dje_zG5BD2373S2FJCYX4UHTXS_ejd => GetText(nameof(dje_zG5BD2373S2FJCYX4UHTXS_ejd));
    public static string dje_zUQLWSS8Q27NE79BVLSS9J57A7W3A_ejd => GetText(nameof(dje_zUQLWSS8Q27NE79BVLSS9J57A7W3A_ejd));
    public static string DatumColumns() => GetText(nameof(DatumColumns));
    public static string GroupColumns() => GetText(nameof(GroupColumns));
    public static string GroupGridColumns() => GetText(nameof(GroupGridColumns));
    public static string HeaderColumns() => GetText(nameof(HeaderColumns));
    public static string MeasurementsText() => GetText(nameof(MeasurementsText));
    public static string NothingToRestore() => GetText(nameof(NothingToRestore));
    public static string PlotTitle() => GetText(nameof(PlotTitle));
    public static string PointGridColumns() => GetText(nameof(PointGridColumns));
    public static string PrecisionColumns() => GetText(nameof(PrecisionColumns));
    public static string ToleranceChoices() => GetText(nameof(ToleranceChoices));
    public static string TypeColumns() => GetText(nameof(TypeColumns));
    public static string ViewTitle() => GetText(nameof(ViewTitle));
    public static string almy() => GetText(nameof(almy));
    public static string almz() => GetText(nameof(almz));
    public static string alna() => GetText(nameof(alna));
    public static string alnc() => GetText(nameof(alnc));
    public static string alne() => GetText(nameof(alne));
}
