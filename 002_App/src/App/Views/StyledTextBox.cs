/*
 * A TextBox that applies a style looked up by key when constructed.
 */
using System.Windows.Controls;

namespace App.Views
{
	public sealed class StyledTextBox : TextBox
	{
		public StyledTextBox()
		{
			Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405761963));
		}
	}
}
