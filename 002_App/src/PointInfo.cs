/*
 * Keeps a point's properties in private fields, each read and replaced through its own get/set
 * pair. No method checks, copies or converts anything. The arrays and attribute sets are passed by
 * reference both ways, so callers share them with this object.
 */
using Zalsatra.Core.BaseTypes;

/// <summary>
/// Point properties: type, precisions, origin, cadastre and zone
/// numbers, per-point flags, codes, labels and attributes.
/// </summary>
public sealed class PointInfo : PointRecord6
{
    private GPntType pointType;
    private GPntPrec pointPrec;
    private GPntOrigin pointOrigin;
    private GPntPrec heightPrec;
    private GCadastreNo cadastreNo;
    private GZoneNumber zpmzNo;
    private AttributeFlags sourceRef;
    /// <summary>
    /// The three arrays start with GPoint.ExtendedInfoCount elements each; the setters accept arrays of any
    /// length.
    /// </summary>
    private bool[] validFlags = new bool[GPoint.ExtendedInfoCount];
    private CategoryCode[] coordinates = new CategoryCode[GPoint.ExtendedInfoCount];
    private string[] labels = new string[GPoint.ExtendedInfoCount];
    /// <summary>
    /// Both attribute sets start as fresh instances, so their getters return non-null objects until
    /// a setter stores something else.
    /// </summary>
    private AttributeSet primaryAttributes = new AttributeSet();
    private AttributeSet secondaryAttributes = new AttributeSet();

    /// <summary>
    /// Fields without an initializer keep their type's default value until their setter is called.
    /// </summary>
    public PointInfo()
    {
    }

    // Valid flags.
    public bool[] GetValidFlags()
    {
        // Returns the stored array itself, not a copy, so a caller that writes to an element
        // changes this point's flags.
        return validFlags;
    }

    public void SetValidFlags(bool[] value)
    {
        // Stores the given reference as it is, with no null or length check. Later changes the
        // caller makes to that array show up here.
        validFlags = value;
    }

    // Codes.
    public CategoryCode[] GetCoordinates()
    {
        // Like the flags, this hands out the live array, so writes by the caller go straight into
        // this point's codes.
        return coordinates;
    }

    public void SetCoordinates(CategoryCode[] value)
    {
        coordinates = value;
    }

    // Labels.
    public string[] GetLabels()
    {
        return labels;
    }

    public void SetLabels(string[] value)
    {
        // Replaces the labels array by reference. Its length need not match the flags or codes
        // arrays.
        labels = value;
    }

    // Point type.
    public GPntType GetPointType()
    {
        return pointType;
    }

    public void SetPointType(GPntType value)
    {
        pointType = value;
    }

    // Point precision.
    public GPntPrec GetPrecision()
    {
        return pointPrec;
    }

    public void SetPrecision(GPntPrec value)
    {
        pointPrec = value;
    }

    // Point origin.
    public GPntOrigin GetOrigin()
    {
        return pointOrigin;
    }

    public void SetOrigin(GPntOrigin value)
    {
        pointOrigin = value;
    }

    // Height precision.
    public GPntPrec GetHeightPrecision()
    {
        return heightPrec;
    }

    public void SetHeightPrecision(GPntPrec value)
    {
        heightPrec = value;
    }

    // Cadastre number.
    public GCadastreNo GetCadastreNo()
    {
        return cadastreNo;
    }

    public void SetCadastreNo(GCadastreNo value)
    {
        cadastreNo = value;
    }

    // Zone number.
    public GZoneNumber GetZpmzNo()
    {
        return zpmzNo;
    }

    public void SetZpmzNo(GZoneNumber value)
    {
        zpmzNo = value;
    }

    // Source reference.
    public AttributeFlags GetSourceRef()
    {
        return sourceRef;
    }

    public void SetSourceRef(AttributeFlags value)
    {
        sourceRef = value;
    }

    // Primary attributes.
    public AttributeSet GetPrimaryAttributes()
    {
        return primaryAttributes;
    }

    public void SetPrimaryAttributes(AttributeSet value)
    {
        primaryAttributes = value;
    }

    // Secondary attributes.
    public AttributeSet GetSecondaryAttributes()
    {
        return secondaryAttributes;
    }

    public void SetSecondaryAttributes(AttributeSet value)
    {
        secondaryAttributes = value;
    }
}
