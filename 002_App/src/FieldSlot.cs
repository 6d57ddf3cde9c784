using Zalsatra.Core.BaseTypes;

/// <summary>
/// One field of an imported point line as PointParser keeps it: its text and the kind of value it
/// is read as.
/// </summary>
public sealed class FieldSlot
{
	private readonly DataType dataType;
	private readonly string text;

	public FieldSlot(DataType dataType, string text)
	{
		this.dataType = dataType;
		this.text = text;
	}

	public DataType GetDataType()
	{
		return this.dataType;
	}

	public string GetText()
	{
		return this.text;
	}
}
