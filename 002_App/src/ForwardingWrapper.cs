/// <summary>
/// Adds no state; both constructors only forward arguments to WrapperBase.
/// </summary>
public sealed class ForwardingWrapper : WrapperBase
{
    public ForwardingWrapper(ControlBinding binding) : base(binding) { }
    internal ForwardingWrapper(ControlGroup parent, App.Views.dje_z67GR7CEVS7CTH8QH864VMWF3RBCDJ5DUS2_ejd item) : base(parent, item) { }
}
