/// <summary>
/// Provider with no type parameter: it reports readiness, gives its value as object, and resets.
/// </summary>
internal interface IUntypedValueProvider {
    bool IsReady();
    object GetValue();
    void Reset();
}
