using System;
using System.Reflection;
using Xunit;

// The program's shared statics (the event bus a new data source subscribes to, the formatter's
// and the logger's slots) serve one UI thread: the test classes run one after another, as the
// program's commands do.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zalsatra.Tests.Calc
{
    /// <summary>
    /// What the program's start registers before any computation runs: the registrations of
    /// AppHost.RegisterServices, one for one, with the program's own classes (AppHost's private
    /// nested ones through reflection). RegisterServices itself cannot run here: AppHost's static
    /// fields build a WindowManager whose List of ComponentBase loads PresentationFramework (not on
    /// Linux), and a type whose initialiser failed stays failed. So three slots that AppHost's
    /// statics fill in the program are filled here with the program's own classes:
    /// - the user settings (AppHost's field 'userSettings = new ProjectSettings()'): Settings, a new
    ///   ProjectSettings with its defaults; StartSettings reads it as AppHost.SettingsAdapter reads
    ///   AppHost.GetUserSettings() (PointRecorder's licence, MeasurementSettings' shared defaults);
    /// - the shared formatter (GeometryFactory.GetFormatter, built by the program from
    ///   AppHost.GetFormatSettings(), i.e. 'new DataTypeTable(InitMode.DefaultValues)'): the same
    ///   table, handed to GeometryFactory's slot, so EntryCollection's default factory (AppHost's
    ///   ServiceLocator) gives it without touching AppHost;
    /// - the measurement converter (AppHost's field): a MeasurementConverter of its own for the
    ///   points' active-geometry callback and ValueFormatter's prefix provider.
    /// The table's labels come from StringResources2, the tasks' status texts from LocalizedStrings,
    /// read through the program's own managers from the resources shipped in 002_App/res (each entry
    /// gives its own key). Two sinks stand for windows: PointRecorder's output (the viewer) and
    /// Logger's reporter (message boxes).
    /// Still out of reach (tests skipped): CalcTaskChecks.IsCheckEnabled and
    /// AppHost.GetMeasurementConverter() are read from AppHost's statics directly.
    /// </summary>
    public sealed class ProgramStart
    {
        // Why a test is left out: its path reaches what cannot run here.
        private const string NoAppHost = "AppHost's static fields cannot initialise here (its WindowManager's List of ComponentBase loads PresentationFramework), and no slot can stand for a direct read of AppHost's statics";
        public const string FormatterFromAppHost = "EntryCollection.InsertEntry takes the start's default formatter (AppHost.ServiceLocator -> GeometryFactory -> AppHost.GetFormatSettings); " + NoAppHost;
        public const string SettingsFromAppHost = "the computation reads AppHost.GetUserSettings() directly; " + NoAppHost;
        public const string CheckBackFromAppHost = "the check-back after the intersection (CalcTaskChecks.IsCheckEnabled) reads AppHost.GetUserSettings(); " + NoAppHost;
        public const string ConverterFromAppHost = "the computation reads AppHost.GetMeasurementConverter() and its check-back AppHost.GetUserSettings(); " + NoAppHost;
        public const string PlaneFromAppHost = "PlaneFitter.ShowStatus shows its status through AppHost.ShowErrorMessage (AppHost.GetSession()) and PrintReport reads AppHost.GetUserSettings(); " + NoAppHost;

        private static readonly object Gate = new object();
        private static bool done;

        /// <summary>The user settings, as AppHost's field holds them at the start.</summary>
        public static ProjectSettings Settings { get; private set; }

        public ProgramStart()
        {
            Register();
        }

        private static T Nested<T>(string name)
        {
            Type type = typeof(AppHost).GetNestedType(name, BindingFlags.NonPublic);
            return (T)Activator.CreateInstance(type, true);
        }

        public static void Register()
        {
            lock (Gate)
            {
                if (done)
                    return;
                done = true;
                FieldInfo shared = typeof(GeometryFactory).GetField("shared", BindingFlags.NonPublic | BindingFlags.Static);
                if (shared.GetValue(null) == null)
                    shared.SetValue(null, new ValueFormatter(new DataTypeTable(DataTypeTable.InitMode.DefaultValues)));
                Settings = new ProjectSettings();
                var converter = new AppHost.MeasurementConverter();
                var settingsAdapter = new StartSettings(Settings);
                var geoElProvider = new CodeTableRegistry();
                var attribsProvider = Nested<IDefaultsProvider>("ServiceLocator");
                Zalsatra.Core.BaseTypes.GPoint.NeverGetActiveGeometry = new Zalsatra.Core.BaseTypes.GPoint.GeometryIndexChangedHandler(converter.SetActiveCoordinate);
                ValueFormatter.SetPrefixProvider(converter);
                ValueFormatter.SetServiceHost(Nested<ISettingsProvider>("DefaultPointProvider"));
                ValueFormatter.SetCodeTables(geoElProvider);
                ValueFormatter.SetParserFactory(new ParserFactory());
                MeasurementSettings.SetSharedDefaults(settingsAdapter);
                PointRecorder.SetFormats(Nested<IFormatter>("IntegerFormatter"));
                PointRecorder.SetConfiguration(attribsProvider);
                PointRecorder.SetOutput(new QuietViewer());
                PointRecorder.SetLicense(settingsAdapter);
                PointRecorder.SetSession(geoElProvider);
                EntryCollection.SetDefaultFactory(attribsProvider);
                Zalsatra.Tests.Core.QuietReporter.Install();
            }
        }
    }

    /// <summary>
    /// AppHost.SettingsAdapter with the settings given instead of AppHost.GetUserSettings().
    /// </summary>
    internal sealed class StartSettings : IUnitSettings
    {
        private readonly ProjectSettings settings;

        public StartSettings(ProjectSettings settings)
        {
            this.settings = settings;
        }

        public bool IsEnabled() => settings.GetReportSettings().IsEnabled;
        public AngleUnit AngleUnit() => settings.GetLineOptions().AngleUnit;
        public AngleUnit DirectionUnit() => settings.GetLineOptions().GeographicUnit;
        public DistanceUnit DistanceUnit() => settings.GetLineOptions().DistanceUnit;
        public double Scale() => settings.GetLineOptions().GetScaleFactor();
        public bool ShowGrid() => settings.GetCoordinateOptions().ExtendPrefixOnReduction;
        public bool ShowLabels() => settings.GetReportSettings().ShowLabels;
        public bool ShowAxes() => AppState.IsRestricted();
        public bool AutoUpdate() => AppState.IsLicensed();
        public bool UseDefault() => settings.GetLineOptions().UseDefault;
    }

    /// <summary>
    /// The start hands the reports to the viewer window (AppHost.MessageSink: ViewerCommands, WPF);
    /// here the report's title is only kept.
    /// </summary>
    internal sealed class QuietViewer : IMessageSink
    {
        public string Last;

        public void Write(string l = null)
        {
            Last = l;
        }
    }

    [CollectionDefinition("Calc")]
    public sealed class CalcCollection : ICollectionFixture<ProgramStart>
    {
    }
}
