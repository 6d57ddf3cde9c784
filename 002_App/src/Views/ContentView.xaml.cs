using System.Windows;
using System.Windows.Controls;

namespace Views
{
    /// <summary>
    /// Interaction logic for ContentView.xaml
    /// </summary>
    public sealed partial class ContentView : App.Views.ViewBase
    {
        public ContentView()
        {
            // Builds the element tree from ContentView.xaml; the XAML root must match ViewBase.
            InitializeComponent();
        }
    }
}
