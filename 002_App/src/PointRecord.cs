/*
 * Mutable holder grouping a point with its geometries and related source, target, reference,
 * descriptor and attribute objects; the getters return the stored instances themselves.
 */
using Zalsatra.Core.BaseTypes;

public sealed class PointRecord
{
    /// <summary>
    /// Each record starts with its own default GPoint, so GetPoint returns a point unless SetPoint
    /// stores null.
    /// </summary>
    private GPoint point = new GPoint(GDataObject.CreationOptions.Default);
    /// <summary>
    /// Two slots, both null at first; SetGeometries can put an array of any length in their place.
    /// </summary>
    private GPntGeometry[] geometries = new GPntGeometry[2];
    /// <summary>
    /// Starts null, as do target, reference, descriptor and attributes, until set.
    /// </summary>
    private GeometryPoint source;
    private StationData target;
    private PointSample reference;
    private PointRecord2 descriptor;
    private TextGeometry attributes;
    public GPoint GetPoint()
    {
        return point;
    }
    public void SetPoint(GPoint value)
    {
        point = value;
    }
    public GPntGeometry[] GetGeometries()
    {
        return geometries;
    }
    public void SetGeometries(GPntGeometry[] value)
    {
        geometries = value;
    }
    public GeometryPoint GetSource()
    {
        return source;
    }
    public void SetSource(GeometryPoint value)
    {
        source = value;
    }
    public StationData GetTarget()
    {
        return target;
    }
    public void SetTarget(StationData value)
    {
        target = value;
    }
    public PointSample GetReference()
    {
        return reference;
    }
    public void SetReference(PointSample value)
    {
        reference = value;
    }
    public PointRecord2 GetDescriptor()
    {
        return descriptor;
    }
    public void SetDescriptor(PointRecord2 value)
    {
        descriptor = value;
    }
    public TextGeometry GetAttributes()
    {
        return attributes;
    }
    public void SetAttributes(TextGeometry value)
    {
        attributes = value;
    }
}
