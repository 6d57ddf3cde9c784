/// <summary>
/// A field and the toggle (check box) that unlocks it: the toggle is the control of the given kind
/// in the field's own group.
/// </summary>
public sealed class ControlBinding2
{
    public readonly ControlBinding Toggle;
    public readonly ControlBinding Target;

    public ControlBinding2(App.Views.BindingScope toggleKind, ControlBinding target)
    {
        Target = target;
        Toggle = new ControlBinding(target.Key(), toggleKind);
    }
}
