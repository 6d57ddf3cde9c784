using System;

/// <summary>
/// Marks a property as a table column. Enabled stays true unless set to false.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public sealed class ColumnAttribute : Attribute
{
    private string label;
    private bool enabled = true;

    public ColumnAttribute()
    {
    }

    public string Label
    {
        get => this.label;
        set => this.label = value;
    }

    public bool Enabled
    {
        get => this.enabled;
        set => this.enabled = value;
    }
}
