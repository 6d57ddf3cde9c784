using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using App.Views;

/// <summary>
/// Base of the pages that sit inside a dialog window (button page, workspace and start pages):
/// once loaded, a page joins its tagged controls (DialogHelper group and type) to the fields of
/// the window that holds it (IBindingHost).
/// </summary>
public abstract class PageBase2 : UserControl
{
    /// <summary>
    /// Called after InitializeComponent.
    /// </summary>
    protected void InitializeWindow()
    {
        Loaded += (sender, e) =>
        {
            IBindingHost host = Window.GetWindow(this) as IBindingHost;
            if (host != null)
                RegisterTaggedControls(host, this);
        };
    }

    /// <summary>
    /// Registers with the host each element below root (logical tree) that its markup tags with a
    /// dialog type, as PageBase joins its own (PageBase.GetTaggedBinding).
    /// </summary>
    internal static void RegisterTaggedControls(IBindingHost host, DependencyObject root)
    {
        foreach (object child in LogicalTreeHelper.GetChildren(root))
        {
            DependencyObject element = child as DependencyObject;
            if (element == null)
                continue;
            ControlBinding binding = PageBase.GetTaggedBinding(element);
            if (binding != null && element is FrameworkElement framework)
                host.RegisterBinding(binding, framework);
            if (!(element is ListPanel))
                RegisterTaggedControls(host, element);
        }
    }

    /// <summary>
    /// Moves the keyboard focus into the page: to its first focusable element, or with false to
    /// the page itself.
    /// </summary>
    public virtual bool SetFocus(bool focusAccessibleElement = true)
    {
        if (focusAccessibleElement)
            return MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
        return Focus();
    }
}
