/// <summary>
/// Keeps two point identifiers: an anchor point in its own field, and a source point held in the
/// inherited Point() record. ReadValue returns the anchor for the CompletePntId2 column and passes
/// every other column to the base class. BuildLabel joins the anchor name, a looked-up string and
/// the source name.
/// </summary>
public class AnchorPointConstraint : PointRecord5
{
	private Zalsatra.Core.BaseTypes.GPntId anchorPoint = new Zalsatra.Core.BaseTypes.GPntId();

	public AnchorPointConstraint()
	{
	}

	public Zalsatra.Core.BaseTypes.GPntId GetAnchorPoint()
	{
		return anchorPoint;
	}

	public void SetAnchorPoint(Zalsatra.Core.BaseTypes.GPntId l)
	{
		anchorPoint = l;
	}

	internal Zalsatra.Core.BaseTypes.GPntId GetSourceAnchorPoint()
	{
		return Point().PntId();
	}

	internal void SetSourceAnchorPoint(Zalsatra.Core.BaseTypes.GPntId l)
	{
		Point().SetPntId(l);
	}

	public override object ReadValue(ColumnKind l)
	{
		if (l == ColumnKind.CompletePntId2)
			return GetAnchorPoint();
		return base.ReadValue(l);
	}

	public string BuildLabel()
	{
		return GetAnchorPoint().GetName() + CacheDecoder.LookupString(1405704080) + GetSourceAnchorPoint().GetName();
	}
}
