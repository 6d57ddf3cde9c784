/*
 * Stores measurement and report settings as plain read-write properties for the ISettingsStore
 * interface. Each property is backed by one private field, with no validation, no change
 * notification and no coupling between properties, so each keeps whatever a caller writes.
 */
using System.Windows;
using System.Windows.Controls;
using Zalsatra.Core.BaseTypes;

public sealed class MeasurementSettings2 : ISettingsStore
{
    /// <summary>
    /// The constructor assigns nothing, so a fresh instance reports zero for every coordinate,
    /// height and direction tolerance.
    /// </summary>
    private double m_XCoordinateTolerance;
    private double m_YCoordinateTolerance;
    private double m_HeightTolerance;
    private double m_DirectionTolerance;
    /// <summary>
    /// The three strings start as null, not empty, until they are set.
    /// </summary>
    private string m_ProfileName;
    private string m_ReportTitle;
    private string m_ReportFooter;
    private double m_DistanceLimit;
    private double m_AngleLimit;
    private double m_ScaleLimit;
    private double m_AreaLimit;
    private double m_VolumeLimit;
    /// <summary>
    /// The G-typed values keep the default of their type until set, and their setters store
    /// whatever they are given.
    /// </summary>
    private GDistance m_DistanceValue;
    private GAngle m_AngleValue;
    private GHeight m_HeightValue;
    /// <summary>
    /// The flags all start false, so a new instance also has IsEnabled and IsVisible off.
    /// </summary>
    private bool m_IsEnabled;
    private bool m_IsVisible;
    private int m_Precision;
    private bool m_IsLocked;
    private bool m_ShowLabels;
    private bool m_ShowAxes;
    private bool m_AllowEdit;
    private bool m_AllowDelete;
    private bool m_AutoSave;
    private bool m_AutoLoad;
    private bool m_ShowHints;
    private bool m_EnableLogging;
    private bool m_UseDefaults;
    private bool m_IsDirty;
    private bool m_IsReadOnly;
    private bool m_IsHidden;
    private bool m_IsSelected;
    private bool m_IsFocused;
    private bool m_IsExpandedOnStart;

    /// <summary>
    /// Assigns nothing, so every property starts at its type's default value.
    /// </summary>
    public MeasurementSettings2() { }

    #region Properties

    /// <summary>
    /// No range check is made: negative or NaN tolerances are stored as given.
    /// </summary>
    public double XCoordinateTolerance
    {
        get { return m_XCoordinateTolerance; }
        set { m_XCoordinateTolerance = value; }
    }

    public double YCoordinateTolerance
    {
        get { return m_YCoordinateTolerance; }
        set { m_YCoordinateTolerance = value; }
    }

    public double HeightTolerance
    {
        get { return m_HeightTolerance; }
        set { m_HeightTolerance = value; }
    }

    public double DirectionTolerance
    {
        get { return m_DirectionTolerance; }
        set { m_DirectionTolerance = value; }
    }

    /// <summary>
    /// Not checked for null, empty or length.
    /// </summary>
    public string ProfileName
    {
        get { return m_ProfileName; }
        set { m_ProfileName = value; }
    }

    public string ReportTitle
    {
        get { return m_ReportTitle; }
        set { m_ReportTitle = value; }
    }

    public string ReportFooter
    {
        get { return m_ReportFooter; }
        set { m_ReportFooter = value; }
    }

    public double DistanceLimit
    {
        get { return m_DistanceLimit; }
        set { m_DistanceLimit = value; }
    }

    public double AngleLimit
    {
        get { return m_AngleLimit; }
        set { m_AngleLimit = value; }
    }

    public double ScaleLimit
    {
        get { return m_ScaleLimit; }
        set { m_ScaleLimit = value; }
    }

    public double AreaLimit
    {
        get { return m_AreaLimit; }
        set { m_AreaLimit = value; }
    }

    public double VolumeLimit
    {
        get { return m_VolumeLimit; }
        set { m_VolumeLimit = value; }
    }

    /// <summary>
    /// Independent of DistanceLimit and AngleLimit; writing one never updates the other.
    /// </summary>
    public GDistance DistanceValue
    {
        get { return m_DistanceValue; }
        set { m_DistanceValue = value; }
    }

    public GAngle AngleValue
    {
        get { return m_AngleValue; }
        set { m_AngleValue = value; }
    }

    public GHeight HeightValue
    {
        get { return m_HeightValue; }
        set { m_HeightValue = value; }
    }

    public bool IsEnabled
    {
        get { return m_IsEnabled; }
        set { m_IsEnabled = value; }
    }

    public bool IsVisible
    {
        get { return m_IsVisible; }
        set { m_IsVisible = value; }
    }

    /// <summary>
    /// Any int is accepted, including negative values.
    /// </summary>
    public int Precision
    {
        get { return m_Precision; }
        set { m_Precision = value; }
    }

    /// <summary>
    /// Stored only; no setter in the class consults it before writing.
    /// </summary>
    public bool IsLocked
    {
        get { return m_IsLocked; }
        set { m_IsLocked = value; }
    }

    public bool ShowLabels
    {
        get { return m_ShowLabels; }
        set { m_ShowLabels = value; }
    }

    public bool ShowAxes
    {
        get { return m_ShowAxes; }
        set { m_ShowAxes = value; }
    }

    public bool AllowEdit
    {
        get { return m_AllowEdit; }
        set { m_AllowEdit = value; }
    }

    public bool AllowDelete
    {
        get { return m_AllowDelete; }
        set { m_AllowDelete = value; }
    }

    public bool AutoSave
    {
        get { return m_AutoSave; }
        set { m_AutoSave = value; }
    }

    public bool AutoLoad
    {
        get { return m_AutoLoad; }
        set { m_AutoLoad = value; }
    }

    public bool ShowHints
    {
        get { return m_ShowHints; }
        set { m_ShowHints = value; }
    }

    public bool EnableLogging
    {
        get { return m_EnableLogging; }
        set { m_EnableLogging = value; }
    }

    public bool UseDefaults
    {
        get { return m_UseDefaults; }
        set { m_UseDefaults = value; }
    }

    /// <summary>
    /// None of the other setters touches this flag, so it changes only when a caller sets it
    /// directly.
    /// </summary>
    public bool IsDirty
    {
        get { return m_IsDirty; }
        set { m_IsDirty = value; }
    }

    /// <summary>
    /// Only stored; the setters do not consult it, so the other properties stay writable while it
    /// is true.
    /// </summary>
    public bool IsReadOnly
    {
        get { return m_IsReadOnly; }
        set { m_IsReadOnly = value; }
    }

    public bool IsHidden
    {
        get { return m_IsHidden; }
        set { m_IsHidden = value; }
    }

    public bool IsSelected
    {
        get { return m_IsSelected; }
        set { m_IsSelected = value; }
    }

    public bool IsFocused
    {
        get { return m_IsFocused; }
        set { m_IsFocused = value; }
    }

    /// <summary>
    /// Read and written only through this property; nothing in the class acts on it.
    /// </summary>
    public bool IsExpandedOnStart
    {
        get { return m_IsExpandedOnStart; }
        set { m_IsExpandedOnStart = value; }
    }

    #endregion
}
