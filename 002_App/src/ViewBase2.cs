using System.Windows;
using System.Windows.Input;
using App.Views;
using Zalsatra.Core.BaseTypes;

public abstract partial class ViewBase2 : PageBase
{
	/// <summary>
	/// Holds the binding and flags that decide how OnPreviewKeyDown reacts to Enter.
	/// </summary>
	public sealed class NavigationState
	{
		private ControlBinding selectedItem;

		private LayoutFlags navigationFlags;

		public ControlBinding GetSelectedItem()
		{
			return selectedItem;
		}

		public void SetSelectedItem(ControlBinding l)
		{
			selectedItem = l;
		}

		public LayoutFlags GetNavigationFlags()
		{
			return navigationFlags;
		}

		public void SetNavigationFlags(LayoutFlags l)
		{
			navigationFlags = l;
		}
	}

	private NavigationState navigationState = new NavigationState();

	private NavigationState GetNavigationState()
	{
		return navigationState;
	}

	private void SetNavigationState(NavigationState l)
	{
		navigationState = l;
	}

	protected ViewBase2()
	{
		ShowInTaskbar = false;
		IsTabStop = false;
		base.PreviewKeyDown += OnPreviewKeyDown;
		SetFocusMode(FocusMode.Content);
	}

	private FocusMode focusMode;

	/// <summary>
	/// Where the keyboard focus goes when the window has loaded: Content moves it to the first
	/// control that takes it, so Enter (OnPreviewKeyDown) works from the start; Window leaves it.
	/// </summary>
	public void SetFocusMode(FocusMode mode)
	{
		if (focusMode != FocusMode.Content && mode == FocusMode.Content)
		{
			Loaded += OnLoadedFocusContent;
		}
		else if (focusMode == FocusMode.Content && mode != FocusMode.Content)
		{
			Loaded -= OnLoadedFocusContent;
		}
		focusMode = mode;
	}

	private void OnLoadedFocusContent(object sender, RoutedEventArgs e)
	{
		MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
	}

	/// <summary>
	/// Loads the page from a file (ViewLauncher opens a tool page for a file of its extension). The
	/// pages override this job under several hook names (Codec24 OnOpen, VolumeCalculatorPage
	/// TryOpenFile, TransformEditorWindow and PointListView LoadFile, Codec15 TryOpenPath); each
	/// base hook refuses, so the page's own one does the loading.
	/// </summary>
	public bool Open(FileHandle file, BuildNode node)
	{
		Zalsatra.Core.Io.GPathName path = file.GetPathName();
		return OnOpen(path, node) || TryOpenFile(path, node) || LoadFile(path, node) || TryOpenPath(path, node);
	}

	public void SetNavigationTarget(ControlBinding l, LayoutFlags m)
	{
		GetNavigationState().SetSelectedItem(l);
		GetNavigationState().SetNavigationFlags(m);
	}

	public override void ApplyDefaultBehavior(BuildNode l)
	{
		l.GetKey();
	}

	/// <summary>
	/// Only Enter is handled, and only when focus sits inside a dialog element whose binding equals
	/// the selected item. EnterConfirms wins over EnterMovesNext. With neither flag set, the key is
	/// not marked handled.
	/// </summary>
	private void OnPreviewKeyDown(object l, KeyEventArgs m)
	{
		if (m.Key != Key.Enter)
		{
			return;
		}
		DependencyObject focusedElement = FocusManager.GetFocusedElement(this) as DependencyObject;
		if (focusedElement != null)
		{
			DependencyObject dialogElement = DialogHelper.FindDialogAncestor(focusedElement);
			if (dialogElement == null)
			{
				return;
			}
			ControlBinding binding = new ControlBinding(DialogHelper.FindDialogGroup(dialogElement), DialogHelper.GetDialogDataType(dialogElement));
			if (binding != GetNavigationState().GetSelectedItem())
			{
				return;
			}
			// For Num-scoped bindings, NotifyChange (the point of the typed id fills the group) runs
			// before the confirm or move.
			if (binding.Scope() == BindingScope.Num)
			{
				NotifyChange(binding.Key());
			}
			if ((GetNavigationState().GetNavigationFlags() & LayoutFlags.EnterConfirms) != 0)
			{
				Dispatch(new BuildNode(EventKind.Confirm));
				m.Handled = true;
			}
			else if ((GetNavigationState().GetNavigationFlags() & LayoutFlags.EnterMovesNext) != 0)
			{
				PostEvent((BuildNode)EventKind.MoveNext);
				m.Handled = true;
			}
		}
	}

	/// <summary>
	/// With no item, a point is parsed from the group, and the method returns if parsing fails. The
	/// stored id is always the one after the source id.
	/// </summary>
	[MarkerAttribute(2)]
	internal void ApplyPointSelection(ControlGroup l, IKeyedItem m)
	{
		ClearGroup(l);
		PointId pointId;
		if (m == null)
		{
			if (!TryGetPointId(l, out pointId, null, ValueFormatter.ParseOptions.AnyPoint))
			{
				return;
			}
		}
		else
		{
			pointId = m.GetPointId();
		}
		pointId = pointId.Next();
		SetPrefixAndNum(l, pointId);
		SetEnabled(l, BindingScope.Num, true);
		SetFieldModified(l, BindingScope.Num, true);
	}

	/// <summary>
	/// Success gives true. NeedsConfirmation gives true only if the user answers Yes. Every other
	/// result gives false.
	/// </summary>
	protected bool IsAcceptableKey(DrawingElement.CalcResult result)
	{
		if (result != DrawingElement.CalcResult.Success)
		{
			if (result == DrawingElement.CalcResult.NeedsConfirmation)
			{
				if (AppHost.ShowErrorMessage(LogLevel3.Warning, LocalizedStrings4.LocalizedText205(), null, null, MessageOptions.YesNoCancel) != global::DialogResult.Yes)
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
		return true;
	}
}
