/*
 * Repository of archive entries with default value formatting. Parsing and lookup by reference
 * return an ImportStatus, and both factory methods may return null, as their nullable return types
 * say.
 */
#nullable enable

public interface IRepository {
    ValueFormatter GetDefaults();
    void SetDefaults(ValueFormatter defaults);
    System.Collections.Generic.List<ArchiveEntry> GetItems();
    bool Contains2(DocumentState state);
    MeasurementImporter2.ImportStatus ParseLine(string line, DocumentState state);
    MeasurementImporter2.ImportStatus FindItemByRef(DocumentState state);
    IFileLocator? CreateItem(ViewBase3 view);
    DataSourceContext? CreateAnchor(FileHandle file);
}
