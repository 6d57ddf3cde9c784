using System;
using System.Reflection;
using Xunit;

namespace Zalsatra.Tests.Calc
{
    /// <summary>
    /// What the program's start registers before any computation runs: the registrations of
    /// AppHost.RegisterServices, one for one, with the program's own classes (AppHost's private
    /// nested ones through reflection). RegisterServices itself cannot run here: it reads
    /// AppHost.GetMeasurementConverter(), and AppHost's static fields build a WindowManager (its
    /// List of ComponentBase loads PresentationFramework) and a DataTypeTable (reads a resource
    /// whose name is hidden). So the converter is a MeasurementConverter of its own, as AppHost's
    /// field holds one.
    /// </summary>
    public sealed class ProgramStart
    {
        // Why a test is left out: its path reaches what cannot run here.
        public const string FormatterFromAppHost = "EntryCollection.InsertEntry takes the start's default formatter (AppHost.ServiceLocator -> GeometryFactory -> AppHost.GetFormatSettings); AppHost's static fields cannot initialise here (WindowManager loads PresentationFramework; DataTypeTable.definitions reads StringResources2, hidden resource name, no resources)";
        public const string CheckBackFromAppHost = "the check-back after the intersection (CalcTaskChecks) reads AppHost.GetUserSettings() and builds a CalibrationTransform (formatter from AppHost); AppHost's static fields cannot initialise here (WindowManager loads PresentationFramework; DataTypeTable.definitions reads StringResources2, hidden resource name)";
        public const string ReportFromAppHost = "the task's report asks PointRecorder's licence (AppHost.SettingsAdapter -> AppHost.GetUserSettings()); AppHost's static fields cannot initialise here (WindowManager loads PresentationFramework; DataTypeTable.definitions reads StringResources2, hidden resource name)";
        public const string ConverterFromAppHost = "the computation reads AppHost.GetMeasurementConverter() and the check-back AppHost.GetUserSettings(); AppHost's static fields cannot initialise here (WindowManager loads PresentationFramework; DataTypeTable.definitions reads StringResources2, hidden resource name)";
        public const string FormatterAndHiddenColumns = FormatterFromAppHost + "; with AppHost running, PlaneFitter.PrintReport still takes its table columns from hidden text (Messages.Message029), so SetFieldKind runs out of range";
        public const string HiddenLabel = "ProcessCore writes its report labels from LocalizedStrings (first-commit resource class, hidden base name, no resources in this build): MissingManifestResourceException";

        private static readonly object Gate = new object();
        private static bool done;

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
                var converter = new AppHost.MeasurementConverter();
                var settingsAdapter = Nested<IUnitSettings>("SettingsAdapter");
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
