/*
 * A plot window that uses its view model for drawing, zooming and panning and connects the toolbar
 * commands to it. The constructor subscribes to configuration changes, attaches a drag-drop
 * hotspot and the viewer commands, hooks Loaded, and then binds the commands. Configuration
 * changes and loading both lead to RefreshView, which has the view model redraw. Clicking a GPoint
 * adds it to the viewer. The busy state is the view model's manual-zoom flag.
 */
using Zalsatra.Core.BaseTypes;
using System;
using System.Windows;
using System.Windows.Input;

namespace App.Views
{
    public sealed partial class MainWindow2 : PageBase, IKeyProvider
    {
        private readonly string helpKey;
        private readonly string windowKey = CacheDecoder.LookupString(1405728124);

        public MainWindow2()
        {
            InitializeComponent();
            // Any configuration-change notification reaches OnConfigurationChanged, which redraws
            // the plot.
            EventBus.Subscribe(NotificationKind.ConfigurationChanged, this, null, new EventHandler<ChangeArgs>(OnConfigurationChanged), 0);
            FieldFormWindow.AttachHotspot(this, new DragDropInfo(LayoutHolder.MainSlot, BindingMode.Linked));
            ViewerCommands.AttachViewer(this);
            // The first draw waits until the window has loaded.
            Loaded += new RoutedEventHandler(OnLoaded);
            BindCommands();
        }

        public override string GetWindowKey()
        {
            return windowKey;
        }

        public override string GetHelpKey()
        {
            return helpKey;
        }

        private ToolMode GetToolMode()
        {
            return viewModel.GetToolMode();
        }

        private void SetToolMode(ToolMode value2)
        {
            viewModel.SetToolMode(value2);
        }

        /// <summary>
        /// IsBusy and SetBusy read and write the view model's manual-zoom flag; ResetBusy and zoom
        /// extents clear it.
        /// </summary>
        public bool IsBusy()
        {
            return viewModel.GetManualZoom();
        }

        public void SetBusy(bool value)
        {
            viewModel.SetManualZoom(value);
        }

        public void OnConfigurationChanged(object x, ChangeArgs y)
        {
            RefreshView();
        }

        protected void OnLoaded(object x, RoutedEventArgs y)
        {
            RefreshView();
        }

        /// <summary>
        /// Clears the viewer and reports the request as handled.
        /// </summary>
        public override bool HandleRequest(BuildNode x)
        {
            ViewerCommands.ClearViewer();
            return true;
        }

        /// <summary>
        /// Only GPoint values are added, with the default label alignment and placement. Any other
        /// IPointData is ignored, yet the click is still reported as handled.
        /// </summary>
        internal override bool HandleClick(IPointData x, ControlGroup y, SessionState z, RowSelectedArgs k = null)
        {
            if (x is GPoint ptsel)
            {
                ViewerCommands.AddPoint(ptsel, ViewerCommands.LabelAlignment.Default, ViewerCommands.LabelPlacement.Default);
            }
            return true;
        }

        public void RefreshView()
        {
            viewModel.Redraw();
        }

        private void CanExecuteCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            // Every bound command is always enabled.
            e.CanExecute = true;
        }

        /// <summary>
        /// Sets the idle tool mode and clears the manual-zoom flag before the redraw.
        /// </summary>
        private void OnZoomExtents(object sender, ExecutedRoutedEventArgs e)
        {
            SetToolMode(ToolMode.Idle);
            SetBusy(false);
            RefreshView();
        }

        private void OnZoomIn(object sender, ExecutedRoutedEventArgs e)
        {
            viewModel.ZoomIn();
        }

        private void OnZoomOut(object sender, ExecutedRoutedEventArgs e)
        {
            viewModel.ZoomOut();
        }

        /// <summary>
        /// Switches to pan mode and resets the view model's current interaction, with no redraw.
        /// </summary>
        private void OnPan(object sender, ExecutedRoutedEventArgs e)
        {
            SetToolMode(ToolMode.Pan);
            viewModel.ResetInteraction();
        }

        private void OnChooseFont(object sender, ExecutedRoutedEventArgs e)
        {
            // The picker edits the display settings' PlotFont. The change is announced and the
            // view redrawn only when the dialog is confirmed.
            FontPicker fontPicker = new FontPicker(AppHost.GetUserSettings().GetDisplaySettings().PlotFont);
            if (fontPicker.ShowFontDialog())
            {
                SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetDisplaySettings(), null);
                RefreshView();
            }
        }

        public void SetTitle(string s)
        {
            // A null, empty or whitespace-only title falls back to Strings.DefaultTitle.
            if (string.IsNullOrWhiteSpace(s))
            {
                ((Window)this).Title = Strings.DefaultTitle;
            }
            else
            {
                ((Window)this).Title = s;
            }
        }

        public void ResetBusy()
        {
            SetBusy(false);
            RefreshView();
        }

        /// <summary>
        /// Passes the index and position unchanged to the view model's ZoomAt.
        /// </summary>
        public void SetGeometry(int pIndex, double pXPoss, double pYPoss)
        {
            viewModel.ZoomAt(pIndex, pXPoss, pYPoss);
        }

        public void BindCommands()
        {
            // Each toolbar command is bound with no key gesture, and all share CanExecuteCommand.
            FieldFormWindow.BindCommand(this, Commands.ToolbarCommand1, new ExecutedRoutedEventHandler(OnZoomExtents), new CanExecuteRoutedEventHandler(CanExecuteCommand), Key.None, ModifierKeys.None);
            FieldFormWindow.BindCommand(this, Commands.ToolbarCommand2, new ExecutedRoutedEventHandler(OnZoomIn), new CanExecuteRoutedEventHandler(CanExecuteCommand), Key.None, ModifierKeys.None);
            FieldFormWindow.BindCommand(this, Commands.ToolbarCommand3, new ExecutedRoutedEventHandler(OnZoomOut), new CanExecuteRoutedEventHandler(CanExecuteCommand), Key.None, ModifierKeys.None);
            FieldFormWindow.BindCommand(this, Commands.ToolbarCommand4, new ExecutedRoutedEventHandler(OnPan), new CanExecuteRoutedEventHandler(CanExecuteCommand), Key.None, ModifierKeys.None);
            FieldFormWindow.BindCommand(this, Commands.ToolbarCommand5, new ExecutedRoutedEventHandler(OnChooseFont), new CanExecuteRoutedEventHandler(CanExecuteCommand), Key.None, ModifierKeys.None);
            FieldFormWindow.BindCommand(this, Commands.ToolbarCommand6, new ExecutedRoutedEventHandler((sender, e) =>
            {
            }), new CanExecuteRoutedEventHandler(CanExecuteCommand), Key.None, ModifierKeys.None);
            FieldFormWindow.BindCommand(this, Commands.ToolbarCommand7, new ExecutedRoutedEventHandler((sender, e) =>
            {
                // Resets the viewer's document, passing null.
                ViewerCommands.ResetDocument(null);
            }), new CanExecuteRoutedEventHandler(CanExecuteCommand), Key.None, ModifierKeys.None);
        }

        private sealed class LayoutHolder : KeyHolderBase
        {
            /// <summary>
            /// Group 0 is the slot the constructor gives to the drag-drop hotspot.
            /// </summary>
            internal static readonly ControlGroup MainSlot = new ControlGroup(0);
        }
    }
}
