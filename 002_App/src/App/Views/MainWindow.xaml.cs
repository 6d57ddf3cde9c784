namespace App.Views
{
	using System.Windows;
	using System.Windows.Controls;
	
	/// <summary>
	/// Interaction logic for MainWindow
	/// </summary>
	public sealed partial class MainWindow : LoadableView
	{
		/// <summary>
		/// Loads the layout declared in MainWindow.xaml when the window is created.
		/// </summary>
		public MainWindow()
		{
			// Without this call the window has none of its markup-defined content.
			InitializeComponent();
		}
	}
}
