/// <summary>
/// A settings group of the user settings (ProjectSettings.GetMapOptions); nothing reads a value of it yet.
/// </summary>
[Setting(Section = "MapOptions")]
public sealed class PrintOptions : ConfigurableItem
{
}
