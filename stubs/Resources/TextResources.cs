/// <summary>
/// Stand-in for the titles and labels of the point and observation export and the topology check report
/// (TextResources), whose texts are not part of the code: like the hidden-string stand-ins, each entry
/// returns its own resource name.
/// </summary>
public static class TextResources
{
    public static string CommentLabel() { return nameof(CommentLabel); }
    public static string CoordinateSystemLabel() { return nameof(CoordinateSystemLabel); }
    public static string CreateDateLabel() { return nameof(CreateDateLabel); }
    public static string DataSourceLabel() { return nameof(DataSourceLabel); }
    public static string DescriptionLabel() { return nameof(DescriptionLabel); }
    public static string HeightSystemLabel() { return nameof(HeightSystemLabel); }
    public static string InstrumentLabel() { return nameof(InstrumentLabel); }
    public static string ObservationDateLabel() { return nameof(ObservationDateLabel); }
    public static string ObservationTimeLabel() { return nameof(ObservationTimeLabel); }
    public static string ObservationsHeader() { return nameof(ObservationsHeader); }
    public static string ObservationsTitle() { return nameof(ObservationsTitle); }
    public static string ObservedObjectLabel() { return nameof(ObservedObjectLabel); }
    public static string ObserverLabel() { return nameof(ObserverLabel); }
    public static string PointsHeader() { return nameof(PointsHeader); }
    public static string PointsTitle() { return nameof(PointsTitle); }
    public static string PressureLabel() { return nameof(PressureLabel); }
    public static string ProjectLabel() { return nameof(ProjectLabel); }
    public static string ScaleFactorLabel() { return nameof(ScaleFactorLabel); }
    public static string TemperatureLabel() { return nameof(TemperatureLabel); }
}
