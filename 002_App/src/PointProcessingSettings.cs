/// <summary>
/// The point processing options of the user settings (ProjectSettings.GetPointProcessingSettings) that
/// Codec03 reads and writes: overwrite existing points and the meter, center and height forms.
/// </summary>
[Setting(Section = "PointProcessingSettings")]
public sealed class PointProcessingSettings : ConfigurableItem
{
    private bool overwriteExisting;
    private bool useMeterForm;
    private bool useCenterForm;
    private bool useHeightForm;

    [Setting(Key = "OverwriteExisting")]
    public bool OverwriteExisting
    {
        get { return overwriteExisting; }
        set { overwriteExisting = value; }
    }

    [Setting(Key = "UseMeterForm")]
    public bool UseMeterForm
    {
        get { return useMeterForm; }
        set { useMeterForm = value; }
    }

    [Setting(Key = "UseCenterForm")]
    public bool UseCenterForm
    {
        get { return useCenterForm; }
        set { useCenterForm = value; }
    }

    [Setting(Key = "UseHeightForm")]
    public bool UseHeightForm
    {
        get { return useHeightForm; }
        set { useHeightForm = value; }
    }
}
