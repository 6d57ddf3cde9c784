/*
 * Code-behind for a help page whose constructor only loads its XAML layout.
 */
using System.Windows;

namespace Views
{
    public sealed partial class HelpPage : App.Views.ViewBase
    {
        public HelpPage()
        {
            InitializeComponent();
        }
    }
}
