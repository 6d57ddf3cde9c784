/*
 * Window code-behind whose only behavior is loading its XAML-declared layout when constructed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;
using System.Windows.Markup;
using System.Printing;
using System.Windows.Xps;

namespace Views { 
    public sealed partial class MainWindow5 : App.Views.ViewBase
    {
        public MainWindow5()
        {
            // Builds the markup-defined elements; named elements stay null until this runs.
            InitializeComponent(); 
        } 
    }
}
