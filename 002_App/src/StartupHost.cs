/// <summary>
/// Declares no members, so it behaves exactly as InputTextBox does.
/// </summary>
public sealed class StartupHost : InputTextBox
{
}
