/// <summary>
/// Turns an integer into its display string.
/// </summary>
public interface IFormatter {
    string Format(int value);
}
