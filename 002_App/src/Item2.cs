/*
 * Pairs a measurement with a data source cursor. The constructor chosen decides which of the two
 * is set, leaving the other null. Options start as a fresh GroupState for each instance.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed class Item2
{
	public GMeasData Measurement;

	public GDataSourceCursor Cursor;

	private GroupState options = new GroupState();

	public Item2(GMeasData measurement)
	{
		Measurement = measurement;
	}

	public Item2(GDataSourceCursor cursor)
	{
		Cursor = cursor;
	}

	public Item2(GMeasData measurement, GDataSourceCursor cursor)
	{
		Measurement = measurement;
		Cursor = cursor;
	}

	public GroupState GetOptions()
	{
		return options;
	}

	public void SetOptions(GroupState value)
	{
		options = value;
	}
}
