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
	private bto activeSettings;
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
	private readonly kk viewOptions = new kk();
	private readonly ReportSettings reportSettings = new ReportSettings();
	private readonly bwy adjustOptions = new bwy();
	private readonly ala stationOptions = new ala();
	private readonly RecentFilesSettings gridOptions = new RecentFilesSettings();
	private readonly abc statisticsOptions = new abc();
	private readonly avc symbolOptions = new avc();
	private readonly MeasDataSettings textOptions = new MeasDataSettings();
	private readonly ati transformOptions = new ati();
	private readonly DxfSettings dxfSettings = new DxfSettings();
	private readonly GraphSettings graphSettings = new GraphSettings();
	private readonly ToolbarCombos history = new ToolbarCombos();
	private readonly ColumnLayoutSettings columnLayouts = new ColumnLayoutSettings();
	private readonly SearchSettings searchOptions = new SearchSettings();
	private readonly IntegrationSettings integrationSettings = new IntegrationSettings();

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

	public kk GetViewOptions()
	{
		return viewOptions;
	}

	public ReportSettings GetReportSettings()
	{
		return reportSettings;
	}

	public bwy GetAdjustOptions()
	{
		return adjustOptions;
	}

	public ala GetStationOptions()
	{
		return stationOptions;
	}

	public bto GetActiveSettings()
	{
		return activeSettings;
	}

	public void SetActiveSettings(bto value)
	{
		activeSettings = value;
	}

	public RecentFilesSettings GetGridOptions()
	{
		return gridOptions;
	}

	public abc GetStatisticsOptions()
	{
		return statisticsOptions;
	}

	public avc GetSymbolOptions()
	{
		return symbolOptions;
	}

	public MeasDataSettings GetMeasDataSettings()
	{
		return textOptions;
	}

	public ati GetTransformOptions()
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

	public SearchSettings GetSearchOptions()
	{
		return searchOptions;
	}

	public IntegrationSettings GetIntegrationSettings()
	{
		return integrationSettings;
	}
}
