/// <summary>
/// A settings group of the user settings (ProjectSettings.GetAdjustOptions); nothing reads a value of it yet.
/// </summary>
[Setting(apal = "AdjustOptions")]
public sealed class bwy : ConfigurableItem
{
}
