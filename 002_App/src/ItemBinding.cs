/// <summary>
/// Binding of an item to a point kind
/// </summary>
public partial class ItemBinding
{
    /// <summary>
    /// Neither constructor sets the owner, so it keeps the OwnerKind default until SetOwner is
    /// called.
    /// </summary>
    private OwnerKind m_owner;
    private string m_tag;
    private PointKind m_binding;
    private bool m_isActive;

    public ItemBinding()
    {
    }

    /// <summary>
    /// Sets tag and binding and marks the binding inactive. The parameterless constructor leaves
    /// the tag null, the binding at Default and the binding inactive.
    /// </summary>
    public ItemBinding(string tag, PointKind binding)
    {
        SetTag(tag);
        SetBinding(binding);
        SetIsActive(false);
    }

    public OwnerKind GetOwner()
    {
        return m_owner;
    }

    public void SetOwner(OwnerKind value)
    {
        m_owner = value;
    }

    public string GetTag()
    {
        return m_tag;
    }

    public void SetTag(string value)
    {
        m_tag = value;
    }

    public PointKind GetBinding()
    {
        return m_binding;
    }

    public void SetBinding(PointKind value)
    {
        m_binding = value;
    }

    public bool GetIsActive()
    {
        return m_isActive;
    }

    public void SetIsActive(bool value)
    {
        m_isActive = value;
    }

    /// <summary>
    /// Kind of point that an item is bound to.
    /// </summary>
    public enum PointKind
    {
        /// <summary>
        /// Default is 0, which is what a binding made without arguments holds. Point and Calculated
        /// follow as 1 and 2.
        /// </summary>
        Default = 0,
        Point,
        Calculated
    }
}
