/// <summary>
/// Holds the calculation options that the Setting attributes persist in the Calculations section,
/// kept per algorithm. Each option is a backing field behind a get/set property with no checks, so
/// any value, including negative counts or null strings, is stored as given. The constructor
/// assigns the defaults, and every option it leaves out starts as false, 0 or null. Before saving,
/// OnBeforeSave replaces a 0 in XformType or CalcFreeStationAdjustmentType with that option's
/// constructor default.
/// </summary>
[Setting(Section = "Calculations", ConfigType = SettingAttribute.AttributeKind.byAlgorithm)]
public sealed class CalculationSettings : ConfigurableItem
{
    #region С++

    /// <summary>
    /// Starts false, because the constructor does not assign it.
    /// </summary>
    private bool m_EraseOnDragCoords;

    [Setting(Name = "EraseOnDragCoords")]
    public bool EraseOnDragCoords
    {
        get => m_EraseOnDragCoords;
        set => m_EraseOnDragCoords = value;
    }

    private bool m_WarnOnNumbersMismatch;

    [Setting(Name = "WarnOnNumbersMismatch")]
    public bool WarnOnNumbersMismatch
    {
        get => m_WarnOnNumbersMismatch;
        set => m_WarnOnNumbersMismatch = value;
    }
    
    private bool m_OrientsMarked;

    [Setting(Name = "OrientsMarked")]
    public bool OrientsMarked
    {
        get => m_OrientsMarked;
        set => m_OrientsMarked = value;
    }

	/// <summary>
	/// The constructor default is true, alongside the free-station adjustment type below.
	/// </summary>
	private bool m_CalcFreeStationDists;

	[Setting(Name = "CalcFreeStationDists")]
	public bool CalcFreeStationDists
	{
		get => m_CalcFreeStationDists;

		set => m_CalcFreeStationDists = value;
	}

	/// <summary>
	/// The constructor default is Xform_Similarity, and OnBeforeSave writes that value back when
	/// this option is 0.
	/// </summary>
	private AdjustmentTool.AdjustmentMode m_CalcFreeStationAdjustmentType;

	[Setting(Name = "CalcFreeStationAdjustmentType")]
	public AdjustmentTool.AdjustmentMode CalcFreeStationAdjustmentType
	{
		get => m_CalcFreeStationAdjustmentType;

		set => m_CalcFreeStationAdjustmentType = value;
	}

	private bool m_CheckBack;

    [Setting(Name = "CheckBack")]
    public bool CheckBack
    {
        get => m_CheckBack;
        set => m_CheckBack = value;
    }

    private bool m_AskForCloseUnsavedCalcDlg;

    [Setting(Name = "AskForCloseUnsavedCalcDlg")]
    public bool AskForCloseUnsavedCalcDlg
    {
        get => m_AskForCloseUnsavedCalcDlg;
        set => m_AskForCloseUnsavedCalcDlg = value;
    }

    private bool m_RoundInputData;

    [Setting(Name = "RoundInputData")]
    public bool RoundInputData
    {
		get => m_RoundInputData;
        set => m_RoundInputData = value;
    }

    private bool m_BatchSelectedOnly;

    [Setting(Name = "BatchSelectedOnly")]
    public bool BatchSelectedOnly
    {
        get => m_BatchSelectedOnly;
        set => m_BatchSelectedOnly = value;
    }

    private bool m_BatchSelectUnused;

    [Setting(Name = "BatchSelectUnused")]
    public bool BatchSelectUnused
    {
        get => m_BatchSelectUnused;
        set => m_BatchSelectUnused = value;
    }

    /// <summary>
    /// Number of batch passes; the constructor sets 5, and no range is enforced, so 0 or a negative
    /// number is kept.
    /// </summary>
    private int m_BatchPasses;

    [Setting(Name = "BatchPasses")]
    public int BatchPasses
    {
        get => m_BatchPasses;
        set => m_BatchPasses = value;
    }

    private bool m_BatchEditOrs;

    [Setting(Name = "BatchEditOrs")]
    public bool BatchEditOrs
    {
        get => m_BatchEditOrs;
        set => m_BatchEditOrs = value;
    }

    private bool m_BatchCalcPolarMethod;

    [Setting(Name = "BatchCalcPolarMethod")]
    public bool BatchCalcPolarMethod
    {
        get => m_BatchCalcPolarMethod;
        set => m_BatchCalcPolarMethod = value;
    }

    private bool m_BatchCalcFreeStations;

    [Setting(Name = "BatchCalcFreeStations")]
    public bool BatchCalcFreeStations
    {
        get => m_BatchCalcFreeStations;
        set => m_BatchCalcFreeStations = value;
    }

    private bool m_BatchCalcDirIntersection;

    [Setting(Name = "BatchCalcDirIntersection")]
    public bool BatchCalcDirIntersection
    {
        get => m_BatchCalcDirIntersection;
        set => m_BatchCalcDirIntersection = value;
    }

    /// <summary>
    /// Not assigned in the constructor, so it stays null until it is loaded or set.
    /// </summary>
    private string m_NoHeightCode;

    [Setting(Name = "NoHeightCode")]
    public string NoHeightCode
    {
        get => m_NoHeightCode;
        set => m_NoHeightCode = value;
    }

    private string m_DistanceFormula;

    /// <summary>
    /// Formula that reduces a slope distance to the horizontal one (GeometryOps.ResolveDistance);
    /// empty means the reduction with the sine of the zenith angle.
    /// </summary>
    [Setting(Name = "DistanceFormula")]
    public string DistanceFormula
    {
        get => m_DistanceFormula;
        set => m_DistanceFormula = value;
    }

    /// <summary>
    /// DirWeight and HeightWeight are strings whose defaults come from CacheDecoder lookups in the
    /// constructor.
    /// </summary>
    private string m_DirWeight;

    [Setting(Name = "DirWeight")]
    public string DirWeight
    {
        get => m_DirWeight;
        set => m_DirWeight = value;
    }

    private string m_HeightWeight;

    [Setting(Name = "HeightWeight")]
    public string HeightWeight
    {
        get => m_HeightWeight;
        set => m_HeightWeight = value;
    }

    private int m_ExtraPassCount;

    /// <summary>
    /// The Setting attribute here carries an empty Name, while the other properties each use their
    /// own property name.
    /// </summary>
    [Setting(Name = "")]
    public int ExtraPassCount
    {
        get => m_ExtraPassCount;
        set => m_ExtraPassCount = value;
    }

    private TransformKind m_XformType;

    /// <summary>
    /// Internal, unlike the other option properties; it defaults to XF_ISOTROPIC, and OnBeforeSave
    /// writes that value back when this option is 0.
    /// </summary>
    [Setting(Name = "XformType")]
    internal TransformKind XformType
    {
        get => m_XformType;
        set => m_XformType = value;
    }

    private bool m_XformTestReliableCircle;

    [Setting(Name = "XformTestReliableCircle")]
    public bool XformTestReliableCircle
    {
        get => m_XformTestReliableCircle;
        set => m_XformTestReliableCircle = value;
    }
    
    private bool m_TraverseAutoAddPoints;

    [Setting(Name = "TraverseAutoAddPoints")]
    public bool TraverseAutoAddPoints
    {
        get => m_TraverseAutoAddPoints;
        set => m_TraverseAutoAddPoints = value;
    }

    private double m_VolumeMaxTriangleHeightRatio;
    
    /// <summary>
    /// AppendCount = 2 is passed to the Setting attribute; the constructor default for this ratio
    /// is 20.
    /// </summary>
    [Setting(Name = "VolumeMaxTriangleHeightRatio", AppendCount = 2)]
    public double VolumeMaxTriangleHeightRatio
    {
        get => m_VolumeMaxTriangleHeightRatio;
        set => m_VolumeMaxTriangleHeightRatio = value;
    }

    private bool m_ConstrDistsStoreOnlyNewPnts;

    [Setting(Name = "ConstrDistsStoreOnlyNewPnts")]
    public bool ConstrDistsStoreOnlyNewPnts
    {
		get => m_ConstrDistsStoreOnlyNewPnts;
        set => m_ConstrDistsStoreOnlyNewPnts = value;
    }

    private bool m_UseRefraction;

    /// <summary>
    /// The refraction and earth curvature corrections of trigonometric height differences
    /// (StationCalculator's height correction) and the refraction coefficient.
    /// </summary>
    [Setting(Name = "UseRefraction")]
    public bool UseRefraction
    {
        get => m_UseRefraction;
        set => m_UseRefraction = value;
    }

    /// <summary>
    /// The constructor default is 0.13, and no range check is applied to this value.
    /// </summary>
    private double m_RefractionCoefficient;

    [Setting(Name = "RefractionCoefficient")]
    public double RefractionCoefficient
    {
        get => m_RefractionCoefficient;
        set => m_RefractionCoefficient = value;
    }

    /// <summary>
    /// Starts false, because the constructor does not assign it.
    /// </summary>
    private bool m_UseEarthCurvature;

    [Setting(Name = "UseEarthCurvature")]
    public bool UseEarthCurvature
    {
        get => m_UseEarthCurvature;
        set => m_UseEarthCurvature = value;
    }
    #endregion

    /// <summary>
    /// Assigns the defaults that differ from a field's zero value; every option not named here
    /// keeps false, 0 or null.
    /// </summary>
    public CalculationSettings()
    {
        RoundInputData = true;
        AskForCloseUnsavedCalcDlg = true;

        DirWeight = CacheDecoder.LookupString(1405699136);
        HeightWeight = CacheDecoder.LookupString(1405767825);
        BatchPasses = 5;
        BatchCalcPolarMethod = true;
        BatchCalcFreeStations = true;
        BatchCalcDirIntersection = true;
        OrientsMarked = true;
        CalcFreeStationDists = true;
        CalcFreeStationAdjustmentType = AdjustmentTool.AdjustmentMode.Xform_Similarity;
        XformType = TransformKind.XF_ISOTROPIC;
        XformTestReliableCircle = true;
        TraverseAutoAddPoints = true;
        VolumeMaxTriangleHeightRatio = 20d;
        RefractionCoefficient = 0.13;
    }

    /// <summary>
    /// Заменяем отсутствующие.
    /// </summary>
    public override void OnBeforeSave()
    {
        // A value of 0 is replaced by XF_ISOTROPIC, the same value the constructor assigns.
        if (XformType == 0)
        {
            XformType = TransformKind.XF_ISOTROPIC;
        }

        // A 0 adjustment type likewise becomes Xform_Similarity, so each of the two options leaves
        // this method either unchanged or set to its constructor default.
        if (CalcFreeStationAdjustmentType == 0)
		{
			CalcFreeStationAdjustmentType = AdjustmentTool.AdjustmentMode.Xform_Similarity;
		}
    }
}
