/// <summary>
/// Holds a fixed-length array of Binding2 slots, a replaceable style and the controller it was
/// built with. It answers project-point and name queries through that controller and through the
/// context taken from it at construction, which never changes afterwards.
/// </summary>
public sealed class ItemSequence : IEntityDescriptor
{
    private Binding2[] mv_Items;
    private IFrozen mv_Style;
    private BaseProjectController mv_Controller;
    private readonly EntityInfo mv_Parent;

    public ItemSequence(BaseProjectController p_Controller, int p_Count)
    {
        SetController(p_Controller);
        // The controller must be a ProjectManager: another type throws InvalidCastException here,
        // and null throws when GetContext is called.
        mv_Parent = ((ProjectManager)p_Controller).GetContext();
        // Starts with p_Count empty slots; a negative count throws OverflowException.
        SetItems(new Binding2[p_Count]);
    }

    public Binding2[] GetBindings()
    {
        return mv_Items;
    }

    public void SetItems(Binding2[] p_Items)
    {
        mv_Items = p_Items;
    }

    public IFrozen GetStyle()
    {
        return mv_Style;
    }

    public void SetStyle(IFrozen p_Style)
    {
        mv_Style = p_Style;
    }

    private BaseProjectController GetController()
    {
        return mv_Controller;
    }

    private void SetController(BaseProjectController p_Controller)
    {
        mv_Controller = p_Controller;
    }

    public EntityInfo GetParent()
    {
        return mv_Parent;
    }

    /// <summary>
    /// Returns false when the controller is missing or not loaded, or when there is no
    /// parent.
    /// </summary>
    public bool HasProjectPoint()
    {
        if (GetController() == null)
            return false;
        if (!GetController().IsLoaded())
            return false;
        if (GetParent() == null)
            return false;
        return GetParent().IsProjectPoint();
    }

    public string GetName()
    {
        if (GetController() == null)
            return string.Empty;
        return GetController().GetName();
    }
}
