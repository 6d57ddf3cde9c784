/// <summary>
/// Visibility can be read and set; the option check is read-only.
/// </summary>
public interface IFlagSettings {
    bool IsVisible();
    void IsVisible(bool visible);
    bool HasOption(string option);
}
