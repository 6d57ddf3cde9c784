/// <summary>
/// Base of the nested classes that hold a view's static control groups and control bindings.
/// </summary>
internal abstract class ControlBindingBase
{
}
