/// <summary>
/// The stored label sets last chosen (ProjectSettings.GetStackSettings), read and written by
/// ListSelectionPage: one for coordinates and one for data sets.
/// </summary>
[Setting(Section = "StackSettings")]
public sealed class StackSettings : ConfigurableItem
{
    private string coordsStackName;
    private string dataStackName;

    [Setting(Key = "CoordsStackName")]
    public string CoordsStackName
    {
        get { return coordsStackName; }
        set { coordsStackName = value; }
    }

    [Setting(Key = "DataStackName")]
    public string DataStackName
    {
        get { return dataStackName; }
        set { dataStackName = value; }
    }
}
