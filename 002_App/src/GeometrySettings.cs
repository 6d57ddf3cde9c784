/// <summary>
/// The geometry options of the user settings (ProjectSettings.GetGeometrySettings) that GeometryEditorWindow
/// reads and writes: whether fixed points are left out.
/// </summary>
[Setting(Section = "GeometrySettings")]
public sealed class GeometrySettings : ConfigurableItem
{
    private bool excludeFixedPoints;

    [Setting(Key = "ExcludeFixedPoints")]
    public bool ExcludeFixedPoints
    {
        get { return excludeFixedPoints; }
        set { excludeFixedPoints = value; }
    }
}
