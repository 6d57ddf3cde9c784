/// <summary>
/// A grid column linked to the field of the contents definition whose values it shows (null for a
/// column of its own, such as the check box column).
/// </summary>
public sealed class ObjectLinkedNode : GridColumn
{
    private readonly ConfigEntry source;

    public ObjectLinkedNode(ColumnKind kind, string header, int width, GridColumn.BindingMode flags, ConfigEntry source)
        : base(kind, header, width, flags)
    {
        this.source = source;
    }

    public ConfigEntry GetSource()
    {
        return source;
    }
}
