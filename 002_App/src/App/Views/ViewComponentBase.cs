/*
 * Abstract view base that adds nothing to ComponentBase.
 */
namespace App.Views
{
    public abstract class ViewComponentBase : ComponentBase
    {
        protected ViewComponentBase()
        {
        }
    }
}
