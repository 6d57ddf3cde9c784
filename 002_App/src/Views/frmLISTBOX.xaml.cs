/*
 * A page that loads its markup, then gives SearchBox a style fetched from StyleProvider by a
 * looked-up key.
 */
namespace Views
{
   /// <summary>
   /// Interaction logic for frmLISTBOX.xaml
   /// </summary>
   public sealed partial class SearchPage : ViewBase
   {
       public SearchPage()
       {
           InitializeComponent();
           
           SearchBox.Style = StyleProvider.GetStyle(this, StringLookup.Get(-1417873054));
       }
   }
}
