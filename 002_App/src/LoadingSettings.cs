/// <summary>
/// The loading options of the user settings (ProjectSettings.GetLoadingSettings): whether CacheableSource
/// checks the active geometries when a source has no selection flag of its own.
/// </summary>
[Setting(Section = "LoadingSettings")]
public sealed class LoadingSettings : ConfigurableItem
{
    private bool checkActiveGeometries;

    [Setting(Key = "CheckActiveGeometries")]
    public bool CheckActiveGeometries
    {
        get { return checkActiveGeometries; }
        set { checkActiveGeometries = value; }
    }
}
