using System;

/// <summary>
/// Marks a property as a table column. Enabled stays true unless set to false.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public sealed class ColumnAttribute : Attribute
{
    private string label;
    private bool enabled = true;
    private bool quoted;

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

    /// <summary>
    /// The column's name in the file, its header text: the label under the name that the record
    /// classes give it.
    /// </summary>
    public string Name
    {
        get => this.label;
        set => this.label = value;
    }

    /// <summary>
    /// The column's values are written in quotes.
    /// </summary>
    public bool Quoted
    {
        get => this.quoted;
        set => this.quoted = value;
    }
}
