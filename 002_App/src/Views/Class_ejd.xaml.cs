/*
 * Loads the window's XAML, runs the base window setup, then gives the editor text box a style
 * looked up at runtime.
 */
#pragma warning disable CS1591

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Views
{
    public sealed partial class CodeEditorWindow : App.Views.ViewBase
    {
        public CodeEditorWindow()
        {
            InitializeComponent();

            InitializeWindow();

            // This must come after InitializeComponent, which creates EditorTextBox from the XAML.
            EditorTextBox.Style = StyleProvider.FindStyle(this, StringLookup.lih(-1417872175));
        }
    }
}
