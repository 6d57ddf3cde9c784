/// <summary>
/// Holds two untyped values, a first and a second, each read and written through its own accessor
/// pair.
/// </summary>
public sealed class ValuePair
{
	private object m_first;
	private object m_second;

	public object GetFirstValue()
	{
		return m_first;
	}

	public void SetFirstValue(object value)
	{
		m_first = value;
	}

	public object GetSecondValue()
	{
		return m_second;
	}

	public void SetSecondValue(object value)
	{
		m_second = value;
	}
}
