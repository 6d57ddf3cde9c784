/// <summary>
/// Sealed WrapperBase subclass that adds nothing; both constructors pass their arguments straight
/// to the base.
/// </summary>
public sealed class ForwardingWrapper : WrapperBase
{
    public ForwardingWrapper(ControlBinding binding) : base(binding) { }
    internal ForwardingWrapper(ControlGroup parent, App.Views.BindingScope item) : base(parent, item) { }
}
