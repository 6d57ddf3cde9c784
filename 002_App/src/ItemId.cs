/// <summary>
/// Which checked quantity a result item (PointObject) reports: misclosures, distances, angles,
/// leg counts and lengths of the checks.
/// </summary>
public enum ItemId
{
	AngularMisclosure,
	CentroidDistance,
	DistanceDifference,
	IdentityDeviation,
	IntersectionAngle,
	IntersectionDistance,
	LargestAngle,
	LargestResidual,
	LegCount,
	LegRatio,
	LinearMisclosure,
	LoopExtent,
	MaxLegLength,
	MeasuredDistance,
	MinLegLength,
	OffsetDistance,
	PerpendicularOffset,
	PointPairDistance,
	SingleOrientation,
	StationDistance,
	TraverseInfo,
	TraverseLength
}
