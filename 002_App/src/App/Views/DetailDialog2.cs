using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// The detail of a result row's style (ResultsPage's show-detail button): the descriptor's
    /// label and its description, read-only. The first commit opens this dialog but holds neither
    /// its code nor its markup; this is its plainest working form.
    /// </summary>
    public sealed class DetailDialog2 : Window
    {
        private readonly ValueDescriptor descriptor;

        public DetailDialog2(ValueDescriptor descriptor)
        {
            this.descriptor = descriptor;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Title = descriptor.GetLabel();
            Content = new TextBox { Text = descriptor.Describe(), IsReadOnly = true };
        }

        public ValueDescriptor GetDescriptor()
        {
            return descriptor;
        }
    }
}
