using Zalsatra.Core.BaseTypes;

/// <summary>
/// A named instrument/station setup as ProjectStore saves and loads it (three settings keys per
/// name): the orientation, the angle and distance tolerances, two sets of standard errors (read as
/// the distance and the angle set) and the centering/targeting accuracies of distances and angles.
/// The measurement grouper (DrawContext.GetStationSetup/GetToleranceSettings) and the station reports read the
/// same object.
/// </summary>
public sealed class StationSetup
{
    private string name = string.Empty;
    private GAngle orientation;
    private double angleTolerance;
    private double distanceTolerance;
    private StandardErrorSet distanceStats = new StandardErrorSet();
    private StandardErrorSet angleStats = new StandardErrorSet();
    private readonly StandardErrorSet distanceAccuracy = new StandardErrorSet();
    private readonly StandardErrorSet angleAccuracy = new StandardErrorSet();

    public StationSetup()
    {
    }

    public string Name() { return name; }
    public void SetName(string value) { name = value; }

    public GAngle Orientation() { return orientation; }
    public void SetOrientation(GAngle value) { orientation = value; }

    public double AngleTolerance() { return angleTolerance; }
    public void SetAngleTolerance(double value) { angleTolerance = value; }

    public double DistanceTolerance() { return distanceTolerance; }
    public void SetDistanceTolerance(double value) { distanceTolerance = value; }

    /// <summary>The standard errors saved under the first lookup key.</summary>
    public StandardErrorSet DistanceStats() { return distanceStats; }
    public void SetDistanceStats(StandardErrorSet value) { distanceStats = value; }

    /// <summary>The standard errors saved under the second lookup key.</summary>
    public StandardErrorSet AngleStats() { return angleStats; }
    public void SetAngleStats(StandardErrorSet value) { angleStats = value; }

    /// <summary>Centering and targeting accuracy of distances (saved under the third key).</summary>
    public StandardErrorSet DistanceAccuracy() { return distanceAccuracy; }

    /// <summary>Centering and targeting accuracy of angles (saved under the third key).</summary>
    public StandardErrorSet AngleAccuracy() { return angleAccuracy; }

    /// <summary>
    /// What ValidateCalculation checks: None checks every set.
    /// </summary>
    [System.Flags]
    public enum ValidationOptions
    {
        None = 0,
    }

    /// <summary>
    /// True when the standard-error sets the station calculations classify against (face merge,
    /// averaging: StationCalculator) are valid: the two sets of standard errors and the distance
    /// accuracies.
    /// </summary>
    public bool ValidateCalculation(ValidationOptions options)
    {
        return DistanceStats().IsValid() && AngleStats().IsValid() && DistanceAccuracy().IsValid();
    }
}
