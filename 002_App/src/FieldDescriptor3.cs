/// <summary>
/// One mark of a print format (RecordFormatter's table of marks): the mark's text as a format
/// writes it, and the form field that the mark stands for.
/// </summary>
public sealed class FieldDescriptor3
{
	private readonly string label;
	private readonly FormCardField field;

	public FieldDescriptor3(string label, FormCardField field)
	{
		this.label = label;
		this.field = field;
	}

	/// <summary>The mark's text.</summary>
	public string GetMarkText() { return label; }

	/// <summary>The form field the mark stands for.</summary>
	public FormCardField GetField() { return field; }
}
