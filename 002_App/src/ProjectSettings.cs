using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;
using Zalsatra.Core.Io;
using Zalsatra.Core.Settings;

public sealed class ProjectSettings
{
	private GPathName filePath;
	private ToleranceSystem activeSettings;
	private readonly ProxyTypes dataOptions = new ProxyTypes();
	private readonly PrintOptions mapOptions = new PrintOptions();
	private readonly CalculationSettings pointOptions = new CalculationSettings();
	private readonly InstrumentSettings lineOptions = new InstrumentSettings();
	private readonly ReductionSettings coordinateOptions = new ReductionSettings();
	private readonly TheodoliteConfig measureOptions = new TheodoliteConfig();
	private readonly CompareSettings pointListOptions = new CompareSettings();
	private readonly CadastreSettings exportOptions = new CadastreSettings();
	private readonly LiveUpdateSettings liveUpdateOptions = new LiveUpdateSettings();
	private readonly OdbcSettings importOptions = new OdbcSettings();
	private readonly RecDeviceSettings printOptions = new RecDeviceSettings();
	private readonly ViewSettings viewOptions = new ViewSettings();
	private readonly ReportSettings reportSettings = new ReportSettings();
	private readonly ExportDataSettings exportSettings = new ExportDataSettings();
	private readonly AdjustOptions adjustOptions = new AdjustOptions();
	private readonly StationOptions stationOptions = new StationOptions();
	private readonly RecentFilesSettings gridOptions = new RecentFilesSettings();
	private readonly StatisticsOptions statisticsOptions = new StatisticsOptions();
	private readonly SymbolOptions symbolOptions = new SymbolOptions();
	private readonly MeasDataSettings textOptions = new MeasDataSettings();
	private readonly TransformOptions transformOptions = new TransformOptions();
	private readonly DxfSettings dxfSettings = new DxfSettings();
	private readonly GraphSettings graphSettings = new GraphSettings();
	private readonly ToolbarCombos history = new ToolbarCombos();
	private readonly ColumnLayoutSettings columnLayouts = new ColumnLayoutSettings();
	private readonly ContentSettings contentSettings = new ContentSettings();
	private readonly SearchSettings searchOptions = new SearchSettings();
	private readonly IntegrationSettings integrationSettings = new IntegrationSettings();
	private readonly DistanceCheckSettings distanceCheckSettings = new DistanceCheckSettings();
	private readonly PolarExportSettings polarExportSettings = new PolarExportSettings();
	private readonly NumberingSettings numberingSettings = new NumberingSettings();
	private readonly MeasurementImportSettings importSettings = new MeasurementImportSettings();
	private readonly ClipboardSettings clipboardSettings = new ClipboardSettings();
	private readonly EnviroSettings enviroSettings = new EnviroSettings();
	private readonly FolderSettings folderSettings = new FolderSettings();
	private readonly UserProfile userProfile = new UserProfile();
	private readonly ProjectInfoSettings projectInfo = new ProjectInfoSettings();
	private readonly LevellingWindowSettings levellingWindowSettings = new LevellingWindowSettings();
	private readonly StartupSettings startupSettings = new StartupSettings();
	private readonly GraphicsSettings graphicsSettings = new GraphicsSettings();
	private readonly LoadingSettings loadingSettings = new LoadingSettings();
	private readonly EstimationSettings estimationSettings = new EstimationSettings();
	private readonly GridViewSettings gridSettings = new GridViewSettings();
	private readonly FontOptions fontOptions = new FontOptions();
	private readonly FontSettings fontSettings = new FontSettings();
	private readonly EditorSettings editorSettings = new EditorSettings();
	private readonly RecordSettings recordSettings = new RecordSettings();
	private readonly LegendSettings legendSettings = new LegendSettings();
	private readonly StackSettings stackSettings = new StackSettings();
	private readonly GeometrySettings geometrySettings = new GeometrySettings();
	private readonly CoordinateSettings coordinateSettings = new CoordinateSettings();
	private readonly InputPreferences inputPreferences = new InputPreferences();
	private readonly CoordsSettings coordsSettings = new CoordsSettings();
	private readonly TransformSettings transformSettings = new TransformSettings();
	private readonly PrintSettings printSettings = new PrintSettings();
	private readonly ComparisonSettings comparisonSettings = new ComparisonSettings();
	private readonly QuickMeasureSettings quickMeasureSettings = new QuickMeasureSettings();
	private readonly FileSettings fileSettings = new FileSettings();
	private readonly GeneralOptions generalOptions = new GeneralOptions();
	private readonly PointProcessingSettings pointProcessingSettings = new PointProcessingSettings();
	private readonly MergeSettings mergeSettings = new MergeSettings();
	private readonly PathSettings paths = new PathSettings();
	private readonly PolarSettings polarSettings = new PolarSettings();
	private readonly ProjectSettingsGroup projectSettingsGroup = new ProjectSettingsGroup();
	private readonly TraverseOptions traverseSettings = new TraverseOptions();
	private readonly ToleranceCheckSettings toleranceCheckSettings = new ToleranceCheckSettings();
	private readonly CheckSettings checks = new CheckSettings();
	private readonly DisplaySettings displaySettings = new DisplaySettings();
	private readonly ConnectionSettings connectionSettings = new ConnectionSettings();
	private readonly OptionsSettings options = new OptionsSettings();
	private readonly LicenseInfo licenseInfo = new LicenseInfo();
	private LicenseFeatures features;
	private readonly ProtocolColumnSettings protocolColumns = new ProtocolColumnSettings();
	private readonly StationAdjustmentSettings adjustmentSettings = new StationAdjustmentSettings();
	private readonly LevelingSettings levelingSettings = new LevelingSettings();
	private readonly UpdateSettings updateSettings = new UpdateSettings();
	private readonly CodeSettings codeSettings = new CodeSettings();
	private readonly DataSettings dataSettings = new DataSettings();
	private readonly GeneralSettings generalSettings = new GeneralSettings();
	private readonly WindowLayoutSettings layoutSettings = new WindowLayoutSettings();
	private readonly WindowSettings windowSettings = new WindowSettings();
	private readonly ConfigPageSettings pageSettings = new ConfigPageSettings();
	private readonly PointDataSettings pointDataSettings = new PointDataSettings();

	public GPathName GetFilePath()
	{
		return filePath;
	}

	public void SetFilePath(GPathName value)
	{
		filePath = value;
	}

	public ProxyTypes GetDataOptions()
	{
		return dataOptions;
	}

	public PrintOptions GetMapOptions()
	{
		return mapOptions;
	}

	public CalculationSettings GetCalculationSettings()
	{
		return pointOptions;
	}

	public InstrumentSettings GetLineOptions()
	{
		return lineOptions;
	}

	public ReductionSettings GetCoordinateOptions()
	{
		return coordinateOptions;
	}

	public TheodoliteConfig GetMeasureOptions()
	{
		return measureOptions;
	}

	public CompareSettings GetPointListOptions()
	{
		return pointListOptions;
	}

	public CadastreSettings GetCadastreSettings()
	{
		return exportOptions;
	}

	public LiveUpdateSettings GetLiveUpdateOptions()
	{
		return liveUpdateOptions;
	}

	public OdbcSettings GetImportOptions()
	{
		return importOptions;
	}

	public RecDeviceSettings GetPrintOptions()
	{
		return printOptions;
	}

	public ViewSettings GetViewOptions()
	{
		return viewOptions;
	}

	public ReportSettings GetReportSettings()
	{
		return reportSettings;
	}

	public ExportDataSettings GetExportSettings()
	{
		return exportSettings;
	}

	public AdjustOptions GetAdjustOptions()
	{
		return adjustOptions;
	}

	public StationOptions GetStationOptions()
	{
		return stationOptions;
	}

	public ToleranceSystem GetActiveSettings()
	{
		return activeSettings;
	}

	public void SetActiveSettings(ToleranceSystem value)
	{
		activeSettings = value;
	}

	public RecentFilesSettings GetGridOptions()
	{
		return gridOptions;
	}

	public StatisticsOptions GetStatisticsOptions()
	{
		return statisticsOptions;
	}

	public SymbolOptions GetSymbolOptions()
	{
		return symbolOptions;
	}

	public MeasDataSettings GetMeasDataSettings()
	{
		return textOptions;
	}

	public TransformOptions GetTransformOptions()
	{
		return transformOptions;
	}

	public DxfSettings GetDxfSettings()
	{
		return dxfSettings;
	}

	public GraphSettings GetGraphSettings()
	{
		return graphSettings;
	}

	public ToolbarCombos GetHistory()
	{
		return history;
	}

	public ColumnLayoutSettings GetColumnLayouts()
	{
		return columnLayouts;
	}

	public ContentSettings GetContentSettings()
	{
		return contentSettings;
	}

	public SearchSettings GetSearchOptions()
	{
		return searchOptions;
	}

	public IntegrationSettings GetIntegrationSettings()
	{
		return integrationSettings;
	}

	public ReductionSettings GetReductionSettings()
	{
		return coordinateOptions;
	}

	public ReductionSettings GetPointDefaults()
	{
		return coordinateOptions;
	}

	public ReductionSettings GetPointSettings()
	{
		return coordinateOptions;
	}

	public OdbcSettings GetOdbcSettings()
	{
		return importOptions;
	}

	public OdbcSettings GetProjectOptions()
	{
		return importOptions;
	}

	public DistanceCheckSettings GetDistanceCheckSettings()
	{
		return distanceCheckSettings;
	}

	public PolarExportSettings GetPolarExportSettings()
	{
		return polarExportSettings;
	}

	public TraverseOptions GetTraverseSettings()
	{
		return traverseSettings;
	}

	public ProjectSettingsGroup GetProjectSettings()
	{
		return projectSettingsGroup;
	}

	public PolarSettings GetPolarSettings()
	{
		return polarSettings;
	}

	public PathSettings GetPaths()
	{
		return paths;
	}

	public MergeSettings GetMergeSettings()
	{
		return mergeSettings;
	}

	public PointProcessingSettings GetPointProcessingSettings()
	{
		return pointProcessingSettings;
	}

	public GeneralOptions GetGeneralOptions()
	{
		return generalOptions;
	}

	public FileSettings GetFileSettings()
	{
		return fileSettings;
	}

	public QuickMeasureSettings GetQuickMeasureSettings()
	{
		return quickMeasureSettings;
	}

	public ComparisonSettings GetComparisonSettings()
	{
		return comparisonSettings;
	}

	public PrintSettings GetPrintSettings()
	{
		return printSettings;
	}

	internal TransformSettings GetTransformSettings()
	{
		return transformSettings;
	}

	public CoordsSettings GetCoordsSettings()
	{
		return coordsSettings;
	}

	public InputPreferences GetInputPreferences()
	{
		return inputPreferences;
	}

	public CoordinateSettings GetCoordinateSettings()
	{
		return coordinateSettings;
	}

	public GeometrySettings GetGeometrySettings()
	{
		return geometrySettings;
	}

	public StackSettings GetStackSettings()
	{
		return stackSettings;
	}

	public LegendSettings GetLegendSettings()
	{
		return legendSettings;
	}

	public RecordSettings GetRecordSettings()
	{
		return recordSettings;
	}

	public EditorSettings GetEditorSettings()
	{
		return editorSettings;
	}

	public InstrumentSettings GetInstrumentSettings()
	{
		return lineOptions;
	}

	public InstrumentSettings GetUnitSettings()
	{
		return lineOptions;
	}

	public RecDeviceSettings GetRecDeviceSettings()
	{
		return printOptions;
	}

	public TheodoliteConfig GetTheodoliteConfig()
	{
		return measureOptions;
	}

	public SearchSettings GetSearchSettings()
	{
		return searchOptions;
	}

	public CalculationSettings GetSurvey()
	{
		return pointOptions;
	}

	public CalculationSettings GetFreeStationSettings()
	{
		return pointOptions;
	}

	public FontSettings GetFontSettings()
	{
		return fontSettings;
	}

	public FontOptions GetFontOptions()
	{
		return fontOptions;
	}

	public GridViewSettings GetGridSettings()
	{
		return gridSettings;
	}

	public EstimationSettings GetEstimationSettings()
	{
		return estimationSettings;
	}

	public LoadingSettings GetLoadingSettings()
	{
		return loadingSettings;
	}

	public GraphicsSettings GetGraphics()
	{
		return graphicsSettings;
	}

	public StartupSettings GetStartupSettings()
	{
		return startupSettings;
	}

	public LevellingWindowSettings GetLevellingSettings()
	{
		return levellingWindowSettings;
	}

	public ProjectInfoSettings GetProjectInfo()
	{
		return projectInfo;
	}

	public UserProfile GetProfile()
	{
		return userProfile;
	}

	public FolderSettings GetFolders()
	{
		return folderSettings;
	}

	public EnviroSettings GetGeneralEnviroSettings()
	{
		return enviroSettings;
	}

	public ClipboardSettings GetClipboardSettings()
	{
		return clipboardSettings;
	}

	public FontSettings GetFonts()
	{
		return fontSettings;
	}

	public MeasurementImportSettings GetImportSettings()
	{
		return importSettings;
	}

	public NumberingSettings GetNumbering()
	{
		return numberingSettings;
	}

	public ToleranceCheckSettings GetToleranceCheckSettings()
	{
		return toleranceCheckSettings;
	}

	public CheckSettings GetChecks()
	{
		return checks;
	}

	public DisplaySettings GetDisplaySettings()
	{
		return displaySettings;
	}

	public DisplaySettings GetDisplay()
	{
		return displaySettings;
	}

	public ConnectionSettings GetConnectionSettings()
	{
		return connectionSettings;
	}

	public OptionsSettings GetOptions()
	{
		return options;
	}

	public LicenseInfo GetLicenseInfo()
	{
		return licenseInfo;
	}

	public ProtocolColumnSettings GetProtocolColumns()
	{
		return protocolColumns;
	}

	public StationAdjustmentSettings GetAdjustmentSettings()
	{
		return adjustmentSettings;
	}

	public LevelingSettings GetLevelingSettings()
	{
		return levelingSettings;
	}

	public GeneralSettings GetGeneralSettings()
	{
		return generalSettings;
	}

	public WindowLayoutSettings GetLayoutSettings()
	{
		return layoutSettings;
	}

	public WindowSettings GetWindowSettings()
	{
		return windowSettings;
	}

	public UpdateSettings GetUpdateSettings()
	{
		return updateSettings;
	}

	public CodeSettings GetCodeSettings()
	{
		return codeSettings;
	}

	public DataSettings GetDataSettings()
	{
		return dataSettings;
	}

	public LicenseFeatures GetFeatures()
	{
		if (features == null)
		{
			features = new LicenseFeatures(licenseInfo);
		}
		return features;
	}

	public ConfigPageSettings GetPageSettings()
	{
		return pageSettings;
	}

	/// <summary>The point data options of PointSettingsWindow (GetPointSettings is the ReductionSettings group).</summary>
	public PointDataSettings PointSettings
	{
		get { return pointDataSettings; }
	}

	/// <summary>The reduction group under the name AngleDialog uses.</summary>
	public ReductionSettings GetSection()
	{
		return GetReductionSettings();
	}
}
