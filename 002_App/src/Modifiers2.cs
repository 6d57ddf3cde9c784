/// <summary>
/// How a key event (KeyBinding2, BuildNode) was given: with which modifier keys held, or by which
/// confirming action. None (0) is the plain key, which BuildNode.GetFlags reads as key-only.
/// </summary>
public enum Modifiers2
{
    None = 0,
    Shift,
    Control,
    Alt,
    Enter,
    Confirm,
    Explicit,
}
