/*
 * A combo box whose SelectionChanged handler can be attached or detached at run time by calling
 * SetSelectionTracking.
 */
using System.Windows.Controls;

namespace Views
{
	public sealed class SelectionNotifyComboBox : ComboBox
    {
        public SelectionNotifyComboBox()
        {
        }

        /// <summary>
        /// Each call with true adds another subscription, so two true calls make the handler run
        /// twice per change until a false call removes one.
        /// </summary>
        public void SetSelectionTracking(bool isSet)
        {
            if (isSet)
            {
                this.SelectionChanged += HandleSelectionChanged;
            }
            else
            {
                this.SelectionChanged -= HandleSelectionChanged;
            }
        }

        protected void HandleSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
