/*
 * Builds the note view's XAML content, sets up its window, then applies a style looked up by key
 * to the note text box.
 */
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.AvalonEdit.CodeCompletion;
using log4net;

namespace App.Views
{
	/// <summary>
	/// Interaction logic for MultilineDialog.xaml
	/// </summary>
	public sealed partial class NoteView : DefaultPlaceholder
	{
		public NoteView()
		{
			InitializeComponent();
			InitializeWindow();
			noteTextBox.Style = StyleProvider.FindStyle(this, CacheDecoder.LookupString(1405757484));
		}
	}
}
