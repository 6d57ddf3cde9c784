using System.Windows.Controls;

namespace App.Views
{
    /// <summary>
    /// The select button of the option panel (OptionPanel.xaml): a button the panel shows or
    /// collapses (ShowSelectButton) and gives its tool tip.
    /// </summary>
    public class SelectButton : Button
    {
    }
}
