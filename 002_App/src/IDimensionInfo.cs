/// <summary>
/// Reports whether a dimension is empty and gives its length as a double.
/// </summary>
public interface IDimensionInfo {
    bool IsEmpty();
    double GetLength();
}
