/// <summary>
/// Predicate over an adjustment runner that returns true when the runner matches.
/// </summary>
public interface IMatcher {
    bool Matches(AdjustmentRunner2 runner);
}
