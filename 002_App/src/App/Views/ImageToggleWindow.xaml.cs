/*
 * Window showing at most one of two images, selected by a three-state value; SetToggleState stores
 * the value and updates visibility, GetToggleState just returns it.
 */
namespace App.Views
{
    public sealed partial class ImageToggleWindow : ViewBase
    {
        private bool? toggleState;

        public ImageToggleWindow()
        {
            InitializeComponent();
        }

        public bool? GetToggleState()
        {
            return toggleState;
        }

        /// <summary>
        /// true shows FirstImage, false shows SecondImage; Hidden keeps each image's layout space.
        /// </summary>
        public void SetToggleState(bool? state)
        {
            toggleState = state;
            if (toggleState == true)
            {
                FirstImage.Visibility = System.Windows.Visibility.Visible;
                SecondImage.Visibility = System.Windows.Visibility.Hidden;
            }
            if (toggleState == false)
            {
                FirstImage.Visibility = System.Windows.Visibility.Hidden;
                SecondImage.Visibility = System.Windows.Visibility.Visible;
            }
            // Null hides both images instead of leaving the previous one shown.
            if (toggleState == null)
            {
                FirstImage.Visibility = System.Windows.Visibility.Hidden;
                SecondImage.Visibility = System.Windows.Visibility.Hidden;
            }
        }
    }
}
