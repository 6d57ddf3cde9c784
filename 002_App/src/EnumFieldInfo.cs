/// <summary>
/// One choice of a catalog (PointRecorder.GetCatalog): the category version it stands for, with
/// its label, description, tooltip and category texts.
/// </summary>
public sealed class EnumFieldInfo : PointRecord5
{
	private CategoryVersion enumValue;

	public string Label;
	public string Description;
	public string Tooltip;
	public string Category;

	public CategoryVersion GetEnumValue()
	{
		return this.enumValue;
	}

	public void SetEnumValue(CategoryVersion value)
	{
		this.enumValue = value;
	}
}
