/*
 * Shows a distance as text. The caption comes from a fixed lookup, and SetDistance formats the
 * value with the formatter taken once per instance, displays it, then keeps the distance.
 */
using Zalsatra.Core.BaseTypes;

#pragma warning disable CS1591
public class DistanceEditor : DefaultPlaceholder
{
    private GDistance myDistance;
    private ValueFormatter myFormatter = GeometryFactory.GetFormatter();

    public DistanceEditor()
    {
        Caption = CacheDecoder.LookupString(1405758550);
    }

    public void SetDistance(GDistance distance)
    {
        SetText(myFormatter.Format(distance));
        myDistance = distance;
    }
} // of class 'DistanceEditor'
