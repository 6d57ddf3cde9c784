/// <summary>
/// Snapshot of a position.
/// </summary>
public sealed class CoordinateSnapshot
{
    /// <summary>
    /// False by default, so a fresh snapshot reads as invalid with zero coordinates and heading.
    /// </summary>
    private bool isValid;
    /// <summary>
    /// The unit of the timestamp is not fixed here; callers must agree on it.
    /// </summary>
    private long timestamp;
    private double x;
    private double y;
    private double z;
    private double heading;

    /// <summary>
    /// The constructor.
    /// </summary>
    public CoordinateSnapshot()
    {
    }

    /// <summary>
    /// Is the snapshot valid?
    /// </summary>
    /// <returns>True, if it is.</returns>
    public bool GetIsValid()
    {
        return this.isValid;
    }

    /// <summary>
    /// Sets whether the snapshot is valid.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetIsValid(bool value)
    {
        // Nothing else sets validity; the setters for the coordinates leave it unchanged.
        this.isValid = value;
    }

    /// <summary>
    /// Gets the timestamp.
    /// </summary>
    /// <returns>The timestamp.</returns>
    public long GetTimestamp()
    {
        return this.timestamp;
    }

    /// <summary>
    /// Sets the timestamp.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetTimestamp(long value)
    {
        this.timestamp = value;
    }

    /// <summary>
    /// Gets the X.
    /// </summary>
    /// <returns>The X.</returns>
    public double GetX()
    {
        return this.x;
    }

    /// <summary>
    /// Sets the X.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetX(double value)
    {
        this.x = value;
    }

    /// <summary>
    /// Gets the Y.
    /// </summary>
    /// <returns>The Y.</returns>
    public double GetY()
    {
        return this.y;
    }

    /// <summary>
    /// Sets the Y.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetY(double value)
    {
        this.y = value;
    }

    /// <summary>
    /// Gets the Z.
    /// </summary>
    /// <returns>The Z.</returns>
    public double GetZ()
    {
        return this.z;
    }

    /// <summary>
    /// Sets the Z.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetZ(double value)
    {
        this.z = value;
    }

    /// <summary>
    /// Gets the heading.
    /// </summary>
    /// <returns>The heading.</returns>
    public double GetHeading()
    {
        return this.heading;
    }

    /// <summary>
    /// Sets the heading.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetHeading(double value)
    {
        // Stored as given; no range or unit is imposed.
        this.heading = value;
    }
}
