/*
 * Dialog window whose constructor runs InitializeComponent first, then InitializeWindow for window
 * setup.
 */
using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    public sealed partial class EditorDialog : DialogWindowBase
    {
        public EditorDialog()
        {
            this.InitializeComponent();
            this.InitializeWindow();
        }
    }
}
