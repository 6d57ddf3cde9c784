/// <summary>
/// The grid control that a sheet event, view or handler belongs to (BaseParameterControl and
/// DiagramControl are such controls); handlers keep it as their source.
/// </summary>
public interface EventArgsBase
{
}
