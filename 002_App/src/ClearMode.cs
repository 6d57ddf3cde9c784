/// <summary>
/// Two clearing modes: None is the zero default, and ClearAll gets the implicit value 1.
/// </summary>
public enum ClearMode {
    None = 0,
    ClearAll
}
