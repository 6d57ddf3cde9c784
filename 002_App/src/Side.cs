/// <summary>
/// The four sides of a rectangle, from Left (0) to Bottom (3), in clockwise order starting at the
/// left.
/// </summary>
public enum Side {
    Left,
    Top,
    Right,
    Bottom
}
