/*
 * Sets up a one-character input box: it applies a looked-up style, limits MaxLength to 1 and
 * attaches a hint tooltip.
 */
using System.Windows.Controls;

namespace App.Views
{
	public sealed partial class SingleCharInput : ViewBase
	{
		public SingleCharInput()
		{
			InitializeComponent();
			InputBox.Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405763256));
			InputBox.SetValue(TextBox.MaxLengthProperty, 1);
			ToolTipHelper.SetToolTip(this, ResourceStrings6.InputHint(), ToolTipHelper.BindingMode.OneWay);
		}
	}
}
