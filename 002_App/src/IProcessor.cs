/// <summary>
/// Processor that opens an edit session for a module, reports whether it is busy and runs searches;
/// each session it opens hands it back through GetProcessor.
/// </summary>
internal interface IProcessor {
    IEditSession CreateSession(ExportContext context, ModuleInfo module);
    bool IsBusy();
    bool Search(ValueSet values, SearchMode mode);
}
