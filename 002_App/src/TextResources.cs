using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

// Written here: callers use this class and the first commit holds it nowhere. Its base name is the class's
// own name, and each member looks its resource up under its own name; no text is given here.
[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed class TextResources
{
    private static ResourceManager resourceManager;
    private static CultureInfo resourceCulture;

    internal TextResources()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(typeof(TextResources).FullName, typeof(TextResources).Assembly);
        }
        return resourceManager;
    }

    public static string CommentLabel()
    {
        return GetResourceManager().GetString(nameof(CommentLabel), resourceCulture);
    }

    public static string CoordinateSystemLabel()
    {
        return GetResourceManager().GetString(nameof(CoordinateSystemLabel), resourceCulture);
    }

    public static string CreateDateLabel()
    {
        return GetResourceManager().GetString(nameof(CreateDateLabel), resourceCulture);
    }

    public static string DataSourceLabel()
    {
        return GetResourceManager().GetString(nameof(DataSourceLabel), resourceCulture);
    }

    public static string DescriptionLabel()
    {
        return GetResourceManager().GetString(nameof(DescriptionLabel), resourceCulture);
    }

    public static string HeightSystemLabel()
    {
        return GetResourceManager().GetString(nameof(HeightSystemLabel), resourceCulture);
    }

    public static string InstrumentLabel()
    {
        return GetResourceManager().GetString(nameof(InstrumentLabel), resourceCulture);
    }

    public static string ObservationDateLabel()
    {
        return GetResourceManager().GetString(nameof(ObservationDateLabel), resourceCulture);
    }

    public static string ObservationTimeLabel()
    {
        return GetResourceManager().GetString(nameof(ObservationTimeLabel), resourceCulture);
    }

    public static string ObservationsHeader()
    {
        return GetResourceManager().GetString(nameof(ObservationsHeader), resourceCulture);
    }

    public static string ObservationsTitle()
    {
        return GetResourceManager().GetString(nameof(ObservationsTitle), resourceCulture);
    }

    public static string ObservedObjectLabel()
    {
        return GetResourceManager().GetString(nameof(ObservedObjectLabel), resourceCulture);
    }

    public static string ObserverLabel()
    {
        return GetResourceManager().GetString(nameof(ObserverLabel), resourceCulture);
    }

    public static string PointsHeader()
    {
        return GetResourceManager().GetString(nameof(PointsHeader), resourceCulture);
    }

    public static string PointsTitle()
    {
        return GetResourceManager().GetString(nameof(PointsTitle), resourceCulture);
    }

    public static string PressureLabel()
    {
        return GetResourceManager().GetString(nameof(PressureLabel), resourceCulture);
    }

    public static string ProjectLabel()
    {
        return GetResourceManager().GetString(nameof(ProjectLabel), resourceCulture);
    }

    public static string ScaleFactorLabel()
    {
        return GetResourceManager().GetString(nameof(ScaleFactorLabel), resourceCulture);
    }

    public static string TemperatureLabel()
    {
        return GetResourceManager().GetString(nameof(TemperatureLabel), resourceCulture);
    }
}
