using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace App.Views
{
    /// <summary>
    /// Interaction logic for TextInputControl.xaml
    /// </summary>
    public sealed partial class TextInputControl : CoordinateRecord2
    {
        /// <summary>
        /// Text box control. Its style is resolved from resources once, at construction.
        /// </summary>
        public TextInputControl()
        {
            InitializeComponent();
            InputTextBox.Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405758118));
        }
    }
}
