/// <summary>
/// How a key event (KeyBinding2, BuildNode) was given: with which modifier keys held, or by which
/// confirming action. None (0) is the plain key, which BuildNode.GetFlags reads as key-only. The
/// confirmation of a page (its OK or Process button) is Confirm, which the pages also test as Alt
/// (Codec28), Enter (the orthogonal measuring task's batch mode) and Control (the polar task's
/// batch mode, AngleMeasurePage's active option). Nothing reads the numbers but None's 0.
/// </summary>
public enum Modifiers2
{
    None = 0,
    Shift,
    Confirm,
    Explicit,
    Alt = Confirm,
    Enter = Confirm,
    Control = Confirm,
}
