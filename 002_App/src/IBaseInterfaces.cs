using System;
using System.Collections;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;
using Zalsatra.Core.Data.DataSource;
using static Zalsatra.Core.Daemons.Watchdog;

/// <summary>
/// Exposes its items through IValueProvider rather than IEnumerator.
/// </summary>
internal interface IItemSequence<T0> : IBoxedProvider
{
	IValueProvider<T0> GetEnumerator();
}

public interface IFileLocator
{
	GPathName GetPath();

	bool IsValid();

	string GetName();
}

/// <summary>
/// Kinds of column a point or measurement grid can show. The Custom and Indexed members come after
/// all the data kinds.
/// </summary>
public enum ColumnKind
{
	Unknown,
	NumPrefix,
	PntId,
	PntId2,
	PntId3,
	PntId4,
	CompletePntId,
	CompletePntId2,
	Coord_X,
	Coord_Y,
	Coord_Z,
	CoordDiff_X,
	CoordDiff_Y,
	CoordDiff_Z,
	Coord_X1,
	Coord_Y1,
	Coord_Z1,
	Coord_X2,
	Coord_Y2,
	Coord_Z2,
	Coord_X_Text,
	Coord_Y_Text,
	Angle,
	AngleError,
	AngleTol,
	HzAngle,
	ZAngle,
	Distance,
	Distance2,
	DistanceError,
	DistanceTol,
	Chainage,
	HeightError,
	HeightDifference,
	SignalHeight,
	OrthogonalRad,
	OrthogonalPerp,
	LevellingBack,
	LevellingFwd,
	LevellingSide,
	Area,
	Volume,
	Type,
	Prec,
	Prec1,
	Prec2,
	Origin,
	Code,
	Note,
	Text,
	Weight,
	Geographic_B,
	Geographic_L,
	Geographic_H,
	KatuzeMer,
	ZpmzMer,
	CadastreNo,
	CadastreName,
	ObservationType,
	DateTime,
	Integer,
	Float,
	CheckBox_Enabled,
	CheckBox_UseForPosition,
	CheckBox_UseForHeight,
	Button_ShowDetail,
	Custom1,
	Custom2,
	Custom3,
	Custom4,
	Custom5,
	Custom6,
	Custom7,
	Custom8,
	Indexed
}

public interface IScaleConverter
{
	/// <summary>
	/// Rounds value l using parameter m.
	/// </summary>
	double Round(double l, int m);
}

public delegate void ObjectEventHandler(object l, CellLocator m);

internal interface IValueHolder2
{
	IResolverFactory GetValue();

	void SetValue(IResolverFactory l);
}

public interface IPointValidator
{
	ValueFormatter GetRule();

	FilterBuilder GetMessage();

	bool IsValid(ViewContext l);

	/// <summary>
	/// Returns whether the point passes the check; n is the out string set by the call.
	/// </summary>
	bool TryValidate(ViewContext l, IPointData m, out string n);

	bool CanValidate(ViewContext l);
}

public interface IGeometryResolver
{
	bool HasGeometry();

	/// <summary>
	/// TryGetGeometry and TryGetGeometryAlt follow the Try pattern: they return false when no
	/// geometry can be produced for the view.
	/// </summary>
	bool TryGetGeometry(IPointGeometryView l, out GPntGeometry m);

	bool TryGetGeometryAlt(IPointGeometryView l, out GPntGeometry m);
}

public interface IObjectReceiver
{
	void Receive(ClearMode l);
}

public interface IDataSourceAccessor
{
	GDataSource GetDataSource();

	ContentsDescriptor GetContents();

	/// <summary>
	/// SetStorageIndex, SetCount and HandleChange update what this accessor points at and react to
	/// source changes.
	/// </summary>
	void SetStorageIndex(StorageIndex l);

	void SetCount(int l);

	void HandleChange(object l, ChangeArgs2 m);

	/// <summary>
	/// Counts the items that fall within the given DataScope.
	/// </summary>
	long CountItems(DataScope l);

	bool CanImport(ImportOptions3 l);

	void Reset();
}

public interface INumPrefixProvider
{
	GNumPrefix GetNumPrefix();

	GPntId CreatePntId(IKeyedItem l, DisplayFlags m);

	/// <summary>
	/// Returns the prefix that follows l; n is an extra out value.
	/// </summary>
	GNumPrefix NextNumPrefix(GNumPrefix l, DisplayFlags m, out int n);
}

public interface IExportOperations
{
	string GetExportName();

	string GetExportExtension();

	GPathName GetExportPath();

	/// <summary>
	/// Export entry points: the whole document, the document with options, single items or single
	/// points. Finish completes the export. Each returns false on failure.
	/// </summary>
	bool ExportTo(DocumentNode l, GPathName m);

	bool ExportToWithOptions(DocumentNode l, GPathName m, ContentBox n);

	bool CanExport(DocumentNode l);

	bool ExportItem(IFlagSettings l, DocumentNode m, GPathName n, PointRecorder o);

	bool ExportPoint(IFullPointRecord l);

	bool Finish();
}

public interface IViewHost
{
	void SetView(System.Windows.FrameworkElement l);

	void SetPresenter(MenuContext l);
}

public interface IRecordValidator
{
	TypeBinding GetRecord();

	bool Validate(ExportOptions l);
}

public delegate void NotifyEventHandler(object l, CellLocator m);

public interface IDisplayNamed
{
	string GetDisplayName();

	ModuleInfo GetSettings();

	void SetSettings(ModuleInfo l);

	bool IsEnabled();

	bool Matches(string l);
}

internal interface IReadinessCheck
{
	bool IsReady();
}

/// <summary>
/// Disposable, so callers must dispose the session to release it.
/// </summary>
public interface IStorageSession : IDisposable
{
	long GetPosition();

	void SetPosition(long l);

	void SetTitle(string l);

	void SetFileName(string l);

	bool IsOpen();

	void SetReadOnly(bool l);

	bool IsUpgraded();

	/// <summary>
	/// Sets a range given by two long values.
	/// </summary>
	void SetRange(long l, long m);

	void SetKey(string l);

	void SetStatusKind(StatusTypes.StatusKind l);

	void Flush();
}

public interface IWindowHandleHolder
{
	string GetTitle();

	/// <summary>
	/// Native window handle, stored as a pointer-sized integer.
	/// </summary>
	nint GetHandle();

	void SetHandle(nint l);

	bool HitTest(BindingMode l, System.Drawing.Point m);

	IStateHost GetOwner();

	/// <summary>
	/// SetOwner and ReleaseOwner report through their bool result whether the ownership change took
	/// effect.
	/// </summary>
	bool SetOwner(IFullPointRecord l, IStateHost m);

	bool ReleaseOwner(IStateHost l);
}

/// <summary>
/// Adds coordinates, precision, origin, extended geometry views and flags to the basic point data.
/// </summary>
public interface IFullPointRecord : IPointData
{
	GZoneNumber GetZpmzNo();

	GCadastreNo GetCadastreNo();

	GPntPrec GetPrecision();

	GPntOrigin GetOrigin();

	GCoordinate GetCoordinateA();

	GCoordinate GetCoordinateB();

	GCoordinate GetCoordinateC();

	GCoordinate GetCoordinateD();

	GCoordinate GetCoordinateE();

	GCoordinate GetCoordinateF();

	bool IsPntOriginCode();

	bool IsPntOriginMeasurement();

	bool HasAngle();

	bool IsPntOriginCalculated();

	bool HasCode();

	bool HasNote();

	bool HasType();

	bool HasArea();

	bool IsPntTypeFlagged();

	bool IsPntCodeValid();

	bool IsFixed();

	bool IsFree();

	IPointGeometryView GetExtendedA();

	IPointGeometryView GetExtendedB();

	IPointGeometryView GetExtendedC();

	IPointGeometryView GetExtendedD();

	int GetCount();

	bool HasInfo();

	bool IsComplete();

	bool IsMarked();

	bool IsVisible();

	bool HasItem(int l);

	GPntPrec GetPrecisionAlt();

	bool HasIndex(int l);

	/// <summary>
	/// Indexed access to the extended views; use HasIndex or HasItem to check an index first.
	/// </summary>
	IPointGeometryView GetExtendedAt(int l);

	GPntExtendedInfo GetExtendedInfo(int l);

	/// <summary>
	/// Hides IPointData.GetTypedItem and returns the narrower GPoint type.
	/// </summary>
	new GPoint GetTypedItem();

	bool HasPoint();
}

public interface IDataSourceFactory
{
	/// <summary>
	/// Creates, opens and closes data sources. The close methods report success through their bool
	/// result.
	/// </summary>
	GDataSource CreateDataSource(GDataSource.DataContentsTypes l, GDataSource.SourceOptions m);

	IDataSourceAccessor OpenAccessor(GDataSource l, AccessorOptions m);

	bool CloseAllSources();

	bool CloseSource(GDataSource l);

	void Unload(GDataSource l);
}

public delegate void StatusEventHandler(object l, CellLocator m);

/// <summary>
/// Point-level and measurement-level changes, plus a snapshot of the whole point file.
/// </summary>
public enum PointChangeKind
{
	PntInsert,
	PntDelete,
	PntModify,
	PntFileSnapshot,
	MeasInsert,
	MeasDelete,
	MeasModify
}

public interface IDocumentLink
{
	IDocumentHost GetDocument();

	void SetDocument(IDocumentHost l);

	PointRecorder GetTarget();

	void SetTarget(PointRecorder l);
}

public interface IRefreshable2
{
	void Refresh();
}

internal interface IFlagSet
{
	bool? GetFlagA();

	void SetFlagA(bool? l);

	bool? GetFlagB();

	bool? GetFlagC();

	/// <summary>
	/// Looks up a value provider by DataType.
	/// </summary>
	IValueProvider2 this[DataType l] { get; }
}

public interface IPointGeometryView
{
	GPntPrec GetPrecision();

	GPntOrigin GetOrigin();

	GCoordinate GetCoordinateA();

	GCoordinate GetCoordinateB();

	GCoordinate GetCoordinateC();

	GCoordinate GetCoordinateD();

	GCoordinate GetCoordinateE();

	GCoordinate GetCoordinateF();

	GWeight GetWeight();

	bool IsPntOriginCode();

	bool IsPntOriginMeasurement();

	bool HasAngle();

	bool IsPntOriginCalculated();

	bool HasCode();

	bool HasNote();

	bool HasType();

	bool IsReady();

	bool IsFixed();

	bool IsFree();

	bool IsComplete();

	/// <summary>
	/// An Equals overload for comparing against another view, separate from object.Equals.
	/// </summary>
	bool Equals(IPointGeometryView l);

	GPntGeometry GetGeometry();
}

public interface ISettingsProvider
{
	IScaleConverter GetScaleConverter();
}

internal delegate void ItemEventHandler(object l, ChangeArgs m);

public interface IListControlHost
{
	void AddSelectionChanged(System.Windows.Controls.SelectionChangedEventHandler l);

	void RemoveSelectionChanged(System.Windows.Controls.SelectionChangedEventHandler l);

	void AddMouseButtonDown(System.Windows.Input.MouseButtonEventHandler l);

	void RemoveMouseButtonDown(System.Windows.Input.MouseButtonEventHandler l);

	void AddLoaded(System.Windows.RoutedEventHandler l);

	void RemoveLoaded(System.Windows.RoutedEventHandler l);

	int GetSelectedIndex2();

	int GetSelectedIndex();

	void SetSelectedIndex(int l);

	object GetSelectedItem();

	void SetSelectedItem(object l);

	IList GetSelectedItems();

	void SelectIndex(int l);

	void SetItemSelected(int l, bool m);

	void InsertItem(EntryCollection l, ListPanel.ListInsertMode m, int n);

	void Attach(ComponentBase l, ListPanel m, ItemCollectionView n);

	System.Windows.FrameworkElement GetView();
}

public interface IProjectFileService
{
	GPathName GetProjectPath();

	void SetProjectPath(GPathName l);

	/// <summary>
	/// Lists project entries under the given path.
	/// </summary>
	List<ProjectEntry> ListEntries(PathName l);

	string ResolvePath(string l, string m, string n);

	bool TryFindFile(string l, string m, string n, string o);

	List<string> ListNames(string l);

	void DeleteFile(string l);
}

public interface IPointData
{
	IKeyedItem GetId();

	GPntCode GetCode();

	GPntType GetType();

	string GetNote();

	GPntCode GetCodeAlt();

	bool IsEnabled();

	bool IsSelected { get; }

	bool IsLocked();

	bool IsHidden();

	bool IsModified();

	/// <summary>
	/// Returns whether the point matches the given attribute filter.
	/// </summary>
	bool MatchesFilter(AttributeFilter l);

	DataObjectAttributes GetAttributes();

	bool HasAttribute(DataObjectAttributes l);

	/// <summary>
	/// Temporary attributes are a separate flag set from the persistent DataObjectAttributes.
	/// </summary>
	bool HasTemporaryAttribute(DataObjectTemporaryAttributes l);

	bool IsTemporary();

	GDbId GetDbId();

	StorageIndex GetStorageIndex();

	GStorageEngineId GetEngineId();

	DateTime GetCreatedAt();

	DateTime GetModifiedAt();

	DateTime GetObserved();

	GDataObject GetTypedItem();
}

public interface IObjectFactory
{
	GDbId GetDbId();

	ColumnLabels GetContainer();

	/// <summary>
	/// Builds a reader from the factory, import batch, id, two date values, a string and an IFrozen
	/// argument.
	/// </summary>
	IDataReader CreateReader(IObjectFactory l0, PointImportBatch l1, GDbId l2, DateValue l3, DateValue l4, string l5, IFrozen l6);
}

/// <summary>
/// Field identifiers for forms. The FORMCRD_ members relate to coordinates and points; the
/// FORMMEAS_ members relate to measurements.
/// </summary>
public enum FormCardField
{
	FORMCRD_NUMPREFIX,
	FORMCRD_NUM,
	FORMCRD_NUMBER,
	FORMCRD_LINE,
	FORMCRD_CODE,
	FORMCRD_TYPE,
	FORMCRD_PREC,
	FORMCRD_ORIGIN,
	FORMCRD_X,
	FORMCRD_Y,
	FORMCRD_Z,
	FORMCRD_INFO1,
	FORMCRD_INFO2,
	FORMCRD_INFO3,
	FORMCRD_INFO4,
	FORMCRD_X2,
	FORMCRD_Y2,
	FORMCRD_Z2,
	FORMCRD_PREC2,
	FORMCRD_B,
	FORMCRD_L,
	FORMCRD_H,
	FORMCRD_BD,
	FORMCRD_LD,
	FORMCRD_BM,
	FORMCRD_LM,
	FORMCRD_BS,
	FORMCRD_LS,
	FORMCRD_FSU,
	FORMCRD_ZPMZ,
	FORMCRD_FSU_MER,
	FORMCRD_ZPMZ_MER,
	FORMCRD_PNTID,
	FORMCRD_PREC1,
	FORMCRD_NOTE,
	FORMMEAS_HZ,
	FORMMEAS_Z,
	FORMMEAS_D,
	FORMMEAS_DH,
	FORMMEAS_SIG,
	FORMMEAS_FSU,
	FORMMEAS_ZPMZ,
	FORMMEAS_FSU_MER,
	FORMMEAS_ZPMZ_MER
}

public interface ILogSink
{
	string GetSource();

	DateTime GetStartTime();

	void Log(LogLevel2 l, string m, object n, Exception o);
}

public interface IStatusSource
{
	DocumentHandle GetStatus();

	string GetStatusText();
}

/// <summary>
/// Validation rule identifiers.
/// </summary>
public enum OkoRule
{
	OKO_2_5_1_1_b,
	OKO_2_5_1_1_c,
	OKO_4_3_2_2_2,
	OKO_4_3_2_3_3,
	OKO_4_3_2_3_4,
	OKO_4_3_2_3_5,
	OKO_4_3_5_1_2_a,
	OKO_4_3_5_1_2_b,
	OKO_4_3_5_1_2_c,
	CatR_Par75_4
}

/// <summary>
/// Undefined is the default value (0) and selects no scope.
/// </summary>
public enum DataScope
{
	Undefined,
	All,
	Selected,
	Visible
}

/// <summary>
/// The numeric values have gaps (7-10, 16-64), so keep the explicit numbers when adding or
/// reordering members.
/// </summary>
public enum CellBorderStyle2
{
	SS_BORDERSTYLE_NONE = 0,
	SS_BORDERSTYLE_SOLID = 1,
	SS_BORDERSTYLE_DASH = 2,
	SS_BORDERSTYLE_DOT = 3,
	SS_BORDERSTYLE_DASHDOT = 4,
	SS_BORDERSTYLE_DASHDOTDOT = 5,
	SS_BORDERSTYLE_BLANK = 6,
	SS_BORDERSTYLE_FINE_SOLID = 11,
	SS_BORDERSTYLE_FINE_DASH = 12,
	SS_BORDERSTYLE_FINE_DOT = 13,
	SS_BORDERSTYLE_FINE_DASH_DOT = 14,
	SS_BORDERSTYLE_FINE_DASH_DOT_DOT = 15,
	SS_BORDERSTYLE_THICK = 65,
	SS_BORDERSTYLE_ASIS = 66
}

public delegate void DataEventHandler(object l, DefaultView m);

public interface IScalarProvider
{
	bool IsReady();

	double GetValue();
}

public interface IWatchdogCheck
{
	CheckStatus GetStatus();

	void SetStatus(CheckStatus l);

	bool IsEnabled();
}

internal interface INamedItem
{
	string GetName2();
}

public interface IFilterCheck
{
	bool Accepts(DrawingElement l, RuleSet m);
}

public delegate void ProjectEventHandler(App.Views.ProjectView l, object m);

public interface IRecordItem
{
	DocumentHandle GetStatus();

	bool IsReady();

	string GetName();

	DateTime GetDate();

	void SetParent(IRecordItem l);

	string GetVersion();

	void SetLabel(string l);
}

public interface IMessageSink
{
	void Write(string l);
}

/// <summary>
/// Count is the last member.
/// </summary>
public enum ItemKind
{
	Number,
	AlphaId,
	Code,
	Note,
	DateObserved,
	Coordinate,
	Height,
	Count
}

/// <summary>
/// HTYPE_NONE is -1, so the default value 0 means HTYPE_FIXED, not "no height type".
/// </summary>
public enum HeightType
{
	HTYPE_NONE = -1,
	HTYPE_FIXED = 0,
	HTYPE_FREE = 1,
	HTYPE_HELMERT = 2
}
