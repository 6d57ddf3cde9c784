using System.Windows;
using System.Windows.Controls;

namespace App.Views
{
	/// <summary>
	/// Shows the update notices that apply to the running program (UpdateChecker.ProcessUpdates, when
	/// the update settings ask for notices): each notice's name and notes, one under the other. No
	/// markup of it is in the sources, so it is built in code in its plainest form.
	/// </summary>
	public sealed class UpdateNoticeWindow : Window
	{
		public UpdateNoticeWindow(UpdateChecker checker)
		{
			SizeToContent = SizeToContent.WidthAndHeight;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			ResizeMode = ResizeMode.NoResize;
			StackPanel notices = new StackPanel();
			notices.Margin = new Thickness(10);
			foreach (UpdateChecker.UpdateEntry entry in checker.GetEntries())
			{
				TextBlock name = new TextBlock();
				name.Text = entry.GetEntryName();
				name.FontWeight = FontWeights.Bold;
				notices.Children.Add(name);
				TextBlock notes = new TextBlock();
				notes.Text = entry.GetEntryNotes();
				notes.TextWrapping = TextWrapping.Wrap;
				notes.MaxWidth = 480;
				notes.Margin = new Thickness(0, 0, 0, 10);
				notices.Children.Add(notes);
			}
			Content = new ScrollViewer { Content = notices, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, MaxHeight = 600 };
		}
	}
}
