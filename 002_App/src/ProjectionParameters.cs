/// <summary>
/// Mutable holder of projection and ellipsoid settings: public fields plus the Projection object
/// behind a getter and setter. The constructor sets scale to 1 and inverseFlattening to 297; every
/// other field starts at its type's default.
/// </summary>
public sealed class ProjectionParameters
{
    private Projection projection;

    public bool IsEnabled;

    public int zone;

    public int precision;

    public double semiMajorAxis;

    public double semiMinorAxis;

    public double eccentricity;

    public double inverseFlattening;

    public int code;

    public int index;

    public DiagramControl units;

    public double scale;

    public int order;

    public double easting;

    public double northing;

    public BoundingBox origin;

    public ProjectionParameters()
    {
        scale = 1d;
        inverseFlattening = 297d;
    }

    public Projection GetProjection()
    {
        return projection;
    }

    public void SetProjection(Projection value)
    {
        projection = value;
    }
}
