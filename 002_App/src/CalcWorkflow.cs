/*
 * Sets up the application's data sources at start-up and, for the modern style, registers the
 * types of the view assemblies. Initialize is the entry point. It may log two legacy-routing
 * notices, then creates a main source and a measurement source and selects all of their elements.
 * Only under the legacy editor does it configure their columns, call CreateStandardDataSources and
 * then ConfigureMeasDataSource. Every configuration step goes through ConfigureColumn, which
 * touches only a source's first item, so each source must hold at least one item.
 */
using System.Collections.Generic;
using System.Reflection;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;

public static class CalcWorkflow
{
    #region External

    /// <summary>
    /// Collects the assembly of each listed view type for InitializeAssemblyTypes, with one list
    /// entry per type; no de-duplication is done here, so an assembly that defines several of these
    /// types appears several times.
    /// </summary>
    private static List<Assembly> GetViewAssemblies()
    {
        return new List<Assembly>
        {
            Assembly.GetAssembly(typeof(App.Views.SettingsDialog)),
            Assembly.GetAssembly(typeof(App.Views.PointListWindow)),
            Assembly.GetAssembly(typeof(App.Views.ReductionToolbar)),
            Assembly.GetAssembly(typeof(App.Views.StationMeasurePage)),
            Assembly.GetAssembly(typeof(App.Views.MainWindow8)),
            Assembly.GetAssembly(typeof(App.Views.ReportPage)),
            Assembly.GetAssembly(typeof(App.Views.MeasureApp)),
        };
    }

    /// <summary>
    /// Applies the window flags and then the config name to item 0 of ds through the shared
    /// selection, in that order. Item 0 is the only item it touches, so an empty source fails on
    /// the index.
    /// </summary>
    public static void ConfigureColumn(GDataSource ds, string configName, IValidatable.WindowFlags flags)
    {
        AppHost.GetSelection().SetValidation(ds.GetItems()[0], flags);
        AppHost.GetSelection().IsValidValue(ds.GetItems()[0], configName);
    }

    /// <summary>
    /// Turns automatic updating on and applies the user's ordering comparer first, so all five
    /// sources below are built after those settings are in place.
    /// </summary>
    public static void CreateStandardDataSources()
    {
        AppHost.GetUserSettings().GetOptions().AutoUpdateOff = false;
        AppHost.ApplyDefaultComparer(AppHost.GetUserSettings().GetDataOptions().GetOrderingKey());

        // Each of the five blocks repeats one pattern: create a source from a looked-up key, mark
        // its first item's storage index Invalid, configure that item's column, then open the
        // source in the active document with a null second argument.
        GDataSource source = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405976471));
        source.GetItems()[0].SetStorageIndex(StorageIndex.Invalid);
        ConfigureColumn(source, CacheDecoder.LookupString(1405976562), IValidatable.WindowFlags.None);
        AppHost.GetActiveDocument().OpenAccessor(source, null);

        source = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405976534));
        source.GetItems()[0].SetStorageIndex(StorageIndex.Invalid);
        ConfigureColumn(source, CacheDecoder.LookupString(1405976379), IValidatable.WindowFlags.None);
        AppHost.GetActiveDocument().OpenAccessor(source, null);

        source = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405976323));
        source.GetItems()[0].SetStorageIndex(StorageIndex.Invalid);
        ConfigureColumn(source, CacheDecoder.LookupString(1405976426), IValidatable.WindowFlags.None);
        AppHost.GetActiveDocument().OpenAccessor(source, null);

        source = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405976399));
        source.GetItems()[0].SetStorageIndex(StorageIndex.Invalid);
        ConfigureColumn(source, CacheDecoder.LookupString(1405976409), IValidatable.WindowFlags.None);
        AppHost.GetActiveDocument().OpenAccessor(source, null);

        source = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405976252));
        source.GetItems()[0].SetStorageIndex(StorageIndex.Invalid);
        ConfigureColumn(source, CacheDecoder.LookupString(1405976243), IValidatable.WindowFlags.None);
        AppHost.GetActiveDocument().OpenAccessor(source, null);
    }

    /// <summary>
    /// Expects a GDataSource_MeasData, because any other type makes the as-cast yield null and the
    /// next line throw.
    /// </summary>
    public static void ConfigureMeasDataSource(GDataSource ds)
    {
        var measData = ds as GDataSource_MeasData;
        measData.GetItems()[0].SetStorageIndex(StorageIndex.Invalid);
        // ConfigureColumn runs once under each visibility mode in turn: Polar, Coords, then
        // Heights. The final call restores Polar, so the source is left in the polar view.
        measData.ApplyVisibility(GDataSource.ViewMode.Polar);
        ConfigureColumn(measData, CacheDecoder.LookupString(1405976212), IValidatable.WindowFlags.None);
        measData.ApplyVisibility(GDataSource.ViewMode.Coords);
        ConfigureColumn(measData, CacheDecoder.LookupString(1405976316), IValidatable.WindowFlags.None);
        measData.ApplyVisibility(GDataSource.ViewMode.Heights);
        ConfigureColumn(measData, CacheDecoder.LookupString(1405976262), IValidatable.WindowFlags.None);
        measData.ApplyVisibility(GDataSource.ViewMode.Polar);
    }

    /// <summary>
    /// The legacy-routing, legacy-editor and modern-style switches are each read on their own, so
    /// any mix of their blocks can run.
    /// </summary>
    public static void Initialize()
    {
        // Under legacy routing, two Info messages, a title and a text, are logged with the project
        // key template before any source is built.
        if (AppHelpers.UseLegacyRouting())
        {
            AppHelpers.ReportFailure(LogLevel3.Info, MessageResources2.LegacyRoutingTitle(), AppHelpers.GetProjectKeyTemplate(), null, MessageOptions.Logged, CacheDecoder.LookupString(1405976110));
            AppHelpers.ReportFailure(LogLevel3.Info, MessageResources2.LegacyRoutingText(), AppHelpers.GetProjectKeyTemplate(), null, MessageOptions.Logged, CacheDecoder.LookupString(1405976113));
        }

        GDataSource source = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405976091));
        // Every element of the main source is marked Selected before its first item is configured.
        source.SelectAll(GDataObject.ElementSelectionStates.Selected);
        if (AppHelpers.UseLegacyEditor())
        {
            // Legacy editor only: the first item is configured, then given a Z-then-Unset ordering
            // as an OrderedTableView, then configured again with that ordering in place.
            ConfigureColumn(source, CacheDecoder.LookupString(1405976171), IValidatable.WindowFlags.None);
            (source.GetItems()[0] as OrderedTableView).SetOrdering(new TableOrderingInfo(DataType.Z, DataType.Unset));
            ConfigureColumn(source, CacheDecoder.LookupString(1405976180), IValidatable.WindowFlags.None);
        }

        GDataSource measSource = AppHelpers.CreateSourceFromKey(CacheDecoder.LookupString(1405976152));
        measSource.SelectAll(GDataObject.ElementSelectionStates.Selected);
        // The first item's storage index becomes the count of all items, cast to StorageIndex; for
        // example, a source holding 3 items gives its first item index 3.
        measSource.GetItems()[0].SetStorageIndex((StorageIndex)measSource.CountItems(DataScope.All));
        if (AppHelpers.UseLegacyEditor())
        {
            ConfigureColumn(measSource, CacheDecoder.LookupString(1405975976), IValidatable.WindowFlags.None);
            // The standard sources are created after the measurement column is configured and
            // before the measurement source's per-view configuration.
            CreateStandardDataSources();
            ConfigureMeasDataSource(measSource);
        }

        // Registering the view assemblies depends only on the modern style, not on the
        // legacy-editor branch above.
        if (AppHelpers.UseModernStyle())
        {
            AppHelpers.InitializeAssemblyTypes(GetViewAssemblies());
        }
    }
    #endregion
}
