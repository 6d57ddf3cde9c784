using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    public sealed partial class LabeledTextBoxControl : DialogWindowBase
    {
        public LabeledTextBoxControl()
        {
            InitializeComponent();
            InitializeWindow();
            // Marks the inner button as default so pressing Enter triggers it; any other kind of
            // element is left alone.
            FrameworkElement element = ElementFinder.FindDialogElement(this, ElementId.InnerControl, ColumnSlot.GetNone(), ColumnSlot.GetNone());
            if (element is Button button)
            {
                button.IsDefault = true;
            }
        }
    }
}
