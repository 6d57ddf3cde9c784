public static partial class AppHelpers
{
    /// <summary>
    /// The layer a form's views are drawn on (SetLayerPriority): High and Normal set the views'
    /// z-index, every other priority leaves it as it is.
    /// </summary>
    public enum LayerPriority
    {
        Default,
        Normal,
        High,
        Top,
        Foreground,
        Advance,
        FullWindow,
        ModalOnly,
        Primary,
    }
}
