/*
 * Adds three custom grid columns to a point record. ReadValue answers Custom1 and Custom3 from the
 * target filter and Custom2 from the index, and hands every other kind to the base.
 */
using Zalsatra.Core.Data.DataSource;

public sealed class CustomColumnProvider : PointRecord5
{
	private BoundingFilter target;
	private int index;
	private GDataSource source;

	public CustomColumnProvider()
	{
	}

	public BoundingFilter GetTarget()
	{
		return target;
	}

	public void SetTarget(BoundingFilter value)
	{
		target = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public GDataSource GetSource()
	{
		return source;
	}

	public void SetSource(GDataSource value)
	{
		source = value;
	}

	public override object ReadValue(ColumnKind type)
	{
		switch (type) {
			// Custom1 and Custom3 call through the target, so SetTarget must run before the grid
			// reads them.
			case ColumnKind.Custom1: return GetTarget().GetLabel();
			case ColumnKind.Custom2: return GetIndex().ToString();
			case ColumnKind.Custom3: return GetTarget().GetPointRule().ToString();
		}
		return base.ReadValue(type);
	}
}
