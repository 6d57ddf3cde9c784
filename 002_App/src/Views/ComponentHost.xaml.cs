/*
 * Code-behind for a XAML view whose constructor only loads its markup.
 */
namespace Views
{
    public sealed partial class ComponentHost : App.Views.ViewBase
	{
		public ComponentHost()//
		{
			InitializeComponent();
		}
	}
}
