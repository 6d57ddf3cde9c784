/*
 * WPF window code-behind whose constructor only loads its XAML-defined content.
 */
namespace Views
{
    public sealed partial class MainWindow2 : System.Windows.Window, System.Windows.Markup.IComponentConnector
    {
        public MainWindow2()
        {
            // Named elements from the markup stay null until this call has run.
            InitializeComponent();
        }
    }
}
