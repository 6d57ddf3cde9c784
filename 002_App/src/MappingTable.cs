/// <summary>
/// The settings a DXF export is written with: sheet width, font and its size (the default text
/// height) and the drawing layers.
/// </summary>
public sealed class MappingTable
{
	private double sheetWidth;
	private string fontName;
	private double fontWidth;
	private TableRowList configs;

	public void SetSheetWidth(double value)
	{
		this.sheetWidth = value;
	}

	public void SetFontName(string value)
	{
		this.fontName = value;
	}

	public void SetFontWidth(double value)
	{
		this.fontWidth = value;
	}

	public void SetConfigs(TableRowList value)
	{
		this.configs = value;
	}

	/// <summary>Height of a text whose own height is not set: the font size.</summary>
	public double GetDefaultHeight()
	{
		return this.fontWidth;
	}
}
