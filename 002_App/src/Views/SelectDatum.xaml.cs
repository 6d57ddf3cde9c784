namespace Views
	{
	public sealed partial class TextEntryPage : App.Views.ViewBase
		{
		public TextEntryPage
			()
			{
			this.InitializeComponent();
			this.valueText.Style = StyleProvider.scz(this, StringLookup.lih(-1417876410));
			this.browseButton.Style = StyleProvider.scz(this, StringLookup.lih(-1417872136));
			BindingOptions.zng(this, PropertyIds.trq(), BindingOptions.BindingOption.Required);
			}

		private void OnBrowseClick
			(object sender, System.Windows.RoutedEventArgs e)
			{
			EditorDialog dialog = new EditorDialog();
			dialog.adpw(this.valueText.Text);
			dialog.adpu(Catalog.mns());
			bool? result = dialog.ShowDialog();
			// Text changes only when the dialog closes with true and has a selection, so a cancel
			// keeps the old value.
			if (result == true && dialog.adpv() != null)
				{
				this.valueText.Text = dialog.adpv().ToString();
				}
			}
		}
	}
