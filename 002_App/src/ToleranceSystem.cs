using System.Collections.Generic;

/// <summary>
/// A tolerance system (ToleranceFactory): its name (GetName/SetName) and one binding a listed tolerance
/// (GetBindings), looked up by the tolerance kind (FindBinding).
/// </summary>
public sealed class ToleranceSystem
{
    private string name;
    private readonly List<FieldBinding> bindings = new List<FieldBinding>();

    public ToleranceSystem()
    {
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }

    public List<FieldBinding> GetBindings()
    {
        return bindings;
    }

    /// <summary>
    /// The binding of the given tolerance, or null when the system has none.
    /// </summary>
    public FieldBinding FindBinding(ToleranceKind kind)
    {
        foreach (FieldBinding binding in bindings)
        {
            if (binding.GetSourceInfo().GetOwner() == kind)
            {
                return binding;
            }
        }
        return null;
    }
}
