/// <summary>
/// Visibility can be read and set; the option check is read-only.
/// </summary>
public interface IFlagSettings {
    bool IsVisible();
    void IsVisible(bool visible);
    bool HasOption(string option);

    /// <summary>
    /// The access a project is opened or checked with: shared with others, exclusive, or the right to
    /// manage it (TreeState.CheckAccess/CheckPermission).
    /// </summary>
    public enum PermissionKind
    {
        Shared = 0,
        Exclusive,
        Manage
    }
}
