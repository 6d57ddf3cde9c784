/// <summary>
/// How a command descriptor's text is attached to its control as a tool tip. Some views write
/// it as AttachedProperties.AttachMode: the same modes.
/// </summary>
public sealed partial class ToolTipHelper
{
    public enum BindingMode
    {
        None = 0,
        No = None,
        USE_NONE = None,
        Default = 1,
        DEFAULT = Default,
        Normal = 2,
        Standard = 3,
        Self = 4,
        Children = 5,
        Absolute = 6,
        Content = 7,
        ALWAYS = 8,
        Extended = 9,
        OneWay = 10,
        Toggle = 11,
        ToolTip = 12,
        VisualObject = 13,
        Alternate = 14,
        Date = 15,
        akk = 16,
        ekr = 17
    }
}
