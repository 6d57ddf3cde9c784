using System;

/// <summary>
/// Flags kept for each cell of a diagram table.
/// </summary>
[Flags]
public enum CellFlag
{
    None = 0
}
