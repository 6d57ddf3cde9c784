/// <summary>
/// Weights of the observations of a height adjustment (AdjustmentSettings.WeightType, stored as an
/// integer, 0 by default): relative to the length of the levelling line, or absolute, from the a
/// priori standard deviation (StandardDeviation).
/// </summary>
public enum WeightModel
{
    Relative = 0,
    Absolute = 1,
    StandardDeviation = Absolute,
}
