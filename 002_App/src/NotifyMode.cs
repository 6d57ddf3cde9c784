/// <summary>
/// When listeners of a data source hear of a change: at once, later (collected), or as the last
/// change of a series (which also sends the collected ones).
/// </summary>
public enum NotifyMode
{
    Immediate = 0,
    Deferred,
    Final
}
