/// <summary>
/// Asks whether the implementing object is frozen; the project session's reader-opening calls take
/// one.
/// </summary>
public interface IFrozen {
    bool IsFrozen();
}
