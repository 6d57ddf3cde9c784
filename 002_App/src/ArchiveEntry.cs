using System;

/// <summary>
/// One file format that a data source or an importer reads: the file filter entry (prefix, masks,
/// contents type, import mode, handler type) of FieldDescriptor, under the name the import and
/// open lists use, with what those lists add to it.
/// </summary>
public class ArchiveEntry : FieldDescriptor
{
	private bool showInBatchInterfaces;
	private bool asterisk;

	/// <summary>The format is offered also where files are imported in a batch.</summary>
	public void SetShowInBatchInterfaces(bool value)
	{
		this.showInBatchInterfaces = value;
	}

	/// <summary>The format's masks are offered with the all-files mask (*) too.</summary>
	public void SetAsterisk(bool value)
	{
		this.asterisk = value;
	}

	/// <summary>
	/// An entry can be listed when it has a description and at least one file mask, and the
	/// handler type it names, if any, is a class that can be made (public parameterless
	/// constructor).
	/// </summary>
	public bool IsListable()
	{
		if (string.IsNullOrWhiteSpace(GetContent()) || GetSegments() == null || GetSegments().Length == 0)
		{
			return false;
		}
		Type type = GetValueType();
		return type == null || (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null);
	}
}
