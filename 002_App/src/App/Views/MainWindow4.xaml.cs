/*
 * Window with no logic of its own beyond loading its markup.
 */
namespace App.Views
{
    public sealed partial class MainWindow4 : ViewBase
    {
        public MainWindow4()
        {
            InitializeComponent();
        }
    }
}
