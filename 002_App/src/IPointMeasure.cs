/// <summary>
/// A named measured point with X and Y as doubles, a measure kind and an index.
/// </summary>
public interface IPointMeasure {
    string GetName();
    double GetX();
    double GetY();
    MeasureKind GetKind();
    int GetIndex();
}
