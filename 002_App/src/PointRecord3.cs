/// <summary>
/// Two plain data holders. PointRecord3 stores a point geometry with a hidden flag, a distance, an
/// offset and an attribute interval, and formats its distance through ReportBuilder2.FormatNumber;
/// PageMargins stores a page size and four margins. Neither class validates or derives values, so
/// each getter returns what was last set or the field's initial value.
/// </summary>
internal class PointRecord3
{
    private bool hidden;
    private Zalsatra.Core.BaseTypes.GPntGeometry geometry;
    private double distance;
    private double offset;
    /// <summary>
    /// Starts as a new instance, so GetAttributes returns a non-null value until SetAttributes is
    /// given null.
    /// </summary>
    private SigmaInterval attributes = new SigmaInterval();

    public PointRecord3()
    {
    }

    public bool IsHidden()
    {
        return this.hidden;
    }

    public void SetHidden(bool value)
    {
        this.hidden = value;
    }

    internal Zalsatra.Core.BaseTypes.GPntGeometry GetGeometry()
    {
        return this.geometry;
    }

    internal void SetGeometry(Zalsatra.Core.BaseTypes.GPntGeometry value)
    {
        this.geometry = value;
    }

    public SigmaInterval GetAttributes()
    {
        return this.attributes;
    }

    public void SetAttributes(SigmaInterval value)
    {
        this.attributes = value;
    }

    public double GetDistance()
    {
        return this.distance;
    }

    public void SetDistance(double value)
    {
        this.distance = value;
    }

    public string FormatDistance()
    {
        return ReportBuilder2.FormatNumber(this.GetDistance());
    }

    public double GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(double value)
    {
        this.offset = value;
    }
}
/// <summary>
/// Each margin starts at 15.0, while the size starts as the default Size with zero width and
/// height.
/// </summary>
public sealed class PageMargins
{
    private System.Windows.Size size;
    private double left = 15.0;
    private double top = 15.0;
    private double right = 15.0;
    private double bottom = 15.0;

    public PageMargins()
    {
    }

    public System.Windows.Size GetSize()
    {
        return this.size;
    }

    public void SetSize(System.Windows.Size value)
    {
        this.size = value;
    }

    public double GetLeft()
    {
        return this.left;
    }

    public void SetLeft(double value)
    {
        this.left = value;
    }

    public double GetTop()
    {
        return this.top;
    }

    public void SetTop(double value)
    {
        this.top = value;
    }

    public double GetRight()
    {
        return this.right;
    }

    public void SetRight(double value)
    {
        this.right = value;
    }

    public double GetBottom()
    {
        return this.bottom;
    }

    public void SetBottom(double value)
    {
        this.bottom = value;
    }
}
