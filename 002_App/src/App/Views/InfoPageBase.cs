namespace App.Views
{
    /// <summary>
    /// An information page (SystemInfoPage): a PageBase (controls by binding, source slots, the
    /// hooks and their order) under the name its page gives it.
    /// </summary>
    public abstract class InfoPageBase : PageBase
    {
    }
}
