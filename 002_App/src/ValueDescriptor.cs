/// <summary>
/// Holds a category, a value kind and a label. Value looks up ReportCatalog with the current value
/// kind on every read and caches nothing, so changing the kind changes the result. Describe joins
/// the category and the value kind; the label is left out.
/// </summary>
public sealed class ValueDescriptor
{
	private OkoRule _Category;
	private CategoryVersion _ValueKind;
	private string _Label;

	public ValueDescriptor()
	{
	}

	public OkoRule GetCategory()
	{
		return _Category;
	}

	public void SetCategory(OkoRule l)
	{
		_Category = l;
	}

	public CategoryVersion GetValueKind()
	{
		return _ValueKind;
	}

	public void SetValueKind(CategoryVersion l)
	{
		_ValueKind = l;
	}

	public EnumFieldInfo Value
	{
		get
		{
			return ReportCatalog.FindEntry(GetValueKind());
		}
	}

	public string GetLabel()
	{
		return _Label;
	}

	public void SetLabel(string l)
	{
		_Label = l;
	}

	public string Describe()
	{
		return GetCategory().ToString(CacheDecoder.LookupString(1405707067)) + CacheDecoder.LookupString(1405714147) + GetValueKind().ToString(CacheDecoder.LookupString(1405707067)) + CacheDecoder.LookupString(1405708516);
	}
}
