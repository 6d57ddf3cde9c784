public sealed partial class ResultState
{
    /// <summary>
    /// Holds StateKind's zero value until SetState is called.
    /// </summary>
    private StateKind state;

    public ResultState()
    {
    }

    public StateKind GetState()
    {
        return state;
    }

    public void SetState(StateKind value)
    {
        state = value;
    }

    public bool IsRejected()
    {
        return GetState() == StateKind.Rejected;
    }

    public bool IsUnset()
    {
        return GetState() == StateKind.Unset;
    }

    public bool IsAccepted()
    {
        return GetState() == StateKind.Accepted;
    }

    /// <summary>
    /// Keeps the lower of the two states by enum value, so merging can only lower the state, never
    /// raise it.
    /// </summary>
    public void MergeState(ResultState other)
    {
        if (other.GetState() < GetState())
            SetState(other.GetState());
    }
}
