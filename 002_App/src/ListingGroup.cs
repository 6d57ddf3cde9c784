using System.Collections.Generic;

/// <summary>
/// Named group of change trackers.
/// </summary>
public sealed class ListingGroup
{
    /// <summary>
    /// Starts disabled until SetEnabled is called.
    /// </summary>
    private bool enabled;
    private readonly string name;
    /// <summary>
    /// The list is handed out by reference, so callers fill it directly.
    /// </summary>
    private readonly List<IChangeTracker> items = new List<IChangeTracker>();

    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="name">The name of the group.</param>
    public ListingGroup(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// Is the group enabled?
    /// </summary>
    /// <returns>True, if it is.</returns>
    public bool IsEnabled()
    {
        return this.enabled;
    }

    /// <summary>
    /// Sets whether the group is enabled.
    /// </summary>
    /// <param name="value">Value to set.</param>
    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>The name.</returns>
    public string GetName()
    {
        return this.name;
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <returns>The items.</returns>
    public List<IChangeTracker> GetItems()
    {
        // Returns the live list, not a copy.
        return this.items;
    }
}
