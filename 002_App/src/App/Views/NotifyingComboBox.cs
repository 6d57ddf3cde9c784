/*
 * A ComboBox whose SelectionChanged subscription to its own handler is switched on or off by the
 * caller.
 */
using System.Windows.Controls;

namespace App.Views
{
    public sealed class NotifyingComboBox : ComboBox
    {
		public NotifyingComboBox()
		{
		}

		/// <summary>
		/// Calls don't check whether the handler is attached, so enabling twice subscribes it
		/// twice, and undoing that takes two disabling calls.
		/// </summary>
		public void SetSelectionTracking(bool enabled)
		{
			if (enabled)
			{
				base.SelectionChanged += this.OnSelectionChanged;
			}
			else
			{
				base.SelectionChanged -= this.OnSelectionChanged;
			}
		}

		protected void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}
    }
}
