/// <summary>
/// Binding of a field to a column definition.
/// </summary>
public sealed class FieldBinding
{
    private ColumnDefinition2 sourceInfo;
    private string? label;

    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="kind">The tolerance kind.</param>
    public FieldBinding(ToleranceKind kind)
    {
        // The column definition is fixed at construction; its setter is private.
        this.SetSourceInfo(ToleranceFactory.GetTolbyEnum(kind));
    }

    /// <summary>
    /// Gets the column definition.
    /// </summary>
    /// <returns>The column definition.</returns>
    public ColumnDefinition2 GetSourceInfo()
    {
        return this.sourceInfo;
    }

    private void SetSourceInfo(ColumnDefinition2 value)
    {
        this.sourceInfo = value;
    }

    /// <summary>
    /// Gets the label.
    /// </summary>
    /// <returns>The label.</returns>
    public string? GetLabel()
    {
        return this.label;
    }

    /// <summary>
    /// Sets the label.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetLabel(string? value)
    {
        this.label = value;
    }

    /// <summary>
    /// Has the binding a label?
    /// </summary>
    /// <returns>True, if it has.</returns>
    public bool HasLabel()
    {
        // Both null and an empty string count as no label.
        return !string.IsNullOrEmpty(this.GetLabel());
    }

    /// <summary>
    /// Finds the column of the same owner.
    /// </summary>
    /// <returns>The column, or an empty one.</returns>
    public ColumnDescriptor FindMatchingType()
    {
        // The first definition with the same owner wins, so the order from GetAll decides between
        // duplicates.
        foreach (ColumnDefinition2 definition in ToleranceFactory.GetToleranceList())
        {
            if (this.GetSourceInfo().GetOwner() == definition.GetOwner())
            {
                return (ColumnDescriptor)definition.GetName();
            }
        }

        // An empty name rather than null signals that no definition shares the owner.
        return (ColumnDescriptor)string.Empty;
    }
}
