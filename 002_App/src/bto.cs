using System.Collections.Generic;

/// <summary>
/// A tolerance system (ToleranceFactory): its name (abia/abib) and one binding a listed tolerance
/// (abic), looked up by the tolerance kind (abid).
/// </summary>
public sealed class ToleranceSystem
{
    private string name;
    private readonly List<FieldBinding> bindings = new List<FieldBinding>();

    public ToleranceSystem()
    {
    }

    public string abia()
    {
        return name;
    }

    public void abib(string value)
    {
        name = value;
    }

    public List<FieldBinding> abic()
    {
        return bindings;
    }

    /// <summary>
    /// The binding of the given tolerance, or null when the system has none.
    /// </summary>
    public FieldBinding abid(ToleranceKind kind)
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
