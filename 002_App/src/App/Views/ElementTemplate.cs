namespace App.Views
{
    /// <summary>
    /// The template by which a data binder resolves the element of a control group
    /// (DataBinder.Resolve(owner, group, template), beside the overload that takes the element's type).
    /// The sources call no member of it.
    /// </summary>
    public abstract class ElementTemplate
    {
    }
}
