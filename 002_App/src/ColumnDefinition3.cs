using System;

/// <summary>
/// One column of a measurement list: the control binding it shows, the control group whose flags
/// switch it, and its kind bits (Field or Value, Editable, Enabled).
/// </summary>
public sealed class ColumnDefinition3
{
    [Flags]
    public enum ColumnKind
    {
        None = 0,
        Field = 1,
        Value = 2,
        Editable = 4,
        Enabled = 8
    }

    private readonly ControlBinding binding;
    private ColumnKind kind;

    public ColumnDefinition3(ControlBinding binding, ControlGroup group, ColumnKind kind)
    {
        this.binding = binding;
        Group = group;
        this.kind = kind;
    }

    /// <summary>
    /// A column that no group switches (group none: the flag exchange passes it over).
    /// </summary>
    public ColumnDefinition3(ControlBinding binding, ColumnKind kind) : this(binding, ControlGroup.GetNone(), kind)
    {
    }

    public ControlGroup Group { get; }

    public ControlBinding GetBinding()
    {
        return binding;
    }

    public ColumnKind GetKind()
    {
        return kind;
    }

    public void SetKind(ColumnKind value)
    {
        kind = value;
    }
}
