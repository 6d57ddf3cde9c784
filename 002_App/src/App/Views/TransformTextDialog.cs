using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// A dialog that shows a calibration transform as read-only text (CoordinateDialog,
    /// PointDetailsDialog): the transform is handed in with SetTransform, and each dialog says what
    /// of it the text holds.
    /// </summary>
    public abstract class TransformTextDialog : Window
    {
        private CalibrationTransform transform;

        protected TransformTextDialog()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        public CalibrationTransform GetTransform()
        {
            return transform;
        }

        public void SetTransform(CalibrationTransform value)
        {
            transform = value;
            Content = new TextBox { Text = Describe(value), IsReadOnly = true };
        }

        protected abstract string Describe(CalibrationTransform value);
    }
}
