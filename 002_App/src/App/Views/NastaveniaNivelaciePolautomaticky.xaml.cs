/*
 * Window for text input whose input box gets a style found by a key from the cached string table.
 */
#pragma warning disable CS1591

namespace App.Views
{
    using System.Windows;
    using System.Windows.Controls;


    /// <summary>
    /// NastaveniaNivelaciePolautomaticky
    /// </summary>
    public sealed partial class TextInputWindow : ViewBase
    {
        public TextInputWindow()
        {
            InitializeComponent();
            // This must run after InitializeComponent, because InputBox exists only once the XAML
            // is loaded.
            InputBox.Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405758147));
        }
    }
}
