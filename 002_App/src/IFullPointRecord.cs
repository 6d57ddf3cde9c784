using Zalsatra.Core.BaseTypes;

/// <summary>
/// Adds coordinates, precision, origin, extended geometry views and flags to the basic point data.
/// </summary>
public interface IFullPointRecord : IPointData
{
	GZoneNumber GetZpmzNo();

	GCadastreNo GetCadastreNo();

	GPntPrec GetPrecision();

	GPntOrigin GetOrigin();

	GCoordinate GetCoordinateA();

	GCoordinate GetCoordinateB();

	GCoordinate GetCoordinateC();

	GCoordinate GetCoordinateD();

	GCoordinate GetCoordinateE();

	GCoordinate GetCoordinateF();

	bool IsPntOriginCode();

	bool IsPntOriginMeasurement();

	bool HasCoordinateC();

	bool IsPntOriginCalculated();

	bool HasCode();

	bool HasNote();

	bool HasType();

	bool HasArea();

	bool IsPntTypeFlagged();

	bool IsPntCodeValid();

	bool IsFixed();

	bool IsFree();

	IPointGeometryView GetExtendedA();

	IPointGeometryView GetExtendedB();

	IPointGeometryView GetExtendedC();

	IPointGeometryView GetExtendedD();

	int GetCount();

	bool HasInfo();

	bool IsComplete();

	bool IsMarked();

	bool IsVisible();

	bool HasItem(int l);

	GPntPrec GetPrecisionAlt();

	bool HasIndex(int l);

	/// <summary>
	/// Indexed access to the extended views; use HasIndex or HasItem to check an index first.
	/// </summary>
	IPointGeometryView GetExtendedAt(int l);

	GPntExtendedInfo GetExtendedInfo(int l);

	/// <summary>
	/// Hides IPointData.GetTypedItem and returns the narrower GPoint type.
	/// </summary>
	new GPoint GetTypedItem();

	bool HasPoint();

	// Other names the callers use (default bodies, so implementers need not write them).
	bool HasCoordinateA() => GetCoordinateA().HasValue();

	bool HasCoordinateB() => GetCoordinateB().HasValue();
}
