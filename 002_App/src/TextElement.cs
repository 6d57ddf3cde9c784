/// <summary>
/// A status entry holding text lines; a child gives back its parent's document, so the whole chain
/// shares one status.
/// </summary>
public class TextElement : IStatusSource
{
    public static readonly TextElement Empty;
    private TextElement parent;
    private DocumentHandle content;
    private PlacementFlags placement;
    private string text;
    private System.Collections.Generic.List<ItemBinding> lines;
    private bool dirty;
    public TextElement()
    {
        SetContent(new DocumentHandle());
    }

    public TextElement(string text) : this()
    {
        SetText(text);
    }

    public TextElement GetParent()
    {
        return this.parent;
    }

    public void SetParent(TextElement value)
    {
        this.parent = value;
    }

    public DocumentHandle GetStatus()
    {
        // Follows the parent chain to the root; a cycle in the parents would recurse without end.
        if (GetParent() != null)
        {
            return GetParent().GetStatus();
        }

        if (this.content == null)
        {
            this.content = new DocumentHandle();
        }

        return this.content;
    }

    public void SetContent(DocumentHandle value)
    {
        this.content = value;
    }

    public PlacementFlags GetPlacement()
    {
        return this.placement;
    }

    public void SetPlacement(PlacementFlags value)
    {
        this.placement = value;
    }

    public string GetStatusText()
    {
        return this.text;
    }

    public void SetText(string value)
    {
        this.text = value;
    }

    public System.Collections.Generic.List<ItemBinding> GetLines()
    {
        if (this.lines == null)
        {
            this.lines = new System.Collections.Generic.List<ItemBinding>();
        }

        return this.lines;
    }

    public bool IsDirty()
    {
        return this.dirty;
    }

    public void SetDirty(bool value)
    {
        this.dirty = value;
    }

    /// <summary>
    /// Dropping the list instead of clearing it lets GetLines build a new one, so lists handed out
    /// earlier keep their old lines.
    /// </summary>
    public void ClearState()
    {
        lines = null;
        SetDirty(false);
    }

    public void AddLine(ItemBinding line)
    {
        this.GetLines().Add(line);
    }

    public void FlagLastLine()
    {
        if (this.GetLines().Count > 0)
        {
            ItemBinding lastLine = this.GetLines()[this.GetLines().Count - 1];
            // Only the current last line is tagged; lines added later do not move the tag.
            lastLine.SetOwner(lastLine.GetOwner() | OwnerKind.Last);
        }
    }

    public void AddLine(string text, ItemBinding.PointKind kind)
    {
        // Null text is ignored, but an empty string is still added as a line.
        if (text != null)
        {
            ItemBinding line = new ItemBinding(text, kind);
            this.AddLine(line);
        }
    }

    public string JoinLines(ItemBinding.PointKind kind)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        foreach (ItemBinding line in this.GetLines())
        {
            // A line is included when any bit of its binding overlaps the given kind; each
            // included tag is followed by the line-break string.
            if ((line.GetBinding() & kind) != 0)
            {
                builder.Append(line.GetTag());
                builder.Append(CacheDecoder.LookupString(1405699715));
            }
        }

        return builder.ToString();
    }

    public override string ToString()
    {
        return this.GetStatus().ToString();
    }
}
