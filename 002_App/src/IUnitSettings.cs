/// <summary>
/// Display and unit settings are read-only here; there are no setters.
/// </summary>
public interface IUnitSettings {
    bool IsEnabled();
    AngleUnit AngleUnit();
    AngleUnit DirectionUnit();
    DistanceUnit DistanceUnit();
    double Scale();
    bool ShowGrid();
    bool ShowLabels();
    bool ShowAxes();
    bool AutoUpdate();
    bool UseDefault();
    /// <summary>Another name the callers use for IsEnabled (a licence/setting that is active).</summary>
    bool IsActive() => IsEnabled();
}
