using Zalsatra.Core.BaseTypes;

public interface IGeometryResolver
{
	bool HasGeometry();

	/// <summary>
	/// TryGetGeometry and TryGetGeometryAlt follow the Try pattern: they return false when no
	/// geometry can be produced for the view.
	/// </summary>
	bool TryGetGeometry(IPointGeometryView l, out GPntGeometry m);

	bool TryGetGeometryAlt(IPointGeometryView l, out GPntGeometry m);

	/// <summary>
	/// Another name the callers use for TryGetGeometry.
	/// </summary>
	bool Resolve(IPointGeometryView l, out GPntGeometry m) => TryGetGeometry(l, out m);
}
