/// <summary>
/// A settings group of the user settings (ProjectSettings.GetMapOptions); nothing reads a value of it yet.
/// </summary>
[Setting(apal = "MapOptions")]
public sealed class PrintOptions : ConfigurableItem
{
}
