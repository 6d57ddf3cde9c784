/// <summary>
/// Where the viewer places an item's label and with which line style: the vertical alignment (TOP,
/// CENTRAL, BOTTOM, NO_VER_ALIGN as the viewer's command text names them), automatic or manual placement, and line styles.
/// </summary>
public enum LabelPlacement
{
    Default,
    None,
    Center,
    Auto,
    Middle,
    Below,
    Above,
    LineStyle_Solid,
    LineStyle_Dash,
    Dashed,
    AUTOMATIC,
    MANUAL,
    TOP,
    CENTRAL,
    BOTTOM,
    NO_VER_ALIGN,
    Overshadowed,
    Solid,
}
