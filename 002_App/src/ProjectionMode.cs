/// <summary>
/// Whether the station is shown in the drawing (the StationDisplay setting).
/// </summary>
public enum ProjectionMode
{
    Hidden,
    Visible,
}
