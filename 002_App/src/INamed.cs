/// <summary>
/// Anything that can report its name as a string.
/// </summary>
public interface INamed {
    string GetName();
}
