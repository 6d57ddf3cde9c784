/*
 * Dialog window whose layout comes from its XAML markup.
 */
namespace Views
{
    public sealed partial class MainWindow6 : App.Views.DialogWindowBase
    {
        public MainWindow6()
        {
            // Loads the XAML-declared controls before anything uses them.
            InitializeComponent();
        }
    }
}
