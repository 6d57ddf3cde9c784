/// <summary>
/// Applies a boolean toggle and returns a boolean result.
/// </summary>
public interface IToggle {
    bool ApplyToggle(bool value);
}
