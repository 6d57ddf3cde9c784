/// <summary>
/// Which instrument's layout a polar measurement dialog shows.
/// </summary>
public enum DisplayMode
{
    TotalStation,
    Geodimeter
}
