/// <summary>
/// A settings group of the user settings (ProjectSettings.GetTransformOptions); nothing reads a value of it yet.
/// </summary>
[Setting(Section = "TransformOptions")]
public sealed class TransformOptions : ConfigurableItem
{
}
