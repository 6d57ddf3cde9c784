/*
 * Loads the window's markup through InitializeComponent, then calls InitializeWindow, in that
 * order.
 */
using System.Windows;
using System.Windows.Controls;
namespace App.Views
{
    public sealed partial class DelegateHostWindow
    {
        public DelegateHostWindow()
        {
            InitializeComponent();
            InitializeWindow();
        }
    }
}
