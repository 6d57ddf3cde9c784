using Zalsatra.Core.BaseTypes;

/// <summary>
/// The two points of one leg that the point input page compares (TraverseProcessor.CalculateLeg):
/// the start point, read as the tested point, and the end point, read as its reference. The page
/// reads both into the points held here.
/// </summary>
public sealed class LegPoints
{
    private GPoint startPoint = new GPoint(GDataObject.CreationOptions.None);
    private GPoint endPoint = new GPoint(GDataObject.CreationOptions.None);

    public GPoint GetStartPoint()
    {
        return startPoint;
    }

    public void SetStartPoint(GPoint value)
    {
        startPoint = value;
    }

    public GPoint GetEndPoint()
    {
        return endPoint;
    }

    public void SetEndPoint(GPoint value)
    {
        endPoint = value;
    }
}
