/// <summary>
/// Axis-aligned rectangle held as mutable public fields for its minimum and maximum X and Y; as a
/// struct it is copied on assignment.
/// </summary>
public struct BoundingBox {
    #region Fields
    public double MinX;
    public double MinY;
    public double MaxX;
    public double MaxY;
    #endregion
}
