/// <summary>
/// Kind of a line: of an import layout (a fixed-width or a delimited value cell), or of an
/// exported object (a transformation use, an averaged orientation measurement).
/// </summary>
public enum LineKind
{
	Default,
	Fixed,
	Delimited,
	TransformationUsage,
	OrientationMeasAverage
}
