using System;

/// <summary>
/// The record of a file plugin (IRecordValidator.GetRecord): the export format it handles, its
/// priority among the plugins of that format (lower runs first), and the plugin class that
/// PluginRegistry creates afresh for each file.
/// </summary>
public sealed class TypeBinding
{
    private Marker.ExportFormat valueKind;
    private int priority;
    private Type targetType;

    public Marker.ExportFormat ValueKind() => valueKind;
    public void SetValueKind(Marker.ExportFormat value) => valueKind = value;
    public int Priority() => priority;
    public Type TargetType() => targetType;
    public void SetTargetType(Type value) => targetType = value;
}
