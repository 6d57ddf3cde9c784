/// <summary>
/// Pairs a grid column with a source control binding and an index. The index starts at -1, and any
/// negative index makes IsUnbound report true.
/// </summary>
public sealed class ColumnBinding
{
	private ControlBinding m_at;
	private GridColumn m_CurrColmn;
	private int m_disVertix = -1;

	public ControlBinding GetSource()
	{
		return m_at;
	}

	public void SetSource(ControlBinding value)
	{
		m_at = value;
	}

	public int GetIndex()
	{
		return m_disVertix;
	}

	public void SetIndex(int value)
	{
		m_disVertix = value;
	}

	public GridColumn Column
	{
		get { return m_CurrColmn; }
		set { m_CurrColmn = value; }
	}

	public bool IsUnbound()
	{
		return GetIndex() < 0;
	}
}
