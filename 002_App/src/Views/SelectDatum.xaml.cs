/*
 * A page with a value text box and a browse button that opens a SelectionDialog seeded with the
 * box's current text and the registry's code table.
 */
namespace Views
	{
	public sealed partial class TextEntryPage : App.Views.ViewBase
		{
		public TextEntryPage
			()
			{
			this.InitializeComponent();
			this.valueText.Style = StyleProvider.FindStyle(this, StringLookup.lih(-1417876410));
			this.browseButton.Style = StyleProvider.FindStyle(this, StringLookup.lih(-1417872136));
			ToolTipHelper.SetToolTip(this, Catalog.InputPageHint(), ToolTipHelper.BindingMode.Children);
			}

		private void OnBrowseClick
			(object sender, System.Windows.RoutedEventArgs e)
			{
			App.Views.SelectionDialog dialog = new App.Views.SelectionDialog();
			dialog.SetSelectedKey(this.valueText.Text);
			dialog.SetCatalog(CodeTableRegistry.GetCodeTable());
			bool? result = dialog.ShowDialog();
			// The text changes only when the dialog returns true and has a selected key; otherwise
			// the typed value stays as it was.
			if (result == true && dialog.GetSelectedKey() != null)
				{
				this.valueText.Text = dialog.GetSelectedKey().ToString();
				}
			}
		}
	}
