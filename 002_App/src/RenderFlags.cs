using System;

/// <summary>
/// What a plot is drawn for: the screen, the printer, or only measuring its extent.
/// </summary>
[Flags]
public enum RenderFlags
{
    None = 0,
    Screen = 1,
    Print = 2,
    MeasureOnly = 4
}
