/// <summary>
/// Single parameterless Refresh call.
/// </summary>
public interface IRefreshable {
    void Refresh();
}
