using System;

/// <summary>
/// How AppHelpers' selection frame is drawn: outside the element by default, Inside draws it within
/// the element's edge.
/// </summary>
[Flags]
public enum AdornerStyle
{
    Default = 0,
    Inside = 1,
}
