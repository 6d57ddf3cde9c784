/// <summary>
/// A settings group of the user settings (ProjectSettings.GetGraphSettings); nothing reads a value of it yet.
/// </summary>
[Setting(Section = "GraphSettings")]
public sealed class GraphSettings : ConfigurableItem
{
}
