/*
 * Holds a chainage, a label and a zero-based index taken from an alignment element's level, and
 * turns them into text for four custom grid columns.
 */
using Zalsatra.Core.BaseTypes;

public sealed class ChainageItem : PointRecord5
{
	internal GChainage chainage;
	private int m_index;
	internal string label;

	public ChainageItem(AlignmentElement element)
	{
		SetIndex(element.GetLevel());
	}

	internal int GetIndex()
	{
		return m_index;
	}

	internal void SetIndex(int value)
	{
		m_index = value;
	}

	internal int GetDisplayNumber()
	{
		return GetIndex() + 1;
	}

	/// <summary>
	/// Custom1 shows the index plus one, so index 0 reads "1". Custom2 formats the chainage itself,
	/// and Custom3 formats its value as a distance. Any other kind goes to the base record.
	/// </summary>
	public override object ReadValue(ColumnKind kind)
	{
		switch (kind)
		{
			case ColumnKind.Custom1:
				return GetDisplayNumber().ToString();
			case ColumnKind.Custom2:
				return GeometryFactory.GetOutputFormatter().Format(chainage);
			case ColumnKind.Custom3:
				return GeometryFactory.GetOutputFormatter().Format(new GDistance(chainage.GetValue()));
			case ColumnKind.Custom4:
				return label;
			default:
				return base.ReadValue(kind);
		}
	}
}
