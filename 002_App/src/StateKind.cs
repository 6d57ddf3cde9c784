/// <summary>
/// State of a result. A fresh result is Unset; the worse a state, the lower its value, because
/// ResultState.MergeState keeps the lower of two states: a point beyond the second limit (rejected,
/// an error) is below one beyond the first limit (warning), which is below one within both
/// (accepted, a standard point).
/// </summary>
public enum StateKind
{
    Rejected = -3,
    OutOfLimit = Rejected,
    Error = Rejected,
    WarningLimit = -2,
    Accepted = -1,
    StandardPt = Accepted,
    Unset = 0
}
