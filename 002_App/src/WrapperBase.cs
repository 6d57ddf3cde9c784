using App.Views;

/// <summary>
/// Base of the wrappers that stand for one control binding: given as it is, or made from a control
/// group and the scope of a control in it.
/// </summary>
public abstract class WrapperBase
{
    private readonly ControlBinding binding;

    protected WrapperBase(ControlBinding binding)
    {
        this.binding = binding;
    }

    internal WrapperBase(ControlGroup parent, BindingScope item)
        : this(new ControlBinding(parent, item))
    {
    }

    public ControlBinding GetBinding()
    {
        return binding;
    }
}
