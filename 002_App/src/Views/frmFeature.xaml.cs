namespace Views
{
   /// <summary>
   /// Interaction logic for frmFeature.xaml
   /// </summary>
   public sealed partial class MainPage : BasePage
   {
       public MainPage()
       {
           InitializeComponent();
           // Init runs after InitializeComponent so the named Host element already exists when it
           // is reached.
           Init();
       }
   }
}
