/// <summary>
/// A settings group of the user settings (ProjectSettings.GetStationOptions); nothing reads a value of it yet.
/// </summary>
[Setting(Section = "StationOptions")]
public sealed class StationOptions : ConfigurableItem
{
}
