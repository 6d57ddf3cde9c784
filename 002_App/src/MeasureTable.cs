/*
 * Maps each MeasurementImporter2 import status to a display entry that holds localized text and a
 * severity, found through FindInfo. The static initializer builds the table once. The localized
 * texts are therefore read at that moment, and later culture changes do not alter them.
 */
using System.Linq;

public static class MeasureTable
{
    /// <summary>
    /// Seventeen entries, each status listed once, so FindInfo's first match is the only match. A
    /// status without a row here gets the fallback entry from FindInfo.
    /// </summary>
    private static readonly ConfigEntry2[] entries = new ConfigEntry2[]
    {
        new ConfigEntry2(MeasurementImporter2.ImportStatus.Idle, LocalizedStrings.ResourceString148(), Severity.None),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.Error, LocalizedStrings.ResourceString141(), Severity.Success),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.Completed, LocalizedStrings.ResourceString156(), Severity.Progress),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.VersionMismatch, LocalizedStrings.ResourceString155(), Severity.Warning),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.FileNotFound, LocalizedStrings.ResourceString150(), Severity.Warning),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.ReadError, LocalizedStrings.ResourceString151(), Severity.Warning),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.PartiallyImported, LocalizedStrings.ResourceString157(), Severity.Skipped),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.UnsupportedFormat, LocalizedStrings.ResourceString144(), Severity.Warning),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.NoData, LocalizedStrings.ResourceString146(), Severity.Information),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.InvalidData, LocalizedStrings.ResourceString145(), Severity.Warning),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.Cancelled, LocalizedStrings.ResourceString147(), Severity.Information),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.AccessDenied, LocalizedStrings.ResourceString152(), Severity.Warning),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.EncodingError, LocalizedStrings.ResourceString142(), Severity.Warning),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.DuplicatePoints, LocalizedStrings.ResourceString143(), Severity.Error),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.Skipped, LocalizedStrings.ResourceString153(), Severity.Information),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.Merged, LocalizedStrings.ResourceString154(), Severity.Information),
        new ConfigEntry2(MeasurementImporter2.ImportStatus.Pending, LocalizedStrings.ResourceString149(), Severity.None)
    };

    public static ConfigEntry2 FindInfo(MeasurementImporter2.ImportStatus kind)
    {
        // Linear scan of the array on every call, comparing GetKind() with the requested status.
        ConfigEntry2 entry = entries.FirstOrDefault(x => x.GetKind() == kind);
        // For a status not in the table, a new entry is built on every such call, with kind Error
        // and severity Warning. Its GetKind() therefore differs from the status the caller asked
        // for.
        if (entry == null)
        {
            entry = new ConfigEntry2(MeasurementImporter2.ImportStatus.Error, CacheDecoder.LookupString(1405707029), Severity.Warning);
        }
        return entry;
    }
}
