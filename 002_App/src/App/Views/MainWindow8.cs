/*
 * Builds and wires up the application's main window and keeps its menus and tabs in step with the
 * data. The constructor registers the window and its service objects with AppHost, loads settings,
 * the code and type tables and a projection file, then hooks up view listeners, drop targets and
 * EventBus subscriptions, starts background tasks and opens startup data sources. After the window
 * loads, OnLoaded picks the menu or ribbon grid, restores the layout and sets the run state to
 * Running. OnClosing saves state and settings, then takes things down in a fixed order. Ribbon
 * tabs, menu entries and toolbars follow the type of the current data source.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Daemons;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

namespace App.Views
{
	///<summary>This is the main window of the ZALSATRA programme.</summary>
	public sealed partial class MainWindow8 : BaseWindow, IDragDropHandler, ICommandSink
	{
		/// <summary>
		/// Set as the very first step of the constructor, before the Closing check, so GetInstance
		/// returns this window even when the rest of the setup is skipped.
		/// </summary>
		private static MainWindow8 instance;
		private readonly CommandBindings commandBindings;
		/// <summary>
		/// Drop-target group; HandleDrop compares the sender's group to this one and to pointGroup
		/// by reference to decide what a drop does.
		/// </summary>
		private readonly ControlGroup dataSourceGroup = new ControlGroup(0);
		private readonly ControlGroup pointGroup = new ControlGroup(101);
		/// <summary>
		/// Views that OnSourcesChanged updates; each one gets the document host's layout as its
		/// presenter whenever the layout items change.
		/// </summary>
		public List<IViewHost> dataListeners = new List<IViewHost>();

		public MainWindow8()
		{
			SetInstance(this);
			// When the application is already closing, the window stays registered but gets no
			// dispatchers, settings, handlers or subscriptions.
			if (AppHost.GetRunState() == AppHost.ApplicationMode.Closing)
			{
				return;
			}
			AppHost.InitializeDispatchers(this);
			ProgressWorker.SetParentWindow(this);
			Logger.WriteLog(CacheDecoder.LookupString(1405972950), null);
			AppHost.SetRunState(AppHost.ApplicationMode.Starting);
			if (AppState.DisabledFeatures.IsFeatureThree())
			{
				CoordinateHelpers.Initialize();
			}
			commandBindings = new CommandBindings(this);
			Logger.WriteLog(CacheDecoder.LookupString(1405972788), null);
			AppHost.SetMainWindow(this);
			AppHost.SetViewState(this);
			Logger.WriteLog(CacheDecoder.LookupString(1405972761), null);
			AppHost.SetLogger(new WindowManager());
			Logger.WriteLog(CacheDecoder.LookupString(1405972854), null);
			AppHost.SetActiveDocument(new DocumentManager());
			Logger.WriteLog(CacheDecoder.LookupString(1405972654), null);
			Logger.WriteLog(CacheDecoder.LookupString(1405972656), null);
			Logger.WriteLog(CacheDecoder.LookupString(1405972639), null);

			// The settings file is created if it is missing. Its items are loaded from that file's
			// folder before the path is made current and written to the registry.
			GPathName settingsPath = SettingsManager.EnsureFileExists(AppHost.GetUserSettings().GetFilePath());
			SettingsManager.LoadItems(settingsPath.GetFolder());
			SettingsManager.ChangeSettingsPath(settingsPath);
			SettingsManager.WriteRegistryPath(settingsPath);

			Logger.WriteLog(CacheDecoder.LookupString(1405972735), null);
			GeometryFactory.Initialize();
			Logger.WriteLog(CacheDecoder.LookupString(1405972698), null);
			// Named elements such as PageView, MainRibbon, MainMenu and StatusGrid exist only
			// after this call, so every step that uses them comes after it.
			InitializeComponent();
			Logger.WriteLog(CacheDecoder.LookupString(1405972535), null);
			if (PageView == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405972585));
			}
			AppHost.SetDataStore(PageView);
			PageView.RefreshAll();
			AppHost.SetReportWriter(new StatusBarPresenter(this));
			DdeConstants.Attach(this);
			AppHost.UpdateWindowTitle();
			AppHost.SetActiveTool(new MessageCommand());
			ItemUpdater.Initialize();
			ClipboardHelper.CanUseGates();
			EventBus.Raise(NotificationKind.MetadataChanged, null);
			ToleranceFactory.Initialize();
			Logger.WriteLog(CacheDecoder.LookupString(1405972575), null);

			MapTiles.InitializeLevels();
			Logger.WriteLog(CacheDecoder.LookupString(1405974448), null);
			Logger.WriteLog(CacheDecoder.LookupString(1405974502), null);

			CodeTableRegistry.RegisterEvents();
			// The code table and type table are loaded from paths in the general options after
			// RegisterEvents has run.
			CodeTableRegistry.GetCodeTable().LoadFromFile(AppHost.GetUserSettings().GetGeneralOptions().CodeTablePath);
			CodeTableRegistry.GetTypeTable().LoadFromFile(AppHost.GetUserSettings().GetGeneralOptions().TypeTablePath);
			Logger.WriteLog(CacheDecoder.LookupString(1405974495), null);
			// The projection converter reads a file in the commands' config folder; StartLoading
			// is called on the instance that was just stored as the origin point.
			AppHost.SetOriginPoint(new ProjectionConverter(AppHost.GetCommands().GetConfigFolder().Combine(CacheDecoder.LookupString(1405730076))));
			AppHost.GetOriginPoint().StartLoading();
			Logger.WriteLog(CacheDecoder.LookupString(1405974285), null);
			Logger.WriteLog(CacheDecoder.LookupString(1405974368), null);

			// One listener is built on the ribbon and one on the classic menu. Both go into
			// dataListeners, so a single layout change reaches both.
			ReportListBox reportListBox = new ReportListBox(MainRibbon);
			reportListBox.SetView(PageList);
			dataListeners.Add(reportListBox);
			Logger.WriteLog(CacheDecoder.LookupString(1405974336), null);
			MenuItemBinder menuItemBinder = new MenuItemBinder(MainMenu);
			menuItemBinder.SetView(MenuEntry1);
			dataListeners.Add(menuItemBinder);
			Logger.WriteLog(CacheDecoder.LookupString(1405974179), null);

			// The engine host from EngineRegistry becomes both the document manager's host and the
			// selection. It is attached to the status grid and activated before the drop hotspots
			// and handlers are added.
			DocumentManager.SetHost(EngineRegistry.GetOrCreate(this));
			AppHost.SetSelection(DocumentManager.GetHost());
			DocumentManager.AttachToGrid(StatusGrid);
			DocumentManager.GetHost().Activate(null);
			// Two hotspots carry the two control groups, one in DataSource mode and one in Point
			// mode, which HandleDrop later tells apart.
			FieldFormWindow.AttachHotspot(this, new DragDropInfo(dataSourceGroup, BindingMode.DataSource));
			FieldFormWindow.AttachHotspot(this, new DragDropInfo(pointGroup, BindingMode.Point));
			AllowDrop = true;
			Loaded += new RoutedEventHandler(OnLoaded);
			DragEnter += new DragEventHandler(OnDragEnter);
			Drop += new DragEventHandler(HandleDrop);
			Logger.WriteLog(CacheDecoder.LookupString(1405974169), null);

			// The layout is loaded and pushed to the listeners once before the handler is
			// attached; from then on every change to the collection runs OnSourcesChanged.
			// OnClosing detaches the handler.
			RefreshDataSource();
			DocumentManager.GetHost().layout.GetItems().CollectionChanged += new NotifyCollectionChangedEventHandler(OnSourcesChanged);
			Logger.WriteLog(CacheDecoder.LookupString(1405974257), null);
			// All four subscriptions are tied to this window, so the single
			// EventBus.Unsubscribe(this) in OnClosing removes them together.
			EventBus.Subscribe(NotificationKind.CodeTableChanged, this, null, new EventHandler<ChangeArgs>(SyncToggleState), 0);
			EventBus.Subscribe(NotificationKind.ConfigurationFileChanged, this, null, new EventHandler<ChangeArgs>(OnConfigChanged), 0);
			EventBus.Subscribe(NotificationKind.CheckGraphicsWindowChanged, this, null, new EventHandler<ChangeArgs>(UpdateCommandSources), 0);
			EventBus.Subscribe(NotificationKind.ReportManagerWindowChanged, this, null, new EventHandler<ChangeArgs>(UpdateReportCommandSources), 0);
			BackgroundTasks.Start(new MaintenanceDaemon());
			BackgroundTasks.Start(new Watchdog());
			// OnModuleStateChanged is passed as the callback that turns the main module's enabled
			// state on or off.
			AppHost.HandleSessionEnd(new ModuleInfo(ModuleId.MODULE_MAIN, (int)GlobalState.Instance.Major, new BoolChangedHandler(OnModuleStateChanged)));
			// The bool result is ignored; startup goes on whether or not the native module loaded.
			LoadNativeModule(CacheDecoder.LookupString(1405682278));
			ProxySettings.ResetStartupFlags();
			MessageBus.Enqueue(new FilterDelegates());
			MessageBus.StartProcessing();
			OpenStartupFiles();
			Logger.LogMemoryUsage(CacheDecoder.LookupString(1405974054));
		}

		public static MainWindow8 GetInstance()
		{
			return instance;
		}

		public static void SetInstance(MainWindow8 window)
		{
			instance = window;
		}

		/// <summary>
		/// Stores the module's enabled flag in the device settings, then schedules a title update
		/// so the window title can reflect it.
		/// </summary>
		private void OnModuleStateChanged(bool enabled)
		{
			DeviceSettings.SetIsEnabled(enabled);
			AppHost.ScheduleTitleUpdate();
		}

		/// <summary>
		/// Loads a library from the plugin folder, looks up an exported procedure named by a lookup
		/// string, calls it once as a parameterless cdecl function returning int, frees the library
		/// and logs the name and result. Returns false when the library or the procedure cannot be
		/// found, and true once the call has run.
		/// </summary>
		public static bool LoadNativeModule(string moduleName)
		{
			Logger.WriteLog(CacheDecoder.LookupString(1405974025) + moduleName + CacheDecoder.LookupString(1405682403), null);
			IntPtr module = NativeModuleLoader.LoadLibrary(AppHost.GetCommands().GetPluginFolder().Combine(new PathSegment(moduleName)).GetFullPath());
			if (module == IntPtr.Zero)
			{
				return false;
			}
			IntPtr procedure = NativeModuleLoader.GetProcAddress(module, CacheDecoder.LookupString(1405974117));
			if (procedure == IntPtr.Zero)
			{
				return false;
			}
			// The function pointer is wrapped in the NativeIntInvoker delegate, whose cdecl and
			// int-returning signature must match the export.
			NativeIntInvoker invoker = (NativeIntInvoker)Marshal.GetDelegateForFunctionPointer(procedure, typeof(NativeIntInvoker));
			int result = invoker();
			NativeModuleLoader.FreeLibrary(module);
			Logger.WriteLog(String.Format(CacheDecoder.LookupString(1405974093), moduleName, result), null);
			return true;
		}

		/// <summary>
		/// Shows either the classic menu grid or the ribbon grid; both sit in row 0, so exactly one
		/// of them is visible after this call.
		/// </summary>
		/// <summary>
		/// The point edit mode the settings send (Add or Overtype); kept by the window, it does
		/// not switch the menu and ribbon grids.
		/// </summary>
		private DisplayState.DisplayStateFlag editMode = DisplayState.DisplayStateFlag.Add;

		public DisplayState.DisplayStateFlag GetEditMode()
		{
			return editMode;
		}

		/// <summary>
		/// Add and Overtype only store the edit mode and return, without a requery and without
		/// touching the grids. Menu shows MenuGrid and collapses ContentGrid; any other flag, such
		/// as Ribbon, does the reverse.
		/// </summary>
		public void HandleCommand(DisplayState.DisplayStateFlag flag)
		{
			if (flag == DisplayState.DisplayStateFlag.Add || flag == DisplayState.DisplayStateFlag.Overtype)
			{
				editMode = flag;
				return;
			}
			UpdateMenuState();
			if (flag == DisplayState.DisplayStateFlag.Menu)
			{
				ContentGrid.Visibility = Visibility.Collapsed;
				MenuGrid.Visibility = Visibility.Visible;
				return;
			}
			ContentGrid.Visibility = Visibility.Visible;
			MenuGrid.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// The commands of the menu and the ribbon are asked again whether they can run, so the one
		/// that is about to show has its items enabled as the current state allows.
		/// </summary>
		private void UpdateMenuState()
		{
			CommandManager.InvalidateRequerySuggested();
		}

		public void HandleClick(object sender, RoutedEventArgs e)
		{
			commandBindings.OnClick(sender, e);
		}

		/// <summary>
		/// A right click on a table's column header (GridViewer) opens the column settings of the
		/// current view, as the OpenSource command does; the grid then lays out its columns again.
		/// </summary>
		public void HandleExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			commandBindings.OpenSource(sender, e);
		}

		/// <summary>
		/// Each Invoke at ApplicationIdle returns only after the dispatcher has processed the work
		/// queued at higher priority, such as layout and rendering. Three rounds with 150 ms sleeps
		/// hold the thread for about 450 ms in total.
		/// </summary>
		private void FlushRendering()
		{
			InvalidateVisual();
			UpdateLayout();
			DispatcherPriority priority = DispatcherPriority.ApplicationIdle;
			for (int i = 0; i < 3; i++)
			{
				Dispatcher.Invoke(new Action(() =>
				{
				}), priority);
				Thread.Sleep(150);
			}
		}

		/// <summary>
		/// Runs only in legacy layout mode. It switches to a fixed settings path, turns off the
		/// start page and tooltips, fully reloads the data store and closes all sources, then
		/// maximizes the window and flushes rendering. The debug overlay branch adds a 600 by 600
		/// pass with a demo run. At the end the earlier settings path is made current again and
		/// reloaded.
		/// </summary>
		public void RunStartupSequence()
		{
			if (!AppHelpers.UseLegacyLayout())
			{
				return;
			}
			GPathName startupSettingsPath = new GPathName(CacheDecoder.LookupString(1405973942));
			GPathName previousSettingsPath = SettingsManager.GetSettingsPath();
			// The current path is saved before the switch so that the restore steps at the end can
			// return to it.
			SettingsManager.ChangeSettingsPath(startupSettingsPath);
			SettingsManager.LoadItems(startupSettingsPath.GetFolder());
			AppHost.GetUserSettings().GetStartupSettings().ShowStartPage = false;
			AppHost.GetUserSettings().GetDisplaySettings().ShowToolTips = false;
			AppHost.GetDataStore().Reload(GDataSource.RefreshMode.Full);
			AppHost.GetActiveDocument().CloseAllSources();
			WindowState = WindowState.Maximized;
			CalcWorkflow.Initialize();
			FlushRendering();
			if (AppHelpers.UseDebugOverlay())
			{
				PageView.ApplyLabels();
				WindowState = WindowState.Normal;
				Width = 600;
				Height = 600;
				FlushRendering();
				ProgressView.RunDemo();
				WindowState = WindowState.Maximized;
			}
			// The restore mirrors the switch: path first, then items, then a full data store
			// reload so the views show the restored settings.
			SettingsManager.ChangeSettingsPath(previousSettingsPath);
			SettingsManager.LoadItems(previousSettingsPath.GetFolder());
			AppHost.GetDataStore().Reload(GDataSource.RefreshMode.Full);
		}

		public void OnLoaded(object sender, RoutedEventArgs e)
		{
			// The view state was set to this window in the constructor, so this call goes to
			// HandleCommand here and shows either the menu or the ribbon grid, as the user setting
			// says.
			AppHost.GetViewState().HandleCommand(AppHost.GetUserSettings().GetDisplaySettings().UseClassicMenu ? DisplayState.DisplayStateFlag.Menu : DisplayState.DisplayStateFlag.Ribbon);
			DocumentManager.GetHost().RestoreLayout();
			DocumentManager.GetHost().CanApply(LookupMode.Start, null, null);
			AppHost.GetMessageHub().SetCurrentDataSource(null);
			AppHost.GetMessageHub().ApplyLayout(AppHost.GetUserSettings().GetLayoutSettings().Layout);
			AppHost.SetRunState(AppHost.ApplicationMode.Running);
			// Both handlers are called directly with nulls. UpdateTabVisibility with a null
			// current hides every data-type-specific tab, menu entry and toolbar.
			SyncToggleState(null, null);
			UpdateTabVisibility(null, null);
			if (AppHelpers.UseLegacyLayout())
			{
				RunStartupSequence();
			}
		}

		private void OnRibbonLoaded(object sender, RoutedEventArgs e)
		{
			// Takes the ribbon's first visual child; if it is a Grid, its top row is given zero
			// height and so is hidden. Other child types are left as they are.
			Grid grid = VisualTreeHelper.GetChild((DependencyObject)sender, 0) as Grid;
			if (grid != null)
			{
				grid.RowDefinitions[0].Height = new GridLength(0);
			}
		}

		/// <summary>
		/// Opens a data source for each key binding item that is neither visible nor enabled, using
		/// the item's title as the file path.
		/// </summary>
		private void OpenStartupFiles()
		{
			foreach (LabelInfo label in AppHost.GetKeyBindings().GetItems())
			{
				if (!label.GetVisible() && !label.GetEnabled())
				{
					AppHost.GetMessageHub().GetOrCreateDataSource(new GPathName(label.GetTitle()), null, null, null);
				}
			}
		}

		/// <summary>
		/// Both toggles show whether the code table is active; only PinRibbonToggle is checked for
		/// null before both are set.
		/// </summary>
		public void SyncToggleState(object sender, ChangeArgs e)
		{
			if (PinRibbonToggle != null)
			{
				PinRibbonToggle.IsChecked = new bool?(CodeTableRegistry.GetCodeTable().IsActive());
				ToolbarToggle.IsChecked = new bool?(CodeTableRegistry.GetCodeTable().IsActive());
			}
		}

		/// <summary>
		/// Sets the checked state of every command source matched by Probe60 to whether the viewer
		/// is open; the event arguments are not used.
		/// </summary>
		public void UpdateCommandSources(object sender, ChangeArgs e)
		{
			IEnumerable<ICommandSource> enumerable = CommandHelper.GetCommandSources(this, Descriptors.Probe60);
			bool newIsEnabled = ViewerCommands.IsViewerOpen();
			foreach (ICommandSource item in enumerable)
			{
				CommandHelper.SetCheckedState(item, newIsEnabled);
			}
		}

		public void UpdateReportCommandSources(object sender, ChangeArgs e)
		{
			IEnumerable<ICommandSource> enumerable = CommandHelper.GetCommandSources(this, Descriptors.Probe72);
			bool newIsEnabled = ReportManager.IsReportManagerOpen();
			foreach (ICommandSource item in enumerable)
			{
				CommandHelper.SetCheckedState(item, newIsEnabled);
			}
		}

		public void OnConfigChanged(object sender, ChangeArgs e)
		{
			RefreshDataSource();
		}

		/// <summary>
		/// Reloads the layout from the current settings path, then passes it on to all listeners.
		/// The constructor and configuration-file changes both use this.
		/// </summary>
		public void RefreshDataSource()
		{
			DocumentManager.GetHost().layout.Load(SettingsManager.GetSettingsPath());
			OnSourcesChanged(null, null);
		}

		/// <summary>
		/// If ConfirmShutdown returns false, nothing is saved or closed. Otherwise it saves the
		/// host state and session and flushes user settings through the change tracker. Only then
		/// does it detach handlers, close sources, clear registries, dispose the host, unsubscribe
		/// and shut down.
		/// </summary>
		private void OnClosing(object sender, CancelEventArgs e)
		{
			if (!AppHost.ConfirmShutdown(e))
			{
				return;
			}
			Logger.WriteLog(CacheDecoder.LookupString(1405973904), null);
			DocumentManager.GetHost().SaveState();
			SessionStore.Capture(AppHost.GetMessageHub().GetDataSources());
			if (!SessionStore.IsEmpty())
			{
				DocumentManager.GetHost().Release(null);
			}
			SessionStore.Flush();
			Logger.WriteLog(CacheDecoder.LookupString(1405974009), null);
			DocumentContext context = new DocumentContext();
			context.SetOptions(SettingAttribute.AttributeKind.User);
			SettingsManager.GetChangeTracker().Begin(context);
			SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetGeneralSettings(), null);
			SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetLayoutSettings(), null);
			SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetWindowSettings(), null);
			DocumentManager.GetHost().layout.GetItems().CollectionChanged -= new NotifyCollectionChangedEventHandler(OnSourcesChanged);
			AppHost.GetActiveDocument().CloseAllSources();
			ElementRegistry.ClearAll();
			PageView.Unsubscribe();
			ProgressView.Shutdown();
			DocumentManager.GetHost().Dispose();
			EventBus.Unsubscribe(this);
			AppHost.ShutdownApplication();
		}

		/// <summary>
		/// Returns early when both accessors are set and their contents types match. Otherwise it
		/// hides every type-specific item and shows the group for the first matching test on
		/// current. Example: if ReportTab is selected and a coordinates source becomes current,
		/// ViewTab is shown and selected. A report source shows only HelpTab.
		/// </summary>
		public void UpdateTabVisibility(IDataSourceAccessor previous, IDataSourceAccessor current)
		{
			if (previous != null && current != null && previous.GetDataSource().GetContentsType() == current.GetDataSource().GetContentsType())
			{
				return;
			}
			// Read before the tabs are hidden, because hiding them could change which tab is
			// selected.
			bool isSurveySelected = ViewTab.IsSelected || ReportTab.IsSelected || ToolsTab.IsSelected || DebugTab.IsSelected || HelpTab.IsSelected;
			MenuEntry3.Visibility = Visibility.Collapsed;
			MenuEntry4.Visibility = Visibility.Collapsed;
			MenuEntry5.Visibility = Visibility.Collapsed;
			MenuEntry6.Visibility = Visibility.Collapsed;
			ToolBar2.Visibility = Visibility.Collapsed;
			ToolBar3.Visibility = Visibility.Collapsed;
			ToolBar4.Visibility = Visibility.Collapsed;
			ToolBar5.Visibility = Visibility.Collapsed;
			ViewTab.Visibility = Visibility.Collapsed;
			ReportTab.Visibility = Visibility.Collapsed;
			ToolsTab.Visibility = Visibility.Collapsed;
			DebugTab.Visibility = Visibility.Collapsed;
			HelpTab.Visibility = Visibility.Collapsed;
			ToolBar2.Visibility = Visibility.Collapsed;
			ToolBar3.Visibility = Visibility.Collapsed;
			if (current != null)
			{
				if (current.GetDataSource().IsCoordinates())
				{
					MenuEntry3.Visibility = Visibility.Visible;
					ViewTab.Visibility = Visibility.Visible;
					ToolBar2.Visibility = Visibility.Visible;
					if (isSurveySelected)
					{
						ViewTab.IsSelected = true;
					}
				}
				else if (current.GetDataSource().IsPolarOnly())
				{
					MenuEntry4.Visibility = Visibility.Visible;
					ReportTab.Visibility = Visibility.Visible;
					ToolBar3.Visibility = Visibility.Visible;
					if (isSurveySelected)
					{
						ReportTab.IsSelected = true;
					}
				}
				else if (current.GetDataSource().IsOrthogonalOnly())
				{
					MenuEntry5.Visibility = Visibility.Visible;
					ToolsTab.Visibility = Visibility.Visible;
					ToolBar4.Visibility = Visibility.Visible;
					if (isSurveySelected)
					{
						ToolsTab.IsSelected = true;
					}
				}
				else if (current.GetDataSource().IsLevellingOnly())
				{
					MenuEntry6.Visibility = Visibility.Visible;
					DebugTab.Visibility = Visibility.Visible;
					ToolBar5.Visibility = Visibility.Visible;
					if (isSurveySelected)
					{
						DebugTab.IsSelected = true;
					}
				}
				else if (current.GetDataSource().IsReport())
				{
					HelpTab.Visibility = Visibility.Visible;
					if (isSurveySelected)
					{
						HelpTab.IsSelected = true;
					}
				}
			}
		}

		/// <summary>
		/// The same layout object is given to every listener, whatever change the event describes;
		/// the arguments may be null.
		/// </summary>
		private void OnSourcesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			foreach (IViewHost current in dataListeners)
			{
				current.SetPresenter(DocumentManager.GetHost().layout);
			}
		}

		/// <summary>
		/// Only file drops get the Copy effect; other data keeps its default effects.
		/// </summary>
		private void OnDragEnter(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effects = DragDropEffects.Copy;
			}
		}

		/// <summary>
		/// Every drop is accepted, whatever the context, data, mode or target.
		/// </summary>
		public bool CanDrop(DropContext context, DataObject data, BindingMode mode, IInputElement target)
		{
			return true;
		}

		/// <summary>
		/// Ends the drag, then finds the group of the sender. A data source on dataSourceGroup
		/// becomes the current data source; a point on pointGroup passes the prefix of its point id
		/// to PageView. The two checks are independent.
		/// </summary>
		public void HandleDrop(object sender, DragEventArgs e)
		{
			DragDropHelper.EndDrag(sender, e);
			IDataObject data = e.Data;
			ControlGroup dropInTarget = CommandHelper.GetDialogGroup(sender as DependencyObject);
			if (dropInTarget == this.dataSourceGroup && data.GetDataPresent(CacheDecoder.LookupString(1405728453)))
			{
				GDataSource dataSource = (GDataSource)data.GetData(CacheDecoder.LookupString(1405728453));
				AppHost.GetMessageHub().SetCurrentDataSource(dataSource);
			}
			if (dropInTarget == pointGroup && data.GetDataPresent(CacheDecoder.LookupString(1405728427)))
			{
				GPoint point = (GPoint)data.GetData(CacheDecoder.LookupString(1405728427));
				PageView.ApplyCadastreNumber(point.PntId().GetPrefix());
			}
		}

		/// <summary>
		/// Gives the native export's shape for LoadNativeModule: no arguments, an int result and
		/// the cdecl calling convention.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		private delegate int NativeIntInvoker();
	}
}
