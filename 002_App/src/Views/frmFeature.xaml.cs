namespace Views
{
   /// <summary>
   /// Interaction logic for frmFeature.xaml
   /// </summary>
   public sealed partial class MainPage : App.Views.DialogWindowBase
   {
       public MainPage()
       {
           InitializeComponent();
           // InitializeWindow runs after InitializeComponent so the named Host element already exists
           // when it is reached.
           InitializeWindow();
       }
   }
}
