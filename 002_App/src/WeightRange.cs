using Zalsatra.Core.BaseTypes;

public sealed partial class WeightRange
{
	private int m_start = 0;
	private BoundKind m_start_mode;
	private int m_end = 0;
	private BoundKind m_end_mode;
	private GWeight m_start_weight;
	private GWeight m_start_slidePrec;
	private GWeight m_end_weight;
	private GWeight m_end_slidePrec;

	public WeightRange()
	{
		Reset();
	}

	public int GetMinIndex()
	{
		return m_start;
	}
	public void SetMinIndex(int value)
	{
		m_start = value;
	}
	public BoundKind GetMinBound()
	{
		return m_start_mode;
	}
	public void SetMinBound(BoundKind value)
	{
		m_start_mode = value;
	}
	public int GetMaxIndex()
	{
		return m_end;
	}
	public void SetMaxIndex(int value)
	{
		m_end = value;
	}
	public BoundKind GetMaxBound()
	{
		return m_end_mode;
	}
	public void SetMaxBound(BoundKind value)
	{
		m_end_mode = value;
	}
	public GWeight GetMinWeight()
	{
		return m_start_weight;
	}
	public void SetMinWeight(GWeight value)
	{
		m_start_weight = value;
	}
	public GWeight GetMaxWeight()
	{
		// The max weight is kept in the start precision field, and the low and high weights below
		// in the end fields; these getters and setters must stay paired.
		return m_start_slidePrec;
	}
	public void SetMaxWeight(GWeight value)
	{
		m_start_slidePrec = value;
	}
	public GWeight GetLowWeight()
	{
		return m_end_weight;
	}
	public void SetLowWeight(GWeight value)
	{
		m_end_weight = value;
	}
	public GWeight GetHighWeight()
	{
		return m_end_slidePrec;
	}
	public void SetHighWeight(GWeight value)
	{
		m_end_slidePrec = value;
	}

	/// <summary>
	/// This is a shallow copy: the clone shares the same weight objects.
	/// </summary>
	public WeightRange Clone()
	{
		return (WeightRange)MemberwiseClone();
	}

	/// <summary>
	/// Reset clears only the indices and bounds, to -1 and None; the weights keep their values.
	/// </summary>
	public void Reset()
	{
		SetMinIndex(-1);
		SetMinBound(BoundKind.None);
		SetMaxIndex(-1);
		SetMaxBound(BoundKind.None);
	}

	/// <summary>
	/// How a bound of the range treats the weight: none, a lower or upper limit, a replaced or a
	/// weighted value.
	/// </summary>
	public enum BoundKind
	{
		None,
		Lower,
		Upper,
		Replace,
		Weighted,
	}

	/// <summary>
	/// Which of the two ranges of a point group is current.
	/// </summary>
	public enum RangeKind
	{
		First,
		Second,
	}
}
