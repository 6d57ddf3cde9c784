using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[DebuggerNonUserCode]
public sealed
class MessageResources2
{
    private static ResourceManager resourceManager;

    private static CultureInfo culture;

    internal MessageResources2()
    {
    }

    public static ResourceManager GetResourceManager()
    {
        if (resourceManager == null)
        {
            resourceManager = new ResourceManager(CacheDecoder.LookupString(1405650570), typeof(MessageResources2).Assembly);
        }
        return resourceManager;
    }

    public static CultureInfo GetCulture()
    {
        return culture;
    }

    public static void SetCulture(CultureInfo value)
    {
        culture = value;
    }

    private static string Get(int key)
    {
        return GetResourceManager().GetString(CacheDecoder.LookupString(key), culture);
    }

    public static string GetMessage001() { return Get(1405650665); }
    public static string GetMessage002() { return Get(1405650632); }
    public static string GetMessage003() { return Get(1405650475); }
    public static string GetMessage004() { return Get(1405650437); }
    public static string GetMessage005() { return Get(1405650539); }
    public static string GetMessage006() { return Get(1405650509); }
    public static string GetMessage007() { return Get(1405650523); }
    public static string GetMessage008() { return Get(1405650361); }
    public static string GetMessage009() { return Get(1405650333); }
    public static string GetMessage010() { return Get(1405650429); }
    public static string GetMessage011() { return Get(1405650397); }
    public static string GetMessage012() { return Get(1405650208); }
    public static string GetMessage013() { return Get(1405650190); }
    public static string GetMessage014() { return Get(1405650285); }
    public static string GetMessage015() { return Get(1405650290); }
    public static string GetMessage016() { return Get(1405650267); }
    public static string GetMessage017() { return Get(1405650102); }
    public static string GetMessage018() { return Get(1405650077); }
    public static string GetMessage019() { return Get(1405650169); }
    public static string GetMessage020() { return Get(1405650128); }
    public static string GetMessage021() { return Get(1405649975); }
    public static string GetMessage022() { return Get(1405649942); }
    public static string GetMessage023() { return Get(1405650032); }
    public static string GetMessage024() { return Get(1405650000); }
    public static string GetMessage025() { return Get(1405651892); }
    public static string GetMessage026() { return Get(1405651866); }
    public static string GetMessage027() { return Get(1405651955); }
    public static string GetMessage028() { return Get(1405651758); }
    public static string GetMessage029() { return Get(1405651766); }
    public static string GetMessage030() { return Get(1405651738); }
    public static string GetMessage031() { return Get(1405651828); }
    public static string GetMessage032() { return Get(1405651802); }
    public static string GetMessage033() { return Get(1405651616); }
    public static string GetMessage034() { return Get(1405651584); }
    public static string GetMessage035() { return Get(1405651681); }
    public static string GetMessage036() { return Get(1405651655); }
    public static string GetMessage037() { return Get(1405651517); }
    public static string GetMessage038() { return Get(1405651482); }
    public static string GetMessage039() { return Get(1405651581); }
    public static string GetMessage040() { return Get(1405651543); }
    public static string GetMessage041() { return Get(1405651386); }
    public static string GetMessage042() { return Get(1405651329); }
    public static string GetMessage043() { return Get(1405651432); }
    public static string GetMessage044() { return Get(1405651392); }
    public static string GetMessage045() { return Get(1405651240); }
    public static string GetMessage046() { return Get(1405651251); }
    public static string GetMessage047() { return Get(1405651217); }
    public static string GetMessage048() { return Get(1405651317); }
    public static string GetMessage049() { return Get(1405651285); }
    public static string GetMessage050() { return Get(1405651131); }
    public static string GetMessage051() { return Get(1405651102); }
    public static string GetMessage052() { return Get(1405651170); }
    public static string GetMessage053() { return Get(1405651142); }
    public static string GetMessage054() { return Get(1405650991); }
    public static string GetMessage055() { return Get(1405650993); }
    public static string GetMessage056() { return Get(1405650964); }
    public static string GetMessage057() { return Get(1405651071); }
    public static string GetMessage058() { return Get(1405651008); }
    public static string GetMessage059() { return Get(1405652905); }
    public static string GetMessage060() { return Get(1405652871); }
    public static string GetMessage061() { return Get(1405652970); }
    public static string GetMessage062() { return Get(1405652979); }
    public static string GetMessage063() { return Get(1405652780); }
    public static string GetMessage064() { return Get(1405652744); }
    public static string GetMessage065() { return Get(1405652837); }
    public static string GetMessage066() { return Get(1405652828); }
    public static string GetMessage067() { return Get(1405652671); }
    public static string GetMessage068() { return Get(1405652635); }
    public static string GetMessage069() { return Get(1405652711); }
    public static string GetMessage070() { return Get(1405652676); }
    public static string GetMessage071() { return Get(1405652517); }
    public static string GetMessage072() { return Get(1405652491); }
    public static string GetMessage073() { return Get(1405652580); }
    public static string GetMessage074() { return Get(1405652554); }
    public static string GetMessage075() { return Get(1405652393); }
    public static string GetMessage076() { return Get(1405652404); }
    public static string GetMessage077() { return Get(1405652381); }
    public static string GetMessage078() { return Get(1405652476); }
    public static string GetMessage079() { return Get(1405652446); }
    public static string GetMessage080() { return Get(1405652260); }
    public static string GetMessage081() { return Get(1405652273); }
    public static string GetMessage082() { return Get(1405652253); }
    public static string GetMessage083() { return Get(1405652322); }
    public static string GetMessage084() { return Get(1405652293); }
    public static string GetMessage085() { return Get(1405652129); }
    public static string GetMessage086() { return Get(1405652120); }
    public static string GetMessage087() { return Get(1405652220); }
    public static string GetMessage088() { return Get(1405652190); }
    public static string GetMessage089() { return Get(1405652006); }
    public static string GetMessage090() { return Get(1405651981); }
    public static string GetMessage091() { return Get(1405652077); }
    public static string GetMessage092() { return Get(1405652083); }
    public static string GetMessage093() { return Get(1405652048); }
    public static string GetMessage094() { return Get(1405653939); }
    public static string GetMessage095() { return Get(1405653997); }
    public static string GetMessage096() { return Get(1405653961); }
    public static string GetMessage097() { return Get(1405653796); }
    public static string GetMessage098() { return Get(1405653764); }
    public static string GetMessage099() { return Get(1405653863); }
    public static string GetMessage100() { return Get(1405653835); }
    public static string GetMessage101() { return Get(1405653668); }
    public static string GetMessage102() { return Get(1405653632); }
    public static string GetMessage103() { return Get(1405653739); }
    public static string GetMessage104() { return Get(1405653724); }
    public static string GetMessage105() { return Get(1405653537); }
    public static string GetMessage106() { return Get(1405653527); }
    public static string GetMessage107() { return Get(1405653582); }
    public static string GetMessage108() { return Get(1405653420); }
    public static string GetMessage109() { return Get(1405653388); }
    public static string GetMessage110() { return Get(1405653486); }
    public static string GetMessage111() { return Get(1405653450); }
    public static string GetMessage112() { return Get(1405653280); }
    public static string GetMessage113() { return Get(1405653272); }
    public static string GetMessage114() { return Get(1405653366); }
    public static string GetMessage115() { return Get(1405653334); }
    public static string GetMessage116() { return Get(1405653170); }
    public static string GetMessage117() { return Get(1405653141); }
    public static string GetMessage118() { return Get(1405653247); }
    public static string GetMessage119() { return Get(1405653208); }
    public static string GetMessage120() { return Get(1405653041); }
    public static string GetMessage121() { return Get(1405653103); }
    public static string GetMessage122() { return Get(1405653059); }
    public static string GetMessage123() { return Get(1405654975); }
    public static string GetMessage124() { return Get(1405654939); }
    public static string GetMessage125() { return Get(1405655035); }

    // Accessors that the callers name but that this class has only by number: each looks its
    // resource up under its own name.
    public static string ApplyingRefraction() { return GetResourceManager().GetString(nameof(ApplyingRefraction), culture); }
    public static string AverageElevationText() { return GetResourceManager().GetString(nameof(AverageElevationText), culture); }
    public static string AveragingObservations() { return GetResourceManager().GetString(nameof(AveragingObservations), culture); }
    public static string BackupFailed() { return GetResourceManager().GetString(nameof(BackupFailed), culture); }
    public static string ComparingPoints() { return GetResourceManager().GetString(nameof(ComparingPoints), culture); }
    public static string ComputingHeights() { return GetResourceManager().GetString(nameof(ComputingHeights), culture); }
    public static string ConfigurationVersionMismatch() { return GetResourceManager().GetString(nameof(ConfigurationVersionMismatch), culture); }
    public static string ConfirmAddItem() { return GetResourceManager().GetString(nameof(ConfirmAddItem), culture); }
    public static string ConfirmCloseProject() { return GetResourceManager().GetString(nameof(ConfirmCloseProject), culture); }
    public static string ConfirmCloseReport() { return GetResourceManager().GetString(nameof(ConfirmCloseReport), culture); }
    public static string ConfirmCopy() { return GetResourceManager().GetString(nameof(ConfirmCopy), culture); }
    public static string ConfirmDelete() { return GetResourceManager().GetString(nameof(ConfirmDelete), culture); }
    public static string ConfirmDeleteAll() { return GetResourceManager().GetString(nameof(ConfirmDeleteAll), culture); }
    public static string ConfirmDeleteItem() { return GetResourceManager().GetString(nameof(ConfirmDeleteItem), culture); }
    public static string ConfirmDeleteLocked() { return GetResourceManager().GetString(nameof(ConfirmDeleteLocked), culture); }
    public static string ConfirmDeleteSelected() { return GetResourceManager().GetString(nameof(ConfirmDeleteSelected), culture); }
    public static string ConfirmIntro() { return GetResourceManager().GetString(nameof(ConfirmIntro), culture); }
    public static string ConfirmMove() { return GetResourceManager().GetString(nameof(ConfirmMove), culture); }
    public static string ConfirmPointExport() { return GetResourceManager().GetString(nameof(ConfirmPointExport), culture); }
    public static string ConfirmQuestion() { return GetResourceManager().GetString(nameof(ConfirmQuestion), culture); }
    public static string ConfirmRelocate() { return GetResourceManager().GetString(nameof(ConfirmRelocate), culture); }
    public static string ConfirmRestart() { return GetResourceManager().GetString(nameof(ConfirmRestart), culture); }
    public static string ConfirmSaveChanges() { return GetResourceManager().GetString(nameof(ConfirmSaveChanges), culture); }
    public static string ConfirmUpdateOffline() { return GetResourceManager().GetString(nameof(ConfirmUpdateOffline), culture); }
    public static string ConvertingTitle() { return GetResourceManager().GetString(nameof(ConvertingTitle), culture); }
    public static string CopyFolderTitle() { return GetResourceManager().GetString(nameof(CopyFolderTitle), culture); }
    public static string CopyingProgress() { return GetResourceManager().GetString(nameof(CopyingProgress), culture); }
    public static string CorrectingZenithIndex() { return GetResourceManager().GetString(nameof(CorrectingZenithIndex), culture); }
    public static string DataChangedMessage() { return GetResourceManager().GetString(nameof(DataChangedMessage), culture); }
    public static string DataSourceUnavailable() { return GetResourceManager().GetString(nameof(DataSourceUnavailable), culture); }
    public static string DatabaseLocked() { return GetResourceManager().GetString(nameof(DatabaseLocked), culture); }
    public static string DatabaseUnavailable() { return GetResourceManager().GetString(nameof(DatabaseUnavailable), culture); }
    public static string DefaultElevationText() { return GetResourceManager().GetString(nameof(DefaultElevationText), culture); }
    public static string DeletingProgress() { return GetResourceManager().GetString(nameof(DeletingProgress), culture); }
    public static string DeviceVersionMismatch() { return GetResourceManager().GetString(nameof(DeviceVersionMismatch), culture); }
    public static string DiscardChangesPrompt() { return GetResourceManager().GetString(nameof(DiscardChangesPrompt), culture); }
    public static string ExportTitle() { return GetResourceManager().GetString(nameof(ExportTitle), culture); }
    public static string ExportingFormat() { return GetResourceManager().GetString(nameof(ExportingFormat), culture); }
    public static string ExportingPoints() { return GetResourceManager().GetString(nameof(ExportingPoints), culture); }
    public static string GetCodeFormat() { return GetResourceManager().GetString(nameof(GetCodeFormat), culture); }
    public static string GetDefaultMessage() { return GetResourceManager().GetString(nameof(GetDefaultMessage), culture); }
    public static string GetFileNotFoundText() { return GetResourceManager().GetString(nameof(GetFileNotFoundText), culture); }
    public static string GetFooterMessage() { return GetResourceManager().GetString(nameof(GetFooterMessage), culture); }
    public static string GetIndexedSourcePrefix() { return GetResourceManager().GetString(nameof(GetIndexedSourcePrefix), culture); }
    public static string GetMergeProgressTitle() { return GetResourceManager().GetString(nameof(GetMergeProgressTitle), culture); }
    public static string GetPendingMessage3() { return GetResourceManager().GetString(nameof(GetPendingMessage3), culture); }
    public static string GetPrefix() { return GetResourceManager().GetString(nameof(GetPrefix), culture); }
    public static string GetPrintingTitle() { return GetResourceManager().GetString(nameof(GetPrintingTitle), culture); }
    public static string GetSourcePrefix() { return GetResourceManager().GetString(nameof(GetSourcePrefix), culture); }
    public static string ImportingFrom() { return GetResourceManager().GetString(nameof(ImportingFrom), culture); }
    public static string IncompatibleDatabase() { return GetResourceManager().GetString(nameof(IncompatibleDatabase), culture); }
    public static string InstrumentHeightsDiffer() { return GetResourceManager().GetString(nameof(InstrumentHeightsDiffer), culture); }
    public static string ItemAdded() { return GetResourceManager().GetString(nameof(ItemAdded), culture); }
    public static string ItemCopied() { return GetResourceManager().GetString(nameof(ItemCopied), culture); }
    public static string ItemDeleted() { return GetResourceManager().GetString(nameof(ItemDeleted), culture); }
    public static string ItemIsLocked() { return GetResourceManager().GetString(nameof(ItemIsLocked), culture); }
    public static string ItemRenamed() { return GetResourceManager().GetString(nameof(ItemRenamed), culture); }
    public static string LegacyRoutingText() { return GetResourceManager().GetString(nameof(LegacyRoutingText), culture); }
    public static string LegacyRoutingTitle() { return GetResourceManager().GetString(nameof(LegacyRoutingTitle), culture); }
    public static string MergingFaces() { return GetResourceManager().GetString(nameof(MergingFaces), culture); }
    public static string MissingInstrumentHeight() { return GetResourceManager().GetString(nameof(MissingInstrumentHeight), culture); }
    public static string MoveFolderTitle() { return GetResourceManager().GetString(nameof(MoveFolderTitle), culture); }
    public static string MovingProgress() { return GetResourceManager().GetString(nameof(MovingProgress), culture); }
    public static string NameExists() { return GetResourceManager().GetString(nameof(NameExists), culture); }
    public static string NameRequired() { return GetResourceManager().GetString(nameof(NameRequired), culture); }
    public static string NoDatabaseText() { return GetResourceManager().GetString(nameof(NoDatabaseText), culture); }
    public static string NoOrientationQuestion() { return GetResourceManager().GetString(nameof(NoOrientationQuestion), culture); }
    public static string NoSelectionNote() { return GetResourceManager().GetString(nameof(NoSelectionNote), culture); }
    public static string NumberingChangedText() { return GetResourceManager().GetString(nameof(NumberingChangedText), culture); }
    public static string OptionNote() { return GetResourceManager().GetString(nameof(OptionNote), culture); }
    public static string PointStored() { return GetResourceManager().GetString(nameof(PointStored), culture); }
    public static string ProcessingPoints() { return GetResourceManager().GetString(nameof(ProcessingPoints), culture); }
    public static string ProcessingReciprocal() { return GetResourceManager().GetString(nameof(ProcessingReciprocal), culture); }
    public static string ProjectOpenFailed() { return GetResourceManager().GetString(nameof(ProjectOpenFailed), culture); }
    public static string ReducingDistances() { return GetResourceManager().GetString(nameof(ReducingDistances), culture); }
    public static string SaveChangesPrompt() { return GetResourceManager().GetString(nameof(SaveChangesPrompt), culture); }
    public static string SearchingGroupsMessage() { return GetResourceManager().GetString(nameof(SearchingGroupsMessage), culture); }
    public static string SelectionNotSupported() { return GetResourceManager().GetString(nameof(SelectionNotSupported), culture); }
    public static string SelectionNote() { return GetResourceManager().GetString(nameof(SelectionNote), culture); }
    public static string SelectionProgressCaption() { return GetResourceManager().GetString(nameof(SelectionProgressCaption), culture); }
    public static string SelectionProgressTitle() { return GetResourceManager().GetString(nameof(SelectionProgressTitle), culture); }
    public static string StationHeightConflict() { return GetResourceManager().GetString(nameof(StationHeightConflict), culture); }
    public static string UnsupportedContents() { return GetResourceManager().GetString(nameof(UnsupportedContents), culture); }
    public static string UpdateInProgress() { return GetResourceManager().GetString(nameof(UpdateInProgress), culture); }
    public static string UpdateInstalled() { return GetResourceManager().GetString(nameof(UpdateInstalled), culture); }
    public static string WriteFailed() { return GetResourceManager().GetString(nameof(WriteFailed), culture); }
    public static string ZeroingOrientation() { return GetResourceManager().GetString(nameof(ZeroingOrientation), culture); }
    public static string myk() { return GetResourceManager().GetString(nameof(myk), culture); }
    public static string mym() { return GetResourceManager().GetString(nameof(mym), culture); }
    public static string myn() { return GetResourceManager().GetString(nameof(myn), culture); }
    public static string mzi() { return GetResourceManager().GetString(nameof(mzi), culture); }
    public static string mzt() { return GetResourceManager().GetString(nameof(mzt), culture); }
    public static string mzu() { return GetResourceManager().GetString(nameof(mzu), culture); }
    public static string nbh() { return GetResourceManager().GetString(nameof(nbh), culture); }
    public static string nbq() { return GetResourceManager().GetString(nameof(nbq), culture); }
    public static string nbr() { return GetResourceManager().GetString(nameof(nbr), culture); }
    public static string nbs() { return GetResourceManager().GetString(nameof(nbs), culture); }
    public static string ncf() { return GetResourceManager().GetString(nameof(ncf), culture); }
    public static string nch() { return GetResourceManager().GetString(nameof(nch), culture); }
    public static string nci() { return GetResourceManager().GetString(nameof(nci), culture); }
    public static string ncj() { return GetResourceManager().GetString(nameof(ncj), culture); }
    public static string nco() { return GetResourceManager().GetString(nameof(nco), culture); }
    public static string ncs() { return GetResourceManager().GetString(nameof(ncs), culture); }
    public static string ncv() { return GetResourceManager().GetString(nameof(ncv), culture); }
}
