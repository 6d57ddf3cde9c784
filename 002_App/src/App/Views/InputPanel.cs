using System;
using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// An input field of a page (PointDistanceWindow's distance limit field): a text box that tells
    /// the handlers given to AddChangedHandler of each change of its text.
    /// </summary>
    public sealed class InputPanel : InputTextBox
    {
        public void AddChangedHandler(EventHandler<EventArgs> handler)
        {
            TextChanged += (object sender, TextChangedEventArgs e) => handler(this, EventArgs.Empty);
        }
    }
}
