/// <summary>
/// Single query reporting whether the implementing object is currently active.
/// </summary>
internal interface IActivatable {
    bool IsActive();
}
