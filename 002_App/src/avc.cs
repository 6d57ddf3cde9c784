/// <summary>
/// A settings group of the user settings (ProjectSettings.GetSymbolOptions); nothing reads a value of it yet.
/// </summary>
[Setting(apal = "SymbolOptions")]
public sealed class avc : ConfigurableItem
{
}
