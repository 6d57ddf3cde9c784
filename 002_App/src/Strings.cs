using System.Globalization;

/// <summary>
/// Texts of the views (captions, labels and messages), read from the resources that ResourceStrings4 opens. Each text is
/// read under its accessor's name, as the strongly typed resource builder names them. Get(key) is the hidden-string lookup (StringLookup).
/// </summary>
public sealed class Strings
{
    internal Strings()
    {
    }

    private static string GetText(string name)
    {
        return ResourceStrings4.GetResourceManager().GetString(name, ResourceStrings4.GetResourceCulture());
    }
    public static string Get(int key) => StringLookup.Get(key);
    public static string CopyText => GetText(nameof(CopyText));
    public static string DefaultTimestampText => GetText(nameof(DefaultTimestampText));
    public static string DefaultTitle => GetText(nameof(DefaultTitle));
    public static string DeleteText => GetText(nameof(DeleteText));
    public static string HeaderFormat => GetText(nameof(HeaderFormat));
    public static string MoveText => GetText(nameof(MoveText));
    public static string ColumnHeaders() => GetText(nameof(ColumnHeaders));
    public static string CopySelectedText() => GetText(nameof(CopySelectedText));
    public static string CopySuffix() => GetText(nameof(CopySuffix));
    public static string DatabaseNotReady() => GetText(nameof(DatabaseNotReady));
    public static string DefaultColumnStyle() => GetText(nameof(DefaultColumnStyle));
    public static string DefaultEntry() => GetText(nameof(DefaultEntry));
    public static string DeleteSelectedText() => GetText(nameof(DeleteSelectedText));
    public static string ExportTitle() => GetText(nameof(ExportTitle));
    public static string FieldNotInSource() => GetText(nameof(FieldNotInSource));
    public static string FirstSourceMissing() => GetText(nameof(FirstSourceMissing));
    public static string FixedText() => GetText(nameof(FixedText));
    public static string FlagNotAvailable() => GetText(nameof(FlagNotAvailable));
    public static string FrozenText() => GetText(nameof(FrozenText));
    public static string GetAngleLinkColumns() => GetText(nameof(GetAngleLinkColumns));
    public static string GetCurrentDate() => GetText(nameof(GetCurrentDate));
    public static string GetMessageFormat() => GetText(nameof(GetMessageFormat));
    public static string GetResultsColumns() => GetText(nameof(GetResultsColumns));
    public static string GetRuntimeInfoColumns() => GetText(nameof(GetRuntimeInfoColumns));
    public static string GetUnknownCode() => GetText(nameof(GetUnknownCode));
    public static string GetUnknownLabel() => GetText(nameof(GetUnknownLabel));
    public static string IncompatibleOptionsMessage() => GetText(nameof(IncompatibleOptionsMessage));
    public static string LowerText() => GetText(nameof(LowerText));
    public static string MissingInputSource() => GetText(nameof(MissingInputSource));
    public static string MissingItems() => GetText(nameof(MissingItems));
    public static string MissingOutputSource() => GetText(nameof(MissingOutputSource));
    public static string MissingSource() => GetText(nameof(MissingSource));
    public static string MissingSourceHint() => GetText(nameof(MissingSourceHint));
    public static string ModeConflict() => GetText(nameof(ModeConflict));
    public static string MoveSelectedText() => GetText(nameof(MoveSelectedText));
    public static string NewItemName() => GetText(nameof(NewItemName));
    public static string NoDataSource() => GetText(nameof(NoDataSource));
    public static string NoDataSourceHint() => GetText(nameof(NoDataSourceHint));
    public static string NoDataSourceText() => GetText(nameof(NoDataSourceText));
    public static string NoDataText() => GetText(nameof(NoDataText));
    public static string NoListSelected() => GetText(nameof(NoListSelected));
    public static string NoOptionSelected() => GetText(nameof(NoOptionSelected));
    public static string NoPointSelected() => GetText(nameof(NoPointSelected));
    public static string NoPointText() => GetText(nameof(NoPointText));
    public static string NoRenumberCandidates() => GetText(nameof(NoRenumberCandidates));
    public static string NoSecondDataText() => GetText(nameof(NoSecondDataText));
    public static string NoSelectionHint() => GetText(nameof(NoSelectionHint));
    public static string NoSessionError() => GetText(nameof(NoSessionError));
    public static string NoSourceData() => GetText(nameof(NoSourceData));
    public static string NoSourceSelected() => GetText(nameof(NoSourceSelected));
    public static string NoStationSelected() => GetText(nameof(NoStationSelected));
    public static string NoTargetSelected() => GetText(nameof(NoTargetSelected));
    public static string NoTargetSource() => GetText(nameof(NoTargetSource));
    public static string NoneText() => GetText(nameof(NoneText));
    public static string NotAvailable() => GetText(nameof(NotAvailable));
    public static string NotInDataSourceText() => GetText(nameof(NotInDataSourceText));
    public static string NotStoredInSource() => GetText(nameof(NotStoredInSource));
    public static string NoteMissing() => GetText(nameof(NoteMissing));
    public static string NoteMissingHint() => GetText(nameof(NoteMissingHint));
    public static string NothingCalculated() => GetText(nameof(NothingCalculated));
    public static string NothingSelected() => GetText(nameof(NothingSelected));
    public static string PathAssigned() => GetText(nameof(PathAssigned));
    public static string PointEditorColumns() => GetText(nameof(PointEditorColumns));
    public static string PointListTitle() => GetText(nameof(PointListTitle));
    public static string PrimarySourceMissing() => GetText(nameof(PrimarySourceMissing));
    public static string ProcessorNotReady() => GetText(nameof(ProcessorNotReady));
    public static string ReadOnlyHint() => GetText(nameof(ReadOnlyHint));
    public static string ReadOnlyTooltip() => GetText(nameof(ReadOnlyTooltip));
    public static string Registered() => GetText(nameof(Registered));
    public static string SecondSourceMissing() => GetText(nameof(SecondSourceMissing));
    public static string SecondarySourceMissing() => GetText(nameof(SecondarySourceMissing));
    public static string SelectSourceFirst() => GetText(nameof(SelectSourceFirst));
    public static string SelectionSuffix() => GetText(nameof(SelectionSuffix));
    public static string SourceMissingMessage() => GetText(nameof(SourceMissingMessage));
    public static string SourceRequired() => GetText(nameof(SourceRequired));
    public static string TargetMissingMessage() => GetText(nameof(TargetMissingMessage));
    public static string TreeNotLoaded() => GetText(nameof(TreeNotLoaded));
    public static string UnassignedText() => GetText(nameof(UnassignedText));
    public static string Unregistered() => GetText(nameof(Unregistered));
    public static string UnsupportedFieldHint() => GetText(nameof(UnsupportedFieldHint));
    public static string UpperText() => GetText(nameof(UpperText));
    public static string ahci() => GetText(nameof(ahci));
    public static string ahhg() => GetText(nameof(ahhg));
    public static string ahhj() => GetText(nameof(ahhj));
    public static string ahhs() => GetText(nameof(ahhs));
    public static string getFileDoesntExist() => GetText(nameof(getFileDoesntExist));
    public static string getUnnamed() => GetText(nameof(getUnnamed));
    public static string UnspecifiedModel() => GetText(nameof(UnspecifiedModel));
}
