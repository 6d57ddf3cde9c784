/*
 * Settings store written as overloaded method pairs: calling a name with no argument reads the
 * setting, and calling it with one argument writes it. Adding a setting to this interface obliges
 * every implementer to supply both overloads.
 */
using System.Windows;
using Zalsatra.Core.BaseTypes;

public interface ISettingsStore {
    /// <summary>
    /// Tolerances for X, Y, height and direction are plain doubles with no unit type attached.
    /// </summary>
    double XCoordinateTolerance();
    void XCoordinateTolerance(double value);
    double YCoordinateTolerance();
    void YCoordinateTolerance(double value);
    double HeightTolerance();
    void HeightTolerance(double value);
    double DirectionTolerance();
    void DirectionTolerance(double value);
    /// <summary>
    /// Text settings: a profile name and the report title and footer.
    /// </summary>
    string ProfileName();
    void ProfileName(string value);
    string ReportTitle();
    void ReportTitle(string value);
    string ReportFooter();
    void ReportFooter(string value);
    /// <summary>
    /// Limits for distance, angle, scale, area and volume, also untyped doubles.
    /// </summary>
    double DistanceLimit();
    void DistanceLimit(double value);
    double AngleLimit();
    void AngleLimit(double value);
    double ScaleLimit();
    void ScaleLimit(double value);
    double AreaLimit();
    void AreaLimit(double value);
    double VolumeLimit();
    void VolumeLimit(double value);
    /// <summary>
    /// Typed counterparts: distance, angle and height values carried as GDistance, GAngle and
    /// GHeight rather than raw doubles.
    /// </summary>
    GDistance DistanceValue();
    void DistanceValue(GDistance value);
    GAngle AngleValue();
    void AngleValue(GAngle value);
    GHeight HeightValue();
    void HeightValue(GHeight value);
    /// <summary>
    /// From here on the settings are boolean switches, except the integer Precision.
    /// </summary>
    bool IsEnabled();
    void IsEnabled(bool value);
    bool IsVisible();
    void IsVisible(bool value);
    int Precision();
    void Precision(int value);
    bool IsLocked();
    void IsLocked(bool value);
    bool ShowLabels();
    void ShowLabels(bool value);
    bool ShowAxes();
    void ShowAxes(bool value);
    bool AllowEdit();
    void AllowEdit(bool value);
    bool AllowDelete();
    void AllowDelete(bool value);
    bool AutoSave();
    void AutoSave(bool value);
    bool AutoLoad();
    void AutoLoad(bool value);
    bool ShowHints();
    void ShowHints(bool value);
    bool EnableLogging();
    void EnableLogging(bool value);
    bool UseDefaults();
    void UseDefaults(bool value);
    bool IsDirty();
    void IsDirty(bool value);
    bool IsReadOnly();
    void IsReadOnly(bool value);
    bool IsHidden();
    void IsHidden(bool value);
    bool IsSelected();
    void IsSelected(bool value);
    bool IsFocused();
    void IsFocused(bool value);
    bool IsExpandedOnStart();
    void IsExpandedOnStart(bool value);
}
