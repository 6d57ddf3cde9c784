/// <summary>
/// The mouse tool of a plot view.
/// </summary>
public enum ToolMode
{
    Idle,
    Pan,
    ZoomIn,
    ZoomOut,
    ZoomWindow
}
