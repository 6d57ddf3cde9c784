/*
 * Shows one of two elements, Visible or Invisible, according to a three-state toggle that the page
 * stores and returns unchanged through GetToggleState.
 */
using System.Windows;
using System.Windows.Controls;

namespace Views
{
    public sealed partial class ImageTogglePage : App.Views.ViewBase
    {
        private bool? toggleState;

        public ImageTogglePage()
        {
            InitializeComponent();
        }

        public bool? GetToggleState()
        {
            return toggleState;
        }

        public void SetToggleState(bool? value)
        {
            // Stored before the visibility update, so a null value is kept and returned as it was
            // given.
            toggleState = value;

            if (toggleState != null)
            {
                if (toggleState.Value)
                {
                    // Hidden rather than Collapsed keeps each element's layout space, so switching
                    // does not reflow the page.
                    Visible.Visibility = Visibility.Visible;
                    Invisible.Visibility = Visibility.Hidden;
                }
                else
                {
                    Visible.Visibility = Visibility.Hidden;
                    Invisible.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // Null hides both elements, so neither state is shown.
                Visible.Visibility = Visibility.Hidden;
                Invisible.Visibility = Visibility.Hidden;
            }
        }
    }
}
