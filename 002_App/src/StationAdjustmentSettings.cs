/// <summary>
/// The station adjustment options of the user settings (ProjectSettings.GetAdjustmentSettings):
/// the transformation mode the station editor page shows (StationEditorPage), whether a point's
/// adjustment report is written as one compact block (GeometryValidator.ApplyAdjustment), and
/// whether the surveyor has confirmed the settings before measurements are pushed to a data
/// source (AdjustmentRunner2.PushMeasurementsToDataSource).
/// </summary>
[Setting(Section = "StationAdjustmentSettings")]
public sealed class StationAdjustmentSettings : ConfigurableItem
{
    private AdjustmentTool.AdjustmentMode transformMode;
    private bool compactReport;
    private bool settingConfirmed;

    [Setting(Key = "TransformMode")]
    public AdjustmentTool.AdjustmentMode TransformMode
    {
        get { return transformMode; }
        set { transformMode = value; }
    }

    [Setting(Key = "CompactReport")]
    public bool CompactReport
    {
        get { return compactReport; }
        set { compactReport = value; }
    }

    [Setting(Key = "SettingConfirmed")]
    public bool SettingConfirmed
    {
        get { return settingConfirmed; }
        set { settingConfirmed = value; }
    }
}
