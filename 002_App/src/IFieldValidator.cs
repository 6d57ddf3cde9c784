/*
 * Field checks made against an optional project, which may be null as the nullable annotation
 * allows, and against the values of a data source accessor.
 */
#nullable enable

public interface IFieldValidator {
    bool IsAllowed(IProjectFileService? project);
    bool CanApply(LookupMode mode, IProjectFileService? project, AccessorOptions options);
    void SetValidation(IDataSourceAccessor accessor, IValidatable.WindowFlags flags);
    bool IsValidValue(IDataSourceAccessor accessor, string value);
}
