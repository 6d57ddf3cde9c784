/*
 * Partial code-behind class whose only logic is a constructor that loads its XAML-declared
 * content.
 */
using App.Views;
using ClosedXML.Excel;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Path = System.IO.Path;

namespace App.Views
{
    /// <summary>
    /// OptionsWindow.xaml 的互動邏輯
    /// </summary>
    public sealed partial class ComponentWindow : ViewBase
    {
        public ComponentWindow()
        {
            // Builds the XAML-declared elements, so any later constructor code that uses named
            // controls must come after this call.
            InitializeComponent();
        }
    }
}
