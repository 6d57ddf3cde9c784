/// <summary>
/// Kinds of application notification, numbered from 0 in declaration order. Count comes last, so
/// its value, 34, equals the number of kinds declared before it.
/// </summary>
public enum NotificationKind {
    MetadataChanged,
    DisplayFormatsChanged,
    ReductionsChanged,
    DataSourceChanged,
    DataSourceSelectionChanged,
    DataSourceClosed,
    DataSourceContentsChanged,
    DataSourceReloadNeeded,
    DataSourceSaved,
    ActiveDataSourceChanged,
    ActiveDataViewChanged,
    DefaultComparerChanged,
    FontsChanged,
    DatabaseConnected,
    DatabaseDisconnected,
    DatabaseProjectConnected,
    DatabaseProjectDisconnected,
    GeometryDefinitionChanged,
    GeometrySelectionChanged,
    ConfigurationFileChanged,
    ConfigurationChanged,
    CodeTableChanged,
    DataObjectAdded,
    DataObjectRemoved,
    DataObjectModified,
    WindowClosed,
    ReportListChanged,
    ReportChanged,
    ReportSettingsChanged,
    RuntimeInfoListChanged,
    ExtensionModuleOpened,
    ExtensionModuleClosed,
    CheckGraphicsWindowChanged,
    ReportManagerWindowChanged,
    /// <summary>
    /// Count is not a notification itself, and inserting a kind before it shifts the value of every
    /// later member, Count included.
    /// </summary>
    Count
}
