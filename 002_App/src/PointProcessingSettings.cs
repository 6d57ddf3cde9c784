/// <summary>
/// The point processing options of the user settings (ProjectSettings.GetPointProcessingSettings) that
/// Codec03 reads and writes: overwrite existing points and the meter, center and height forms.
/// </summary>
[Setting(apal = "PointProcessingSettings")]
public sealed class PointProcessingSettings : ConfigurableItem
{
    private bool overwriteExisting;
    private bool useMeterForm;
    private bool useCenterForm;
    private bool useHeightForm;

    [Setting(apan = "OverwriteExisting")]
    public bool OverwriteExisting
    {
        get { return overwriteExisting; }
        set { overwriteExisting = value; }
    }

    [Setting(apan = "UseMeterForm")]
    public bool UseMeterForm
    {
        get { return useMeterForm; }
        set { useMeterForm = value; }
    }

    [Setting(apan = "UseCenterForm")]
    public bool UseCenterForm
    {
        get { return useCenterForm; }
        set { useCenterForm = value; }
    }

    [Setting(apan = "UseHeightForm")]
    public bool UseHeightForm
    {
        get { return useHeightForm; }
        set { useHeightForm = value; }
    }
}
