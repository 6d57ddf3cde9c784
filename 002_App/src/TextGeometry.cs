using Zalsatra.Core.BaseTypes;

/// <summary>
/// The text part of a viewer drawing record (PointRecord.GetAttributes): the anchor point, the text
/// and how it is placed (ViewerCommands).
/// </summary>
public sealed class TextGeometry
{
    /// <summary>
    /// Placement of the text: MINHOR a horizontal text, Legend a text of the legend.
    /// </summary>
    [System.Flags]
    public enum ItemFlag
    {
        None = 0,
        MINHOR = 1,
        Legend = 2
    }

    private GPoint anchor = new GPoint(GDataObject.CreationOptions.None);
    private int legendIndex;
    private string text;
    private ItemFlag flag;

    public GPoint GetAnchor()
    {
        return anchor;
    }

    public void SetAnchor(GPoint value)
    {
        anchor = value;
    }

    /// <summary>
    /// The place of a legend text among the legend's texts (0, 1, 2, ...); the viewer spaces them
    /// by it.
    /// </summary>
    public int GetLegendIndex()
    {
        return legendIndex;
    }

    public void SetLegendIndex(int value)
    {
        legendIndex = value;
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public ItemFlag GetFlag()
    {
        return flag;
    }

    public void SetFlag(ItemFlag value)
    {
        flag = value;
    }
}
