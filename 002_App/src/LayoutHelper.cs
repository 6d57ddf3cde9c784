using Zalsatra.Core.BaseTypes;

public static class LayoutHelper
{
	/// <summary>
	/// Přepočte souřadnice úseků do místní soustavy a spočte transformaci.
	/// </summary>
	internal static bool ApplyLayout( AlignmentCalculator prc )
	{
		PointCollection2 span;
		GPoint pnt;
		foreach (PointRecord5 item in prc.GetAlignmentData().zyp.dej())
		{
			// Every item is assumed to be a PointCollection2; any other item makes span null and
			// throws on the next line.
			span = item as PointCollection2;

			// Pro úsek vytvoříme izotropní transformaci.
			span.Owner = new CalibrationTransform();
			span.Owner.transformKind = TransformKind.XF_ISOTROPIC;

			// Počáteční bod do počátku soustavy.
			pnt = span.Point().GetTypedItem();
			// Puts the start point at the origin, so the segment's local system begins there.
			pnt.SetX( new GCoordinate( GCoordinate.CoordinateType.TypeX, 0.0 ) );
			pnt.SetY( new GCoordinate( GCoordinate.CoordinateType.TypeY, 0.0 ) );
			span.Point().SetEnabled( true );
			span.Owner.UpsertPoint( pnt, span.Point(), -1 );

			// Koncový bod na osu X ve vzdálenosti od počátečního bodu.
			GDistance d = GeometryOps.Distance( (IFullPointRecord)span.Point(), (IFullPointRecord)span.Origin );
			pnt = span.Origin.GetTypedItem();
			// Puts the end point on the X axis at the start-to-end distance; for example a 25.0
			// distance gives (25.0, 0.0).
			pnt.SetX( new GCoordinate( GCoordinate.CoordinateType.TypeX, (double) d ) );
			pnt.SetY( new GCoordinate( GCoordinate.CoordinateType.TypeY, 0.0 ) );
			span.Origin.SetEnabled( true );
			span.Owner.UpsertPoint( pnt, span.Origin, -1 );

			// The transformation is calculated only after both points are inserted.
			span.Owner.Calculate( prc );
		}

		return true;
	}
}
