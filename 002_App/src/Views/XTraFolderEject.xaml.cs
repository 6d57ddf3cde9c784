using System.Windows.Controls;

namespace Views
{
    /// <summary>
    /// Interaction logic for XTraFolderEject.xaml
    /// </summary>
    public sealed partial class XTraFolderEject : ViewBase
    {
        public XTraFolderEject()
        {
            // Loads the XAML layout; constructing the view fails without this call.
            this.InitializeComponent();
        }
    }
}
