/// <summary>
/// Holds an attribute kind, a curve spec, a name and a label, each set and read through its own
/// accessor pair. Describe joins the kind (formatted with a lookup format string) and the label
/// between lookup strings. The name and the curve spec are not part of that text.
/// </summary>
public sealed class TableEntry
{
	private AttributeCatalog.AttributeKind _Kind;
	private AttributeCatalog.CurveSpec _Descriptor;
	private string _Name;
	private string _Label;

	public TableEntry()
	{
	}

	public AttributeCatalog.AttributeKind GetKind()
	{
		return _Kind;
	}

	public void SetKind(AttributeCatalog.AttributeKind l)
	{
		_Kind = l;
	}

	public AttributeCatalog.CurveSpec GetDescriptor()
	{
		return _Descriptor;
	}

	public void SetDescriptor(AttributeCatalog.CurveSpec l)
	{
		_Descriptor = l;
	}

	public string GetName()
	{
		return _Name;
	}

	public void SetName(string l)
	{
		_Name = l;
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
		return GetKind().ToString(CacheDecoder.LookupString(1405707067)) + CacheDecoder.LookupString(1405711030) + GetLabel() + CacheDecoder.LookupString(1405708516);
	}
}
