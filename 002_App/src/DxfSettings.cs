/// <summary>
/// A settings group of the user settings (ProjectSettings.GetDxfSettings); nothing reads a value of it yet.
/// </summary>
[Setting(apal = "DxfSettings")]
public sealed class DxfSettings : ConfigurableItem
{
}
