/// <summary>
/// One-based row number of a sheet or grid cell, the row counterpart of IntValue (the column).
/// The default value is unset (IsValid false): a whole column rather than one cell.
/// </summary>
public struct RowIndex
{
	private int value;
	private bool hasValue;

	public RowIndex(int value)
	{
		this.value = value;
		this.hasValue = true;
	}

	public bool IsValid()
	{
		return this.hasValue;
	}

	public int GetValue()
	{
		return this.value;
	}

	public static implicit operator RowIndex(int value)
	{
		return new RowIndex(value);
	}

	public static implicit operator int(RowIndex item)
	{
		return item.value;
	}

	public static RowIndex operator +(RowIndex left, int right)
	{
		return new RowIndex(left.value + right);
	}

	public static RowIndex operator -(RowIndex left, int right)
	{
		return new RowIndex(left.value - right);
	}

	public override string ToString()
	{
		return this.value.ToString();
	}
}
