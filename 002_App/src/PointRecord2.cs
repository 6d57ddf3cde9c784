using Zalsatra.Core.BaseTypes;

/// <summary>
/// The circle part of a viewer drawing record (PointRecord.GetDescriptor): its centre point and the
/// two numbers read after the centre from a drawing line (ViewerCommands).
/// </summary>
public sealed class PointRecord2
{
    /// <summary>
    /// Labels of the circle: ShowLabel shows its length label.
    /// </summary>
    [System.Flags]
    public enum ArcFlag
    {
        None = 0,
        ShowLabel = 1
    }

    private GPoint point = new GPoint(GDataObject.CreationOptions.None);
    private double easting;
    private double northing;
    private ArcFlag kind;

    public GPoint Point()
    {
        return point;
    }

    public void SetPoint(GPoint value)
    {
        point = value;
    }

    public double Easting()
    {
        return easting;
    }

    public void SetEasting(double value)
    {
        easting = value;
    }

    public double Northing()
    {
        return northing;
    }

    public void SetNorthing(double value)
    {
        northing = value;
    }

    public ArcFlag Kind()
    {
        return kind;
    }

    public void SetKind(ArcFlag value)
    {
        kind = value;
    }
}
