/// <summary>
/// The print options of the user settings (ProjectSettings.GetPrintOptions): print the selected points only.
/// </summary>
[Setting(apal = "PrintOptions")]
public sealed class RecDeviceSettings : ConfigurableItem
{
    private bool selectedOnly;
    [Setting(apan = "SelectedOnly")]
    public bool SelectedOnly
    {
        get { return selectedOnly; }
        set { selectedOnly = value; }
    }

    public bool GetSelectedOnly()
    {
        return SelectedOnly;
    }

    public void SetSelectedOnly(bool value)
    {
        SelectedOnly = value;
    }
}
