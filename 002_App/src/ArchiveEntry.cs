/// <summary>
/// One file format that a data source or an importer reads: the file filter entry (prefix, masks,
/// contents type, import mode, handler type) of FieldDescriptor, under the name the import and
/// open lists use.
/// </summary>
public class ArchiveEntry : FieldDescriptor
{
}
