/*
 * Keeps a list of ControlBinding arrays. GetSegments creates the list on first use, so IsEmpty and
 * AddSegment always work on a list.
 */
using System.Collections.Generic;

public sealed class SegmentCollection
{
	private List<ControlBinding[]> m_segments;

	public List<ControlBinding[]> GetSegments()
	{
		if (m_segments == null)
		{
			m_segments = new List<ControlBinding[]>();
		}
		return m_segments;
	}

	public bool IsEmpty()
	{
		return GetSegments() == null || GetSegments().Count < 1;
	}

	public void AddSegment(ControlBinding[] segment)
	{
		GetSegments().Add(segment);
	}
}
