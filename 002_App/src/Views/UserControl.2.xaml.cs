/*
 * Code-behind for a loading page whose constructor only loads its XAML layout.
 */
using System.Windows;

namespace Views
{
    public sealed partial class LoadingPage : ComponentBase
    {
        public LoadingPage()
        {
            InitializeComponent();
        }
    }
}
