using System;

public sealed partial class GeometryPoint
{
    /// <summary>
    /// What the label of a point shows besides its id: its dimension.
    /// </summary>
    [Flags]
    public enum LabelFlag
    {
        None = 0,
        ShowDimension = 1 << 0
    }
}
