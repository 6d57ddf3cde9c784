/// <summary>
/// The kinds of levelling line, kept apart from the command so the types that only pass them on
/// need not wait for it.
/// </summary>
public sealed partial class LevelingCommand
{
    /// <summary>
    /// Kind of a levelling line and the state of its closure.
    /// </summary>
    public enum LineStyle
    {
        None,
        Observations,
        Intersection,
        HeightTransfer,
        Closed,
        Connected,
        NotOk,
        LNotOk,
        XNotOk,
    }
}
