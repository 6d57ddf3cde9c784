/*
 * A page that runs InitializeComponent and then InitializeWindow on construction, and sends focus
 * to FocusTarget whatever argument SetFocus receives.
 */
using System.Windows;

namespace App.Views
{
    /// <summary>
    /// ButtonPage.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class ButtonPage : PageBase2
    {
        public ButtonPage()
        {
            InitializeComponent();
            InitializeWindow();
        }

        public override bool SetFocus(bool focusAccessibleElement = true)
        {
            return FocusTarget.Focus();
        }
    }
}
