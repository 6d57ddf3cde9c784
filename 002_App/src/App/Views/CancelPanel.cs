using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// The cancel button of the progress window (ProgressWindow.xaml): shown while work can be
    /// cancelled, it takes the click, the "aborting" text and disables itself as a button does.
    /// </summary>
    public class CancelPanel : Button
    {
    }
}
