// Members that callers use and the first commit's class lacks; each looks its resource up under its own
// name, no text is given here.
public sealed partial class LocalizedStrings
{
    public static string Export()
    {
        return GetResourceManager().GetString(nameof(Export), resourceCulture);
    }
    public static string GetLocalizedText047()
    {
        return GetResourceManager().GetString(nameof(GetLocalizedText047), resourceCulture);
    }
    public static string GetLocalizedText048()
    {
        return GetResourceManager().GetString(nameof(GetLocalizedText048), resourceCulture);
    }
    public static string GetLocalizedText049()
    {
        return GetResourceManager().GetString(nameof(GetLocalizedText049), resourceCulture);
    }
    public static string ImportToCartography()
    {
        return GetResourceManager().GetString(nameof(ImportToCartography), resourceCulture);
    }
    public static string Show()
    {
        return GetResourceManager().GetString(nameof(Show), resourceCulture);
    }
}
