/// <summary>
/// The kinds and drawing attributes of the items that ViewerCommands hands to the graphics viewer.
/// </summary>
public static partial class ViewerCommands
{
    /// <summary>
    /// The kind of item a drawing request adds (BuildRequest reads it from the command name).
    /// </summary>
    public enum ObjectKind
    {
        None,
        Point,
        Line,
        Arc,
        Circle,
        Ellipse,
        Vector,
        Text,
        MinHorParam,
    }

    /// <summary>
    /// How the viewer draws an item: its text alignment (LEFT, CENTER, RIGHT, JUSTIFY, NO_JUST as the
    /// viewer's command text names them) and the drawing style or priority callers pick for it.
    /// PlotCanvas takes the value as the item's layer, one of its five pen colours: the command
    /// text's five words are the layers 0 to 4.
    /// </summary>
    public enum LabelAlignment
    {
        Default,
        None,
        Center,
        Highlight,
        Reference,
        Result,
        Normal,
        Alternate,
        Primary,
        Secondary,
        Right,
        Start,
        Middle,
        Background,
        Left,
        Auto,
        Connector,
        Selected,
        Pri_Action,
        Pri_Frame,
        Pri_Line,
        Horizontal,
        Parallel,
        green,
        blue,
        red,
        DISPLAY_AFTER_NEW_LABEL,
        LINE_THROUGH_POINT,
        Highlighted,
        LEFT = 0,
        CENTER = 1,
        RIGHT = 2,
        JUSTIFY = 3,
        NO_JUST = 4,
        ByUserRequest,
        HighPriority,
        SnappedPointLowPriority,
        End,
        Ellipse,
        Line,
    }

    /// <summary>
    /// Where the viewer places an item's label and with which line style: the vertical alignment (TOP,
    /// CENTRAL, BOTTOM, NO_VER_ALIGN as the command text names them), automatic or manual placement, line styles.
    /// PlotCanvas takes the value as the item's line style, one of four: the command text's four words
    /// are the styles 0 to 3.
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
        TOP = 0,
        CENTRAL = 1,
        BOTTOM = 2,
        NO_VER_ALIGN = 3,
        Overshadowed,
        Solid,
    }

    /// <summary>
    /// The symbol a point is drawn with in the viewer.
    /// </summary>
    public enum MarkerShape
    {
        Dot,
        Cross,
        SmallCross,
        LargeCross,
        DiagonalCross,
        SmallDiagonalCross,
        Circle,
        Square,
        Hidden,
    }
}
