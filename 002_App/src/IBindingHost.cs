using System.Windows;

/// <summary>
/// A window that shows its fields in controls tagged with a control binding (PageBase): the pages
/// inside it (PageBase2) join their tagged controls to it.
/// </summary>
public interface IBindingHost
{
    void RegisterBinding(ControlBinding binding, FrameworkElement element);
}
