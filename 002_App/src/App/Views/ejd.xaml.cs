/*
 * Keeps a ReportData that callers must set before use, and passes the option checks and visibility
 * changes on to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Controls.Ribbon.Primitives;

namespace App.Views
{
	public sealed partial class ShellView : EditorWindowBase, IFlagSettings
	{
		private readonly string title;
		/// <summary>
		/// Starts null, so SetController must run before any call that goes through GetController.
		/// </summary>
		private ReportData controller = null;

		public ShellView()
			: base()
		{
			InitializeComponent();
		}

		public override string Title()
		{
			return title;
		}

		public ReportData GetController()
		{
			return controller;
		}

		public void SetController(ReportData controller)
		{
			this.controller = controller;
		}

		/// <summary>
		/// Asks the controller to prepare, then returns true whatever Prepare did.
		/// </summary>
		public bool IsVisible()
		{
			GetController().Prepare();
			return true;
		}

		public bool HasOption(string option)
		{
			return GetController().Matches(option);
		}

		public void IsVisible(bool visible = true)
		{
			GetController().SetVisible(visible);
		}
	}
}
