/// <summary>
/// The point numbering of the user settings (ProjectSettings.GetNumbering): whether numbers are complete
/// (one box in DataTypeEditor) or split into prefix and number.
/// </summary>
[Setting(Section = "Numbering")]
public sealed class NumberingSettings : ConfigurableItem
{
    private bool useCompleteNumber;

    [Setting(Key = "UseCompleteNumber")]
    public bool UseCompleteNumber
    {
        get { return useCompleteNumber; }
        set { useCompleteNumber = value; }
    }
}
