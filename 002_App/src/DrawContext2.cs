/// <summary>
/// The drawing layer of one kind of exported object (a row of the DXF settings): its index, the
/// layer (level) name and its colour.
/// </summary>
public sealed class DrawContext2
{
	private readonly int index;
	private string level;
	private string color;

	public DrawContext2(int index, string level, string color)
	{
		this.index = index;
		this.level = level;
		this.color = color;
	}

	public string GetLevel()
	{
		return this.level;
	}

	public void SetLevel(string value)
	{
		this.level = value;
	}

	public string GetColor()
	{
		return this.color;
	}

	public void SetColor(string value)
	{
		this.color = value;
	}
}
