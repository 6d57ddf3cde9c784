/// <summary>
/// State of a result: not yet decided, accepted or rejected.
/// </summary>
public enum StateKind
{
    Unset = 0,
    Accepted,
    Rejected
}
