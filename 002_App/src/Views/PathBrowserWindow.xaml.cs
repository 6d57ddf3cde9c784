/*
 * WPF window whose OpenPath passes the given path to the read-only file check of the controller's
 * shell model.
 */
using Zalsatra.Core;
using Zalsatra.Windows;
using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.Io;
using System.Windows.Threading;
using Zalsatra.Utils;

namespace Views
{
	/// <summary>
	/// Логика взаимодействия для PathBrowserWindow.xaml
	/// </summary>
	public sealed partial class PathBrowserWindow : App.Views.ViewWindowBase {
		public PathBrowserWindow() {
			// Builds the XAML-defined layout, so it must run before any named control is touched.
			InitializeComponent();
		}
		public void OpenPath(GPathName path) {
			Controller.GetShellModel().IsReadOnlyFile(path);
		}
	}
}
