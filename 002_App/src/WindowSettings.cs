/// <summary>
/// The window options of the user settings (ProjectSettings.GetWindowSettings). The main window saves
/// the group on closing; no caller reads a member of it yet.
/// </summary>
[Setting(Section = "WindowSettings")]
public sealed class WindowSettings : ConfigurableItem
{
}
