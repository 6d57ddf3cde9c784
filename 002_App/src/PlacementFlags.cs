using System;

/// <summary>
/// How a drawn element may be placed (TextElement.GetPlacement): a locked element keeps its place,
/// so the session does not offer it for editing (MessageDialogs.Accepts).
/// </summary>
[Flags]
public enum PlacementFlags
{
    None = 0,
    Locked = 1,
}
