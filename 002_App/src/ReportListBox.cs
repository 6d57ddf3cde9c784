using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

public sealed class ReportListBox : MenuBinderBase, IViewHost
{
	/// <summary>
	/// View for section list.
	/// </summary>
	private FrameworkElement view;

	/// <summary>
	/// Constructor (binds UI element to the presenter)
	/// </summary>
	/// <param name="element">UI element</param>
	public ReportListBox(FrameworkElement element) : base(element)
	{
	}

	/// <summary>
	/// Binds UI element to this presenter.
	/// </summary>
	/// <param name="element">UI element</param>
	public override void SetView(FrameworkElement element)
	{
		view = element;
		// The handler is attached on every call, so binding the same element twice raises the
		// selection handler twice per click.
		this.view.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.OnPreviewMouseLeftButtonUp);
	}

	/// <summary>
	/// Sets section as current section.
	/// </summary>
	/// <param name="sender">Event sender</param>
	/// <param name="e">Event arguments</param>
	private void OnPreviewMouseLeftButtonUp(object sender, RoutedEventArgs e)
	{
		// Only a ListBox sender is handled; other elements raising the event are ignored.
		ListBox listBox = (sender as ListBox);

		if(listBox != null)
		{
			// Items that are not ReportListItem, or no selection, leave the current item
			// unchanged.
			ReportListItem item = (listBox.SelectedItem as ReportListItem);

			if(item != null)
			{
				this.SetCurrentItem(item.Report);
			}
		}
	}

	/// <summary>
	/// Reacts to data change.
	/// </summary>
	/// <param name="context">Menu context</param>
	public override void SetPresenter(MenuContext context)
	{
		// A view that is not a ListBox makes this a no-op, so the list is never filled.
		var listBox = view as ListBox;

		if(listBox == null)
		{
			return;
		}

		// The list is rebuilt from scratch on every data change, which drops any selection.
		listBox.Items.Clear();

		for(int i = 0; i < DocumentManager.GetHost().layout.GetList().Count; i++)
		{
			var itemContext = DocumentManager.GetHost().layout.GetList()[i];

			var item = new ReportListItem
			{
				Report = itemContext,
				Content = string.Format(CacheDecoder.LookupString(1405698077), i + 1, itemContext.GetTruncatedTitle()),
			};

			listBox.Items.Add(item);
		}
	}

	/// <summary>
	/// List entry that carries the item context it was built from, so a click can select it.
	/// </summary>
	public sealed class ReportListItem : ListBoxItem
	{
		public ItemContext Report;
	}
}
