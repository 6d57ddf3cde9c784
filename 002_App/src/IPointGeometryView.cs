using Zalsatra.Core.BaseTypes;

public interface IPointGeometryView
{
	GPntPrec GetPrecision();

	GPntOrigin GetOrigin();

	GCoordinate GetCoordinateA();

	GCoordinate GetCoordinateB();

	GCoordinate GetCoordinateC();

	GCoordinate GetCoordinateD();

	GCoordinate GetCoordinateE();

	GCoordinate GetCoordinateF();

	GWeight GetWeight();

	bool IsPntOriginCode();

	bool IsPntOriginMeasurement();

	bool HasCoordinateC();

	bool IsPntOriginCalculated();

	bool HasCode();

	bool HasNote();

	bool HasType();

	bool IsReady();

	bool IsFixed();

	bool IsFree();

	bool IsComplete();

	/// <summary>
	/// An Equals overload for comparing against another view, separate from object.Equals.
	/// </summary>
	bool Equals(IPointGeometryView l);

	GPntGeometry GetGeometry();

	/// <summary>
	/// True when the geometry's planar position is known (GPntGeometry: X and Y).
	/// </summary>
	bool IsValid();

	// Other names the callers use (default bodies, so implementers need not write them).
	bool HasCoordinateA() => GetCoordinateA().HasValue();

	bool HasCoordinateB() => GetCoordinateB().HasValue();

	GPntGeometry GetTypedItem() => GetGeometry();
}
