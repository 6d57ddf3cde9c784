/*
 * Window whose content comes entirely from its markup; the constructor only loads that markup.
 */
using System.Windows;

namespace App.Views
{
    public sealed partial class HostWindow2 : ViewBase
    {
        public HostWindow2()
        {
            this.InitializeComponent();
        }
    }
}
