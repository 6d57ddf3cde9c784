using System;

/// <summary>
/// How a cell of a sheet is styled; None leaves the plain style.
/// </summary>
[Flags]
public enum StyleOptions
{
    None = 0
}
