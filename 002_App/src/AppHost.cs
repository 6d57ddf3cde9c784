/*
 * Holds the program's shared services and settings in static fields and hands them out through
 * get/set pairs. Several getters create a default on first use. Several setters also push the new
 * object into other static libraries, so replacing a service through its setter keeps those
 * libraries in step. InitializeApplication wires logging, culture, the session and the formatting
 * services, then subscribes the two change handlers. ConfirmShutdown runs a chain of checks that
 * can veto closing, and ShutdownApplication tears things down. The UI helpers marshal work onto
 * the dispatcher, and the nested MeasurementConverter scales distances, copies point fields,
 * rounds values, shortens number prefixes and picks a point's active geometry.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

public static partial class AppHost
{
    /// <summary>
    /// The run state of the program: Closing from the first shutdown check on (rolled back when a
    /// check refuses), Closed once it has ended.
    /// </summary>
    public enum ApplicationMode
    {
        /// <summary>
        /// Idle is the value runState holds until something calls SetRunState.
        /// </summary>
        Idle,
        Starting,
        Running,
        Batch,
        ChangePass,
        Closing,
        Closed,
        Project,
    }

    /// <summary>
    /// Created on first use by GetSession. Replace it only through SetSession, so that the file,
    /// formatter, matrix, logger and data source libraries use the same object.
    /// </summary>
    private static IResolverFactory session = null;

    private static ICommandSink viewState = null; 

    private static bool isRunning = false; 

    /// <summary>
    /// ConfirmShutdown and ShutdownApplication move this to Closing. While it is Closing or Closed,
    /// RunOnUiThread and BeginOnUiThread drop any work handed to them.
    /// </summary>
    private static ApplicationMode runState = ApplicationMode.Idle; 

    private static readonly ApplicationPaths commands = new ApplicationPaths();

    /// <summary>
    /// Built on first use by GetOriginPoint from a file in the config folder.
    /// </summary>
    private static ProjectionConverter originPoint; 

    private static MeasurementConverter measurementConverter = new MeasurementConverter();

    /// <summary>
    /// Built on first use by GetDefaultComparer; ApplyDefaultComparer replaces it when the ordering
    /// key changes.
    /// </summary>
    private static Zalsatra.Core.Data.DataComparer defaultComparer;

    private static IFilterHost dataStore;

    private static IStatusReporter reportWriter;

    private static IMatcher activeTool;

    private static IFieldValidator selection;

    private static DataSourceManager messageHub = new DataSourceManager();

    private static WindowManager logger = new WindowManager();

    private static IDataSourceFactory activeDocument;

    private static Window mainWindow;

    private static Dispatcher uiDispatcher;

    private static bool isBusy = false; 

    private static bool isLoaded;

    private static ArgumentParser keyBindings = new ArgumentParser();

    /// <summary>
    /// Cache derived from the user settings; setting it to null makes the next GetTableOrdering
    /// rebuild it.
    /// </summary>
    private static Zalsatra.Core.Data.Index.TableOrderingInfo tableOrdering;

    private static IDataSourceAccessor dataSourceHost;

    /// <summary>
    /// Per-data-type display table whose step sizes and decimal maxima are rewritten by
    /// OnConfigurationChanged.
    /// </summary>
    private static DataTypeTable formatSettings = new DataTypeTable(DataTypeTable.InitMode.DefaultValues);

    private static ProjectSettings userSettings = new ProjectSettings();

    private static TreeState treeState = new TreeState();

    private static readonly CodeTableRegistry uiState = new CodeTableRegistry();

    public static bool GetIsRunning() => isRunning;
    public static void SetIsRunning(bool l) => isRunning = l;
    public static ApplicationMode GetRunState() => runState;
    public static void SetRunState(ApplicationMode l) => runState = l;

    /// <summary>
    /// True for both Closing and Closed. ConfirmShutdown sets Closing before its checks, so the UI
    /// helpers already refuse work while those checks run.
    /// </summary>
    public static bool IsShutdownState()
    {
        return GetRunState() == ApplicationMode.Closing || GetRunState() == ApplicationMode.Closed;
    }

    public static ApplicationPaths GetCommands() => commands;
    public static MeasurementConverter GetMeasurementConverter() => measurementConverter;
    public static void SetMeasurementConverter(MeasurementConverter l) => measurementConverter = l;
    /// <summary>
    /// Never returns null: on first use it installs a MessageDialogs through SetSession, so the
    /// default also reaches every library that SetSession feeds.
    /// </summary>
    public static IResolverFactory GetSession()
    {
        if (session == null)
        {
            SetSession(new MessageDialogs());
        }
        return session;
    }

    /// <summary>
    /// Assigning the field alone would leave FileHandle, ValueFormatter, Matrix, Logger and
    /// GDataSource on the previous object, so every replacement goes through here.
    /// </summary>
    public static void SetSession(IResolverFactory l)
    {
        session = l;
        FileHandle.SetResolverFactory(session);
        ValueFormatter.DefaultLogger = session;
        Matrix.SetLogger(session);
        Logger.SetErrorReporter(session);
        Zalsatra.Core.Data.DataSource.GDataSource.SetDefaultSettings(session);
    }

    public static ICommandSink GetViewState() => viewState;
    public static void SetViewState(ICommandSink l) => viewState = l;

    /// <summary>
    /// The lazily built converter is stored only in the field. GPoint receives a geometry resolver
    /// only through SetOriginPoint.
    /// </summary>
    public static ProjectionConverter GetOriginPoint()
    {
        if (originPoint == null)
        {
            originPoint = new ProjectionConverter(GetCommands().GetConfigFolder().Combine(CacheDecoder.LookupString(1405730076)));
        }
        return originPoint;
    }

    public static void SetOriginPoint(ProjectionConverter l)
    {
        originPoint = l;
        Zalsatra.Core.BaseTypes.GPoint.SetGeometryResolver(l);
    }

    /// <summary>
    /// Never returns null. The first call builds a comparer on the NumPrefix type with no settings
    /// flags.
    /// </summary>
    public static Zalsatra.Core.Data.DataComparer GetDefaultComparer()
    {
        if (defaultComparer == null)
        {
            defaultComparer = new Zalsatra.Core.Data.DataComparer(Zalsatra.Core.BaseTypes.DataType.NumPrefix, Zalsatra.Core.Data.ComparerSettings.None);
        }
        return defaultComparer;
    }

    /// <summary>
    /// Pushes the comparer into GPntId, GPoint and GDataSource so that ids, points and data sources
    /// all compare the same way.
    /// </summary>
    public static void SetDefaultComparer(Zalsatra.Core.Data.DataComparer l)
    {
        defaultComparer = l;
        Zalsatra.Core.BaseTypes.GPntId.SetComparer(l);
        Zalsatra.Core.BaseTypes.GPoint.SetComparer(l);
        Zalsatra.Core.Data.DataSource.GDataSource.SetDefaultComparer(l);
    }

    public static bool HasActiveDocument() => GetActiveDocument() != null;

    public static IFilterHost GetDataStore()
    {
        if (dataStore == null)
        {
            dataStore = new App.Views.ReductionToolbar();
        }
        return dataStore;
    }

    public static void SetDataStore(IFilterHost l) => dataStore = l;

    public static IStatusReporter GetReportWriter()
    {
        if (reportWriter == null)
        {
            reportWriter = new ElementHandlers();
        }
        return reportWriter;
    }

    public static void SetReportWriter(IStatusReporter l) => reportWriter = l;

    public static IMatcher GetActiveTool() => activeTool;

    public static void SetActiveTool(IMatcher l) => activeTool = l;

    public static IFieldValidator GetSelection() => selection;

    public static void SetSelection(IFieldValidator l) => selection = l;

    public static DataSourceManager GetMessageHub() => messageHub;

    public static void SetMessageHub(DataSourceManager l) => messageHub = l;

    public static WindowManager GetLogger() => logger;

    public static void SetLogger(WindowManager l) => logger = l;

    public static IDataSourceFactory GetActiveDocument() => activeDocument;

    public static void SetActiveDocument(IDataSourceFactory l) => activeDocument = l;

    public static Window GetMainWindow() => mainWindow;

    public static void SetMainWindow(Window l) => mainWindow = l;

    public static Dispatcher GetUiDispatcher() => uiDispatcher;

    public static void SetUiDispatcher(Dispatcher l) => uiDispatcher = l;

    public static bool GetIsBusy() => isBusy;

    public static void SetIsBusy(bool l) => isBusy = l;

    public static bool GetIsLoaded() => isLoaded;

    public static void SetIsLoaded(bool l) => isLoaded = l;

    public static ArgumentParser GetKeyBindings() => keyBindings;

    public static void SetKeyBindings(ArgumentParser l) => keyBindings = l;

    /// <summary>
    /// Built once from the settings' ordering key and then cached. Later settings changes are
    /// picked up only after the cache is cleared with SetTableOrdering(null), as
    /// ApplyDefaultComparer does.
    /// </summary>
    public static Zalsatra.Core.Data.Index.TableOrderingInfo GetTableOrdering()
    {
        if (tableOrdering == null)
        {
            var dt = GetUserSettings().GetDataOptions().GetOrderingKey().GetOrderedBy();
            var flags = Zalsatra.Core.Data.ComparerSettings.None;
            // The primary key sorts by the ordering key's type, with highlighted rows first only
            // when the data options ask for it. The secondary key is Unset with no flags.
            if (GetUserSettings().GetDataOptions().HighlightedFirst)
                flags |= Zalsatra.Core.Data.ComparerSettings.SortHighlightedFirst;
            tableOrdering = new Zalsatra.Core.Data.Index.TableOrderingInfo(dt, flags,
                Zalsatra.Core.BaseTypes.DataType.Unset, Zalsatra.Core.Data.ComparerSettings.None);
        }
        return tableOrdering;
    }

    public static void SetTableOrdering(Zalsatra.Core.Data.Index.TableOrderingInfo l) => tableOrdering = l;
    public static IDataSourceAccessor GetDataSourceHost() => dataSourceHost;
    public static void SetDataSourceHost(IDataSourceAccessor l) => dataSourceHost = l;

    /// <summary>
    /// Null when no data source host is registered, for example after OnDataSourceClosed has
    /// cleared the host of the source being closed.
    /// </summary>
    public static Zalsatra.Core.Data.DataSource.GDataSource CurrentDataSource
    {
        get
        {
            if (AppHost.GetDataSourceHost() != null)
                return AppHost.GetDataSourceHost().GetDataSource();
            return null;
        }
    }

    /// <summary>
    /// Refuses when the printer helper is not ready or when GlobalState is active. With a blank
    /// header, starting also needs verbose mode on and strict mode off. Example: blank header,
    /// verbose true, strict false passes this block and reaches the active check.
    /// </summary>
    public static bool CanStartApplication()
    {
        if (PrinterHelper.IsReady() == false)
            return false;

        if (string.IsNullOrWhiteSpace(GlobalState.Instance.Header))
        {
            if (DeviceSettings.GetIsVerbose() == false)
                return false;
            if (DeviceSettings.GetIsStrict())
                return false;
        }

        if (GlobalState.IsActive())
            return false;

        return true;
    }

    public static DataTypeTable GetFormatSettings() => formatSettings;

    public static void SetFormatSettings(DataTypeTable l) => formatSettings = l;

    public static ProjectSettings GetUserSettings() => userSettings;

    public static void SetUserSettings(ProjectSettings l) => userSettings = l;

    public static TreeState GetTreeState() => treeState;

    public static void SetTreeState(TreeState l) => treeState = l;

    public static CodeTableRegistry GetUiState() => uiState;

    /// <summary>
    /// Swaps in a comparer built from the key only when the current one does not match it. Applying
    /// the same key twice does nothing the second time and raises no event.
    /// </summary>
    public static void ApplyDefaultComparer(Zalsatra.Core.Data.Index.OrderingKey l)
    {
        bool logMessage = true;

        // GetDefaultComparer creates a comparer when none exists, so this check always runs and
        // decides alone whether a replacement happens.
        if (GetDefaultComparer() != null)
            logMessage = !GetDefaultComparer().MatchesOrderingKey(l);

        if (logMessage)
        {
            SetDefaultComparer(new Zalsatra.Core.Data.DataComparer(l));

            // Dropped so that the next GetTableOrdering rebuilds from settings, and only then are
            // listeners told, so they see consistent state.
            SetTableOrdering(null);
            EventBus.Raise(NotificationKind.DefaultComparerChanged, GetDefaultComparer());
        }
    }

    /// <summary>
    /// One SettingsAdapter serves both the measurement defaults and the point recorder's license
    /// slot. One CodeTableRegistry feeds both the formatter's code tables and the recorder's
    /// session. One ServiceLocator serves both the recorder's configuration and the entry
    /// collection.
    /// </summary>
    public static void RegisterServices()
    {
        var settingsAdapter = new SettingsAdapter();
        var geoElProvider = new CodeTableRegistry();

        var attribsProvider = new ServiceLocator();
        // The delegate binds to the converter instance stored at this moment. A later
        // SetMeasurementConverter does not change which object GPoint calls.
        Zalsatra.Core.BaseTypes.GPoint.NeverGetActiveGeometry = new Zalsatra.Core.BaseTypes.GPoint.GeometryIndexChangedHandler(GetMeasurementConverter().SetActiveCoordinate);

        ValueFormatter.SetPrefixProvider(AppHost.GetMeasurementConverter());

        ValueFormatter.SetServiceHost(new DefaultPointProvider());
        ValueFormatter.SetCodeTables(geoElProvider);
        ValueFormatter.SetParserFactory(new ParserFactory());

        MeasurementSettings.SetSharedDefaults(settingsAdapter);

        PointRecorder.SetFormats(new IntegerFormatter());
        PointRecorder.SetConfiguration(attribsProvider);  
        PointRecorder.SetOutput(new MessageSink());
        PointRecorder.SetLicense(settingsAdapter);
        PointRecorder.SetSession(geoElProvider);

        EntryCollection.SetDefaultFactory(attribsProvider);
    }

    /// <summary>
    /// Closes the main window, after the usual shutdown checks, when the license dialog returns
    /// false.
    /// </summary>
    public static void HandleSessionEnd(ModuleInfo l)
    {
        if (PrinterHelper.ShowLicenseDialogAsync(l) == false)
            CloseMainWindow();
    }

    /// <summary>
    /// The order matters: the log writer comes first so later steps can log, the culture is set
    /// before anything formats numbers, and StartupHandler reads the flags that must be set
    /// beforehand. The session and services are registered before the printer helper loads its
    /// settings, and the change handlers are subscribed last.
    /// </summary>
    public static void InitializeApplication()
    {
        // The program's log goes to its log folder from the start on; nothing else registers a writer.
        Logger.SetLogWriter(new ReportLogger(new LogFileTarget(System.IO.Path.Combine(GetCommands().GetLogFolder().GetPath(), typeof(AppHost).Assembly.GetName().Name + ".log"))));

        ApplyCulture();

        StartupHandler.Run(StartupFlags.GetStartupFlag(), StartupFlags.GetStartupMessage());

        SetSession(new MessageDialogs());

        RegisterServices();

        PrinterHelper.LoadSettings();

        // These subscriptions stay until ShutdownApplication clears the event bus.
        EventBus.Subscribe(NotificationKind.DataSourceClosed, null, null, OnDataSourceClosed, 0);
        EventBus.Subscribe(NotificationKind.ConfigurationChanged, null, null, OnConfigurationChanged, 0);
    }

    /// <summary>
    /// Returns false at once when the run state is already Closed. Otherwise it tries each step in
    /// turn. Any refusal restores the previous state, cancels the window's close when args are
    /// given, and returns false. Success returns true and leaves the state at Closing.
    /// </summary>
    public static bool ConfirmShutdown(System.ComponentModel.CancelEventArgs l)
    {
        if (GetRunState() == ApplicationMode.Closed)
            return false;

        ApplicationMode prevState = GetRunState();
        // Set before the checks, so the UI helpers ignore new work while dialogs from the checks
        // may be open.
        SetRunState(ApplicationMode.Closing);

        if (AppState.HasPending())
        {
            SetRunState(prevState);
            if (l != null)
                l.Cancel = true;
            return false;
        }

        // Disconnecting is attempted only while connected, and a failed disconnect vetoes the
        // shutdown.
        if (DatabaseManager.IsConnected() && DatabaseManager.Disconnect() == false)
        {
            SetRunState(prevState);
            if (l != null)
                l.Cancel = true;
            return false;
        }

        ReportManager.CanEditReport();

        Logger.WriteLog(CacheDecoder.LookupString(1405730071), null);
        // Windows are first asked whether they can close; only after sources are confirmed saved
        // does CloseAll actually close them.
        if (GetLogger().AreAllWindowsClosable() == false)
        {
            SetRunState(prevState);
            if (l != null)
                l.Cancel = true;
            return false;
        }

        Logger.WriteLog(CacheDecoder.LookupString(1405730174), null);
        if (GetMessageHub().AllSourcesSaved() == false)
        {
            SetRunState(prevState);
            if (l != null)
                l.Cancel = true;
            return false;
        }

        Logger.WriteLog(CacheDecoder.LookupString(1405730141), null);  
        
        Logger.WriteLog(CacheDecoder.LookupString(1405729953), null);
        if (GetLogger().CloseAll() == false)
        {
            SetRunState(prevState);
            if (l != null)
                l.Cancel = true;
            return false;
        }

        Logger.WriteLog(CacheDecoder.LookupString(1405729931), null);
        return true;
    }

    /// <summary>
    /// Unlike ConfirmShutdown, nothing here can refuse. Background tasks are cancelled before
    /// geometries are released. Clearing the event bus means the handlers subscribed at startup no
    /// longer run. The printer helper is shut down last.
    /// </summary>
    public static void ShutdownApplication()
    {
        SetRunState(ApplicationMode.Closing);

        Logger.WriteLog(CacheDecoder.LookupString(1405729938), null);
        BackgroundTasks.CancelAll();
        GeometryFactory.ReleaseAll();
        EventBus.Clear();

        Logger.LogMemoryUsage(CacheDecoder.LookupString(1405729999));

        Logger.WriteLog(CacheDecoder.LookupString(1405730005), null);
        PrinterHelper.Shutdown();
    }

    /// <summary>
    /// Changes the current thread and the default culture of new threads, including UI culture, to
    /// one copy of the current culture with its own decimal separator and no group separator. For
    /// example, 1234.5 then formats without a thousands mark.
    /// </summary>
    private static void ApplyCulture()
    {
        // Cloned because the current culture object may be read-only; the copy can be edited
        // freely.
        var ci = (CultureInfo) Thread.CurrentThread.CurrentCulture.Clone();
        ci.NumberFormat.NumberDecimalSeparator = CacheDecoder.LookupString(1405703273);
        ci.NumberFormat.NumberGroupSeparator = string.Empty;
        System.Threading.Thread.CurrentThread.CurrentCulture = ci;
        CultureInfo.DefaultThreadCurrentCulture = ci;
        CultureInfo.DefaultThreadCurrentUICulture = ci;

        // Makes the legacy code-page encodings available to Encoding.GetEncoding.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    /// <summary>
    /// Fills only empty slots, so the first window passed in keeps its dispatcher and stays the
    /// dialog owner even if later windows are passed.
    /// </summary>
    public static void InitializeDispatchers(Window l)
    {
        if (GetUiDispatcher() == null)
            SetUiDispatcher(l.Dispatcher);
        if (MessageDialogs.GetDispatcher() == null)
            MessageDialogs.SetDispatcher(l.Dispatcher);
        if (MessageDialogs.GetOwnerWindow() == null)
            MessageDialogs.SetOwnerWindow(l);
    }

    /// <summary>
    /// Invokes an empty delegate synchronously at Background priority. The call returns only after
    /// the dispatcher has handled queued work of higher priority, such as input and rendering.
    /// </summary>
    public static void FlushUiQueue()
    {
        if (Application.Current != null)
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Background,
                (Action) delegate { });
    }

    /// <summary>
    /// Joins the two paths by plain string concatenation with no separator added. Either l must
    /// begin with one or the base folder path must end with one.
    /// </summary>
    public static Zalsatra.Core.Io.GPathName CombineWithBasePath(Zalsatra.Core.Io.GPathName l)
    {
        return new Zalsatra.Core.Io.GPathName(GetCommands().GetBaseFolder().GetPath() + l.GetPath());
    }

    public static void NoOpStartup()
    {
    }

    public static void NoOpShutdown()
    {
    }

    /// <summary>
    /// Does nothing but return true when there is no main window. Because it runs through
    /// RunOnUiThread, it also does nothing once the run state is Closing or Closed.
    /// </summary>
    public static bool CloseMainWindow()
    {
        if (GetMainWindow() != null)
            RunOnUiThread(delegate
            {
                // ConfirmShutdown is called again after each refusal, without cancel args, until
                // it agrees, and only then is the window closed.
                do { } while (!ConfirmShutdown(null));

                GetMainWindow().Close();
            });
        return true;
    }

    /// <summary>
    /// Runs the action synchronously: directly when there is no WPF application or the caller is
    /// already on its thread, otherwise by a blocking Invoke. Cancellation is ignored and any other
    /// exception is logged rather than rethrown.
    /// </summary>
    public static void RunOnUiThread(Action l)
    {
        if (AppHost.IsShutdownState())
            return;

        try
        {
            if (Application.Current == null || Application.Current.Dispatcher.CheckAccess())
                l();
            else
                Application.Current.Dispatcher.Invoke(l);
        }
        catch (System.Threading.Tasks.TaskCanceledException)
        {
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405729844), ex, Logger.LogOptions.None);
        }
    }

    /// <summary>
    /// Queues the action without waiting, on the dispatcher stored by InitializeDispatchers rather
    /// than Application.Current. Before that call the dispatcher is null, and the resulting
    /// exception is only logged. Exceptions thrown later by the action itself surface on the
    /// dispatcher, not here.
    /// </summary>
    public static void BeginOnUiThread(Action l)
    {
        if (AppHost.IsShutdownState())
            return;

        try
        {
            AppHost.GetUiDispatcher().BeginInvoke(l);
        }
        catch (System.Threading.Tasks.TaskCanceledException)
        {
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405729898), ex, Logger.LogOptions.None);
        }
    }

    /// <summary>
    /// Sets Window.Title, so it must run on the UI thread; ScheduleTitleUpdate routes it there. The
    /// title is built from the version, then the device text or, failing that, a non-blank header,
    /// and gets a prefix when activation is needed.
    /// </summary>
    public static void UpdateWindowTitle()
    {
        if (GetMainWindow() != null)
        {
            var Title = String.Format(CacheDecoder.LookupString(1405729880), GlobalState.Instance.Major, GlobalState.Instance.Minor);

            if (DeviceSettings.GetIsEnabled())
                Title = Title + CacheDecoder.LookupString(1405730553) + App.Views.LocalizedStrings3.GetText48();
            else if (string.IsNullOrWhiteSpace(GlobalState.Instance.Header) == false)
                Title = Title + CacheDecoder.LookupString(1405707080) + GlobalState.Instance.Header;

            if (PrinterHelper.NeedsActivation())
                Title = CacheDecoder.LookupString(1405730528) + Title;

            GetMainWindow().Title = Title;
        }
    }

    public static void ScheduleTitleUpdate()
    {
        RunOnUiThread(UpdateWindowTitle);
    }

    /// <summary>
    /// Compares by reference, so the host is cleared only when the closed source is the exact
    /// instance the host currently serves.
    /// </summary>
    public static void OnDataSourceClosed(object l, ChangeArgs m)
    {
        if (GetDataSourceHost() != null && (object) GetDataSourceHost().GetDataSource() == l)
            SetDataSourceHost(null);
    }

    /// <summary>
    /// Rebuilds the format table from the line options each time the configuration changes. Both
    /// number types first get step 0 and then step optional index + 1 when locked or visible
    /// applies. For example, index 2 gives step 3, and CompleteNum ends with the same step whether
    /// one or both flags are set.
    /// </summary>
    public static void OnConfigurationChanged(object l, ChangeArgs m)
    {
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.NumPrefix].SetStepSize(0);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.CompleteNum].SetStepSize(0);
        GetFormatSettings().SetFlagA(GetUserSettings().GetLineOptions().FlagA);
        GetFormatSettings().SetIsLocked(GetUserSettings().GetLineOptions().IsLocked);

        if (GetFormatSettings().GetIsLocked() == true)
        {
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.CompleteNum].SetStepSize(GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.CompleteNum].GetOptionalIndex() + 1);
        }

        GetFormatSettings().SetIsVisible(GetUserSettings().GetLineOptions().IsVisible);

        if (GetFormatSettings().GetIsVisible() == true)
        {
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.NumPrefix].SetStepSize(GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.NumPrefix].GetOptionalIndex() + 1);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.CompleteNum].SetStepSize(GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.CompleteNum].GetOptionalIndex() + 1);
        }

        // The decimal maxima are set in groups: plane coordinates, heights and height-like values,
        // geographic values, angles, distances, area and volume each take one setting.
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.X].SetMaximum(GetUserSettings().GetLineOptions().CoordinateDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.Y].SetMaximum(GetUserSettings().GetLineOptions().CoordinateDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.X2].SetMaximum(GetUserSettings().GetLineOptions().CoordinateDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.Y2].SetMaximum(GetUserSettings().GetLineOptions().CoordinateDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.GridCoordinate].SetMaximum(GetUserSettings().GetLineOptions().CoordinateDecimals);

        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.Z].SetMaximum(GetUserSettings().GetLineOptions().HeightDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.Z2].SetMaximum(GetUserSettings().GetLineOptions().HeightDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.H].SetMaximum(GetUserSettings().GetLineOptions().HeightDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.Height].SetMaximum(GetUserSettings().GetLineOptions().HeightDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.HeightDifference].SetMaximum(GetUserSettings().GetLineOptions().HeightDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.SignalHeight].SetMaximum(GetUserSettings().GetLineOptions().HeightDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.LevelBack].SetMaximum(GetUserSettings().GetLineOptions().HeightDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.LevelFwd].SetMaximum(GetUserSettings().GetLineOptions().HeightDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.LevelSide].SetMaximum(GetUserSettings().GetLineOptions().HeightDecimals);

        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.B].SetMaximum(GetUserSettings().GetLineOptions().GeographicDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.L].SetMaximum(GetUserSettings().GetLineOptions().GeographicDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.GeographicCoordinate].SetMaximum(GetUserSettings().GetLineOptions().GeographicDecimals);

        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.Angle].SetMaximum(GetUserSettings().GetLineOptions().AngleDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.HzAngle].SetMaximum(GetUserSettings().GetLineOptions().AngleDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.ZAngle].SetMaximum(GetUserSettings().GetLineOptions().AngleDecimals);

        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.Distance].SetMaximum(GetUserSettings().GetLineOptions().DistanceDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.OrthogonalRad].SetMaximum(GetUserSettings().GetLineOptions().DistanceDecimals);
        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.OrthogonalPerp].SetMaximum(GetUserSettings().GetLineOptions().DistanceDecimals);

        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.Area].SetMaximum(GetUserSettings().GetLineOptions().AreaDecimals);

        GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.Volume].SetMaximum(GetUserSettings().GetLineOptions().VolumeDecimals);

        // Angle units other than Dms and DegDecimal leave the angle step sizes as they were,
        // whereas geographic units below fall back to 0.
        if (GetUserSettings().GetLineOptions().AngleUnit == AngleUnit.Dms)
        {
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.Angle].SetStepSize(3);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.HzAngle].SetStepSize(3);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.ZAngle].SetStepSize(3);
        }
        else if (GetUserSettings().GetLineOptions().AngleUnit == AngleUnit.DegDecimal)
        {
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.Angle].SetStepSize(1);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.HzAngle].SetStepSize(1);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.ZAngle].SetStepSize(1);
        }

        // Geographic step sizes: Dms gives 3, DmsSpaced gives 2, DegDecimal gives 1, and any other
        // unit gives 0.
        if (GetUserSettings().GetLineOptions().GeographicUnit == AngleUnit.Dms)
        {
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.B].SetStepSize(3);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.L].SetStepSize(3);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.GeographicCoordinate].SetStepSize(3);
        }
        else if (GetUserSettings().GetLineOptions().GeographicUnit == AngleUnit.DmsSpaced)
        {
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.B].SetStepSize(2);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.L].SetStepSize(2);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.GeographicCoordinate].SetStepSize(2);
        }
        else if (GetUserSettings().GetLineOptions().GeographicUnit == AngleUnit.DegDecimal)
        {
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.B].SetStepSize(1);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.L].SetStepSize(1);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.GeographicCoordinate].SetStepSize(1);
        }
        else
        {
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.B].SetStepSize(0);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.L].SetStepSize(0);
            GetFormatSettings()[Zalsatra.Core.BaseTypes.DataType.GeographicCoordinate].SetStepSize(0);
        }

        // Raised only after the whole table is rewritten, so listeners never see a half-updated
        // table.
        EventBus.Raise(NotificationKind.MetadataChanged, null);
    }

    /// <summary>
    /// Every executed command marks a journal boundary, but only commands of the Descriptor type
    /// with non-blank text are added to the log.
    /// </summary>
    public static void OnExecutedCommand(object l, RoutedEventArgs m)
    {
        ChangeJournal.MarkBoundary(null);

        var j = (m as ExecutedRoutedEventArgs)?.Command as App.Views.Descriptor;
        if (j != null)
        {
            var v = j.Text;
            if (!string.IsNullOrWhiteSpace(v))
                Logger.AddMessage(v);
        }
    }
    
    /// <summary>
    /// m is resolved through formatter A's metadata lookup to form the caption, and r is passed on
    /// as the detail text.
    /// </summary>
    public static DialogResult ShowErrorMessage(LogLevel3 l, string m, 
      string r, Exception t,
      MessageOptions x)
    {
        var caption = GeometryFactory.GetFormatterA().GetMetadataValue(m);
        return AppHost.GetSession().ShowMessage(l, caption, r, t, x);
    }

    /// <summary>
    /// The looked-up text serves as a format string whose first placeholder receives the point id
    /// in full format.
    /// </summary>
    public static DialogResult ShowErrorForPoint(LogLevel3 l, string m, Zalsatra.Core.BaseTypes.GPntId r,
      Exception t, 
      MessageOptions x)
    {
        var caption = string.Format(GeometryFactory.GetFormatterA().GetMetadataValue(m), GeometryFactory.GetFormatterA().Format(r, ValueFormatter.FormatOptions.Full));
        return AppHost.GetSession().ShowMessage(l, caption, null, t, x);
    }

    /// <summary>
    /// With no data source, m is shown unchanged. Otherwise it gets a prefix naming only the
    /// source's file name.
    /// </summary>
    public static DialogResult ShowErrorForDataSource(LogLevel3 l, string m, Zalsatra.Core.Data.DataSource.GDataSource r,
      Exception t, 
      MessageOptions x)
    {
        var _r_ = r == null ? 
            m : string.Concat(string.Format(MessageResources2.GetSourcePrefix(), r.FormatName(Zalsatra.Core.Data.DataSource.GDataSource.IdentFlags.FileNameOnly)), m);
        return AppHost.GetSession().ShowMessage(l, _r_, null, t, x);
    }

    /// <summary>
    /// r is dereferenced, so a null path throws instead of showing a message.
    /// </summary>
    public static DialogResult ShowErrorForPath(LogLevel3 l, string m, Zalsatra.Core.Io.GPathName r, Exception t, MessageOptions x)
    {
        var caption = GeometryFactory.GetFormatterA().GetMetadataValue(m);
        return AppHost.GetSession().ShowMessage(l, caption, r.GetPath(), t, x);
    }

    public static DialogResult ShowErrorForDocument(LogLevel3 l, string m, FileHandle r, Exception t, MessageOptions x)
    {
        var _r_ = r == null ?
        m : string.Concat(string.Format(MessageResources2.GetSourcePrefix(), r.GetDisplayName()), m);
        return AppHost.GetSession().ShowMessage(l, _r_, null, t, x);
    }

    /// <summary>
    /// Like ShowErrorForDocument, but the prefix format also receives the index t after the display
    /// name.
    /// </summary>
    public static DialogResult ShowErrorForDocumentIndex(LogLevel3 l, string m, FileHandle r, int t, Exception x, MessageOptions y)
    {
        var _r_ = r == null ?
            m : string.Concat(string.Format(MessageResources2.GetIndexedSourcePrefix(), r.GetDisplayName(), t), m);
        return AppHost.GetSession().ShowMessage(l, _r_, null, x, y);
    }

    /// <summary>
    /// Works only when the session also implements IFilterCheck. Otherwise it logs the session and
    /// reports false.
    /// </summary>
    public static bool ProcessRequest(DrawingElement l, RuleSet m)
    {
        var j = AppHost.GetSession() as IFilterCheck;
        if (j == null)
        {
            Logger.Log(CacheDecoder.LookupString(1405715367), AppHost.GetSession(), null, Logger.LogOptions.None);
            return false;
        }

        return j.Accepts(l, m);
    }

    /// <summary>
    /// Values read by InitializeApplication and passed to StartupHandler.Run, so they must be set
    /// before that call.
    /// </summary>
    public static class StartupFlags
    {
        private static bool startupFlag; 

        private static string startupMessage;

        public static bool GetStartupFlag() => startupFlag;

        public static void SetStartupFlag(bool l) => startupFlag = l;

        public static string GetStartupMessage() => startupMessage;

        public static void SetStartupMessage(string l) => startupMessage = l;
    }

    public static class ProfileState
    {
        private static PathName activeProfile;

        public static PathName GetActiveProfile() => activeProfile;

        public static void SetActiveProfile(PathName l) => activeProfile = l;

        public static bool HasCommonProfile()
        {
            return Zalsatra.Core.Io.GPathCommonBase.IsValid(GetActiveProfile());
        }
    }

    /// <summary>
    /// Registered in RegisterServices as the formatter's prefix provider and as the handler GPoint
    /// calls to choose an active geometry. Most methods read the user settings live through
    /// AppHost.
    /// </summary>
    public sealed class MeasurementConverter : INumPrefixProvider
    {
        /// <summary>
        /// Returns unready distances unchanged. Otherwise it multiplies a copy by the scale factor
        /// when scaling is applied. Example: factor 0.9996 turns 100 into 99.96, and
        /// ToStoredDistance divides it back to 100.
        /// </summary>
        public Zalsatra.Core.BaseTypes.GDistance ToDisplayDistance(Zalsatra.Core.BaseTypes.GDistance l)
        {
            if (l.IsReady() == false)
                return l;

            var n = new Zalsatra.Core.BaseTypes.GDistance(l);
            if (AppHost.GetUserSettings().GetLineOptions().IsScaleApplied())
                n = n * AppHost.GetUserSettings().GetLineOptions().GetScaleFactor();
            return n;
        }

        public Zalsatra.Core.BaseTypes.GDistance ToStoredDistance(Zalsatra.Core.BaseTypes.GDistance l)
        {
            if (l.IsReady() == false)
                return l;

            var n = new Zalsatra.Core.BaseTypes.GDistance(l);
            if (AppHost.GetUserSettings().GetLineOptions().IsScaleApplied())
                n = n / AppHost.GetUserSettings().GetLineOptions().GetScaleFactor();
            return n;
        }

        /// <summary>
        /// Read from the coordinate options on every call, so settings changes take effect at once.
        /// </summary>
        [SpecialName]
        public Zalsatra.Core.BaseTypes.GNumPrefix GetNumPrefix()
        {
            return AppHost.GetUserSettings().GetCoordinateOptions().GetNumberPrefix();
        }

        /// <summary>
        /// Overwrites l's id, type, precision and code from the record. A precision that is not a
        /// digit is replaced by the configured default.
        /// </summary>
        public void ApplyMeasurementData(Zalsatra.Core.BaseTypes.GMeasData l, IFullPointRecord m)
        {
            l.SetPntId(m.GetId().GetPointId());
            l.SetPntType(m.GetType());
            l.SetPrecision(m.GetPrecision());

            if (l.GetPrecision().IsPrecisionDigit() == false)
                l.SetPrecision(AppHost.GetUserSettings().GetCoordinateOptions().DefaultPrecision);

            l.SetPntCode(m.GetCode().GetTypedItem());
        }

        /// <summary>
        /// Overwrites the point's fields from m, clears the listed combined attributes, and takes
        /// over m's creation time. Compare FillMissingPointFields, which keeps values already set.
        /// </summary>
        public void ApplyMeasurementToPoint(Zalsatra.Core.BaseTypes.GPoint l, Zalsatra.Core.BaseTypes.GMeasData m)
        {
            l.SetPntId(m.PntId().GetTypedItem());  

            l.SetAttribute(Zalsatra.Core.BaseTypes.DataObjectAttributes.Combined_PointType, false);
            l.SetAttribute(Zalsatra.Core.BaseTypes.DataObjectAttributes.Combined_TheoErrors, false);
            l.SetAttribute(Zalsatra.Core.BaseTypes.DataObjectAttributes.Combined_PointType, false);

            l.SetPntType(m.GetType());  
            l.SetPrecision(m.GetPrecision());  

            if (l.GetPrecision().IsPrecisionDigit() == false)
                l.SetPrecision(AppHost.GetUserSettings().GetCoordinateOptions().DefaultPrecision);  

            l.SetPntCode(m.GetCode().GetTypedItem());  
            l.SetCreatedAt(m.GetCreatedAt());  
        }

        /// <summary>
        /// Copies a field from m only where the point lacks it. The default-precision fallback runs
        /// after the copy, so a non-digit precision taken from m is still replaced.
        /// </summary>
        public void FillMissingPointFields(Zalsatra.Core.BaseTypes.GPoint l, Zalsatra.Core.BaseTypes.GMeasData m)
        {
            if (Zalsatra.Core.BaseTypes.GPntId.IsValid(l.PntId()) == false)  
                l.SetPntId(m.PntId().GetTypedItem());  

            if (l.GetType().HasValue() == false)
                l.SetPntType(m.GetType());  

            if (l.GetPrecision().HasValue() == false)
                l.SetPrecision(m.GetPrecision());  

            if (l.GetPrecision().IsPrecisionDigit() == false)
                l.SetPrecision(AppHost.GetUserSettings().GetCoordinateOptions().DefaultPrecision);

            if (l.IsPntCodeValid() == false)
                l.SetPntCode(m.GetCode().GetTypedItem());  
        }

        /// <summary>
        /// Only Face2 data is changed. The horizontal angle is turned by π and normalized, and the
        /// zenith angle is mirrored as 2π − z. Example: Hz 3.5 becomes about 0.358 and zenith 4.5
        /// becomes about 1.783 radians.
        /// </summary>
        public void NormalizeFace2Angles(Zalsatra.Core.BaseTypes.GMeasData l)
        {
            if (l.GetFaceOrientation() == Zalsatra.Core.BaseTypes.GMeasData.FaceOrientation.Face2)
            {
                l.SetHzAngle(l.GetHzAngle() - Math.PI);  
                l.SetHzAngle(l.GetHzAngle().Normalize());  

                if (l.HasZenithAngle() == true)
                    l.SetZenithAngle(Math.PI * 2 - l.GetZenithAngle());  

                ItemUpdater.Report(ErrorIds.FaceConverted(), l.PntId());
            }
        }

        /// <summary>
        /// Shows an error dialog naming the point and returns true when angles are missing, so the
        /// caller can skip the measurement. Otherwise it returns false without any message.
        /// </summary>
        public bool ReportMissingAngles(Zalsatra.Core.BaseTypes.GMeasData l)
        {
            if (l.HasMissingAngles())
            {
                var pointText = GeometryFactory.GetFormatterA().Format(l.PntId(), ValueFormatter.FormatOptions.Full);
                var caption = string.Format(LocalizedStrings.ResourceString179(), pointText);
                AppHost.ShowErrorMessage(LogLevel3.Error, caption, null, null, MessageOptions.ShowDialog);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the default height when the options disable debug, and when the measurement's
        /// point code is valid it also reports HeightSkipped. Only in the remaining case does the
        /// measured height come back.
        /// </summary>
        public Zalsatra.Core.BaseTypes.GHeight GetHeightOrReport(IStatusSource l, Zalsatra.Core.BaseTypes.GMeasData m, CalcOptions r)
        {
            if (DrawingElement.IsDebugEnabled(r) == false)
                return default(Zalsatra.Core.BaseTypes.GHeight);

            if (DrawingElement.IsValidPointCode(m.GetCode()))
            {
                ItemUpdater.Report(l, ErrorIds.HeightSkipped(), m.PntId());
                return default(Zalsatra.Core.BaseTypes.GHeight);
            }

            return m.GetHeight();
        }

        /// <summary>
        /// Rounds each value that is present through formatter A and leaves missing values
        /// untouched. Vertical offset is rounded as a distance, not as a height.
        /// </summary>
        public void ConvertMeasAngles(Zalsatra.Core.BaseTypes.GMeasData l)
        {
            if (l.GetHzAngle().HasValue())
                l.SetHzAngle(GeometryFactory.GetFormatterA().RoundAngle(l.GetHzAngle()));

            if (l.GetZenithAngle().HasValue())
                l.SetZenithAngle(GeometryFactory.GetFormatterA().RoundAngle(l.GetZenithAngle()));

            if (l.GetSlopeDistance().IsReady())
                l.SetSlopeDistance(GeometryFactory.GetFormatterA().RoundDistance(l.GetSlopeDistance()));

            if (l.GetHorizontalDistance().IsReady())
                l.SetHorizontalDistance(GeometryFactory.GetFormatterA().RoundDistance(l.GetHorizontalDistance()));

            if (l.GetHeightDifference().IsReady())
                l.SetHeightDifference(GeometryFactory.GetFormatterA().RoundHeight(l.GetHeightDifference()));

            if (l.GetTargetHeight().IsReady())
                l.SetTargetHeight(GeometryFactory.GetFormatterA().RoundHeight(l.GetTargetHeight()));

            if (l.GetInstrumentHeight().IsReady())
                l.SetInstrumentHeight(GeometryFactory.GetFormatterA().RoundHeight(l.GetInstrumentHeight()));

            if (l.GetOffsetLongitudinal().IsReady())
                l.SetOffsetLongitudinal(GeometryFactory.GetFormatterA().RoundDistance(l.GetOffsetLongitudinal()));

            if (l.GetOffsetTransverse().IsReady())
                l.SetOffsetTransverse(GeometryFactory.GetFormatterA().RoundDistance(l.GetOffsetTransverse()));

            if (l.GetOffsetVertical().IsReady())
                l.SetOffsetVertical(GeometryFactory.GetFormatterA().RoundDistance(l.GetOffsetVertical()));
        }

        /// <summary>
        /// Rounds each geometry the point has: primary when complete, secondary when it has a
        /// point, geographic when defined. m gives the decimals for the first two coordinates and r
        /// for the third.
        /// </summary>
        public void ConvertPointAngles(Zalsatra.Core.BaseTypes.GPoint l, int m, int r)
        {
            if (l.IsComplete())
                ConvertGeometryCoordinates(l.GetPrimaryGeometry(), m, r);

            if (l.HasPoint())
                ConvertGeometryCoordinates(l.GetSecondaryGeometry(), m, r);

            if (l.IsGeographicDefined())
                ConvertGeometryCoordinates(l.GetGeographicGeometry(), m, r);
        }

        public void ConvertGeometryCoordinates(Zalsatra.Core.BaseTypes.GPntGeometry l, int m, int r)
        {
            if (l.GetCoordinateA().HasValue())
                l.SetCoordinateA(GeometryFactory.GetCoordinateFormatter().RoundCoordinate(l.GetCoordinateA(), m));

            if (l.GetCoordinateB().HasValue())
                l.SetCoordinateB(GeometryFactory.GetCoordinateFormatter().RoundCoordinate(l.GetCoordinateB(), m));

            if (l.GetCoordinateC().HasValue())
                l.SetCoordinateC(GeometryFactory.GetCoordinateFormatter().RoundCoordinate(l.GetCoordinateC(), r));
        }

        /// <summary>
        /// Ids with a suffix come back unchanged. Otherwise a missing cadastre number or zone
        /// number is filled from m and existing parts are kept. Example: an id with a zone but no
        /// cadastre gets only m's cadastre.
        /// </summary>
        public Zalsatra.Core.BaseTypes.GPntId ApplyDefaultPrefix(Zalsatra.Core.BaseTypes.GPntId l, Zalsatra.Core.BaseTypes.GNumPrefix m)
        {
            if (l.HasSuffix())
                return l;

            var dc = l.GetPrefixPart();
            if (dc.GetCadastreNo().HasValue() == false)
                dc = new Zalsatra.Core.BaseTypes.GNumPrefix(dc, m.GetCadastreNo());
            if (dc.GetZoneNumber().HasValue() == false)
                dc = new Zalsatra.Core.BaseTypes.GNumPrefix(dc, m.GetZoneNumber());

            return new Zalsatra.Core.BaseTypes.GPntId(dc, l.GetNumberPart());
        }

        public Zalsatra.Core.BaseTypes.GPntId ApplyDefaultPrefixFrom(Zalsatra.Core.BaseTypes.GPntId l, Zalsatra.Core.BaseTypes.GPntId m)
        {
            return ApplyDefaultPrefix(l, m.GetPrefixPart());
        }

        /// <summary>
        /// Shortens a prefix for display and reports its length in u: full length by default, short
        /// length once the cadastre part is dropped, and 0 once both parts are dropped. UseSettings
        /// is first resolved from the line options, and the default zone flag counts only together
        /// with the default district flag.
        /// </summary>
        public Zalsatra.Core.BaseTypes.GNumPrefix NextNumPrefix(Zalsatra.Core.BaseTypes.GNumPrefix l, DisplayFlags m, out int u)
        {
            u = Zalsatra.Core.BaseTypes.GNumPrefix.GetFullLength();

            var df = l.GetNormalized();
            var dz = AppHost.GetUserSettings().GetCoordinateOptions().GetNumberPrefix();

            if (m == DisplayFlags.UseSettings)
            {
                m = DisplayFlags.None;
                if (AppHost.GetUserSettings().GetLineOptions().OmitUnitHeight == true)
                    m |= DisplayFlags.UnitHeight;
                if (AppHost.GetUserSettings().GetLineOptions().OmitDefaultDistrict == true)
                {
                    m |= DisplayFlags.DefaultDistrict;
                    if (AppHost.GetUserSettings().GetLineOptions().KeepDefaultZone == false)
                        m |= DisplayFlags.DefaultZPMZ;
                }
            }

            var sd = false;
            var dn = l.GetCadastreNo().ToInt();
            var dm = l.GetZoneNumber().ToInt();

            // The cadastre part is dropped only when it equals the configured prefix's, and the
            // zone is then dropped only when it also matches.
            if ((m & DisplayFlags.DefaultDistrict) != 0 && (int) l.GetCadastreNo() == (int) dz.GetCadastreNo())  
            {
                dn = 0;
                sd = true;
                u = Zalsatra.Core.BaseTypes.GNumPrefix.GetShortLength();

                if ((m & DisplayFlags.DefaultZPMZ) != 0 && (int) l.GetZoneNumber() == (int) dz.GetZoneNumber())  
                {
                    dm = 0;  
                    u = 0;
                }
            }

            // UnitHeight drops the cadastre part whatever its value and sets u to the short
            // length, even after the block above set it to 0. A zone cleared there stays 0.
            if ((m & DisplayFlags.UnitHeight) != 0)
            {
                dn = 0;
                sd = true;
                u = Zalsatra.Core.BaseTypes.GNumPrefix.GetShortLength();
            }

            if (sd)
                return new Zalsatra.Core.BaseTypes.GNumPrefix((Zalsatra.Core.BaseTypes.GCadastreNo) dn, (Zalsatra.Core.BaseTypes.GZoneNumber) dm);
            return df;
        }

        /// <summary>
        /// Goes through the converter currently stored in AppHost rather than this instance, and
        /// discards the prefix length.
        /// </summary>
        public Zalsatra.Core.BaseTypes.GPntId CreatePntId(IKeyedItem l, DisplayFlags m = DisplayFlags.UseSettings)
        {
            var r = 0;
            return new Zalsatra.Core.BaseTypes.GPntId(AppHost.GetMeasurementConverter().NextNumPrefix(l.GetNumPrefix(), m, out r), l.GetNumber());
        }

        /// <summary>
        /// Digit values 1 to 8 are turned into their ASCII digit characters, for example 3 + 48 =
        /// '3'. Precision digits already present are kept; otherwise the configured default is used
        /// when it is a digit, and '3' when it is not.
        /// </summary>
        public Zalsatra.Core.BaseTypes.GPntPrec NormalizePrecision(Zalsatra.Core.BaseTypes.GPntPrec l)
        {
            if (l.GetDigitValue() >= 1 && l.GetDigitValue() <= 8)
                return new Zalsatra.Core.BaseTypes.GPntPrec(l.GetDigitValue() + 48);

            if (l.IsPrecisionDigit())
                return l;

            if (AppHost.GetUserSettings().GetCoordinateOptions().DefaultPrecision.IsPrecisionDigit())
                return AppHost.GetUserSettings().GetCoordinateOptions().DefaultPrecision;

            return new Zalsatra.Core.BaseTypes.GPntPrec('3');
        }

        /// <summary>
        /// m of -1 is first replaced by AppState's level. For -2 and -1 it picks the first geometry
        /// with a nonzero precision, else the first ready one. For -3 it picks only the first ready
        /// one. When a search finds nothing, or m is out of range, the primary index is used.
        /// </summary>
        public void SetActiveCoordinate(Zalsatra.Core.BaseTypes.GPoint l, int m)
        {
            if (m == -1)
                m = AppState.GetLevel();

            if (m == -2 || m == -1)
            {
                for (var i = 0; i < Zalsatra.Core.BaseTypes.GPoint.GeometryCount; i++)
                    if (l.GetGeometryAt(i).GetPrecision() != (Zalsatra.Core.BaseTypes.GPntPrec)0)
                    {
                        l.SetActiveGeometryIndex(i);
                        return;
                    }

                for (var i = 0; i < Zalsatra.Core.BaseTypes.GPoint.GeometryCount; i++)
                    if (l.GetGeometryAt(i).IsReady())
                    {
                        l.SetActiveGeometryIndex(i);
                        return;
                    }
            }

            if (m == -3)
            {
                for (var i = 0; i < Zalsatra.Core.BaseTypes.GPoint.GeometryCount; i++)
                    if (l.GetGeometryAt(i).IsReady())
                    {
                        l.SetActiveGeometryIndex(i);
                        return;
                    }
            }

            // The bound is exclusive: with a highest index of 3, m = 3 or m = 5 both fall back to
            // the primary geometry.
            if (m < 0 || m >= l.GetHighestGeometryIndex())
                m = Zalsatra.Core.BaseTypes.GPoint.PrimaryIndex;

            l.SetActiveGeometryIndex(m);
        }
    }

    /// <summary>
    /// Null means the flag has not been set; true and false are explicit answers.
    /// </summary>
    public static class PendingFlagStore
    {
        private static bool? pendingFlag;

        public static bool? GetPendingFlag() => pendingFlag;

        public static void SetPendingFlag(bool? l) => pendingFlag = l;
    }

    public static class RecentFileState
    {
        private static string lastPath;

        private static string lastFileName;

        private static bool hasLastFile;

        public static string GetLastPath() => lastPath;

        public static void SetLastPath(string l) => lastPath = l;

        public static string GetLastFileName() => lastFileName;

        public static void SetLastFileName(string l) => lastFileName = l;

        public static bool GetHasLastFile() => hasLastFile;

        public static void SetHasLastFile(bool l) => hasLastFile = l;
    }

    /// <summary>
    /// Handed to PointRecorder as its formatter; maps an index to a name through DataIndexCache.
    /// </summary>
    private sealed class IntegerFormatter : IFormatter
    {
        public string Format(int index) => DataIndexCache.LookupName((long) index);
    }

    /// <summary>
    /// Forwards to GeometryFactory on every call, so replaced formatters are picked up without
    /// re-registration.
    /// </summary>
    private sealed class ServiceLocator : IDefaultsProvider
    {
        [SpecialName]
        public ValueFormatter GetDefaultA() => GeometryFactory.GetFormatterA();

        [SpecialName]
        public ValueFormatter GetDefaultB() => GeometryFactory.GetFormatterB();

        [SpecialName]
        public ValueFormatter GetDefaultC() => GeometryFactory.GetFormatterC();
    }

    /// <summary>
    /// Each write is forwarded to ViewerCommands.ResetDocument with the given text, or with null
    /// when none is given.
    /// </summary>
    private sealed class MessageSink : IMessageSink
    {
        public void Write(string l = null) => ViewerCommands.ResetDocument(l);
    }

    /// <summary>
    /// Every member reads live values, so settings changes are seen without re-registration.
    /// ShowGrid reflects the prefix extension option, while ShowAxes and AutoUpdate come from
    /// AppState rather than the user settings.
    /// </summary>
    private sealed class SettingsAdapter : IUnitSettings
    {
        [SpecialName]
        public bool IsEnabled() => AppHost.GetUserSettings().GetReportSettings().IsEnabled;

        [SpecialName]
        public AngleUnit AngleUnit() => AppHost.GetUserSettings().GetLineOptions().AngleUnit;

        [SpecialName]
        public AngleUnit DirectionUnit() => AppHost.GetUserSettings().GetLineOptions().GeographicUnit;

        [SpecialName]
        public DistanceUnit DistanceUnit() => AppHost.GetUserSettings().GetLineOptions().DistanceUnit;

        [SpecialName]
        public double Scale() => AppHost.GetUserSettings().GetLineOptions().GetScaleFactor();

        [SpecialName]
        public bool ShowGrid() => AppHost.GetUserSettings().GetCoordinateOptions().ExtendPrefixOnReduction;

        [SpecialName]
        public bool ShowLabels() => AppHost.GetUserSettings().GetReportSettings().ShowLabels;

        [SpecialName]
        public bool ShowAxes() => AppState.IsRestricted();

        [SpecialName]
        public bool AutoUpdate() => AppState.IsLicensed();

        [SpecialName]
        public bool UseDefault() => AppHost.GetUserSettings().GetLineOptions().UseDefault;
    }

    /// <summary>
    /// Gives ValueFormatter the library's default rounder as its scale converter.
    /// </summary>
    private sealed class DefaultPointProvider : ISettingsProvider
    {
        [SpecialName]
        public IScaleConverter GetScaleConverter() => Rounding.DefaultRounder;
    }
}
