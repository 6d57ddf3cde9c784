/// <summary>
/// Edit session tied to the processor that created it. It looks items up by account or by module,
/// with SearchResult giving the outcome and the out parameter giving the index, and it can remove a
/// module or reset.
/// </summary>
internal interface IEditSession {
    IProcessor GetProcessor();
    bool IsActive();
    RecordList GetState();
    bool HasItem(int index);
    SearchResult TryGetItem(Account account, out int index);
    SearchResult GetItem(Account account, int index);
    bool Contains(ModuleInfo module);
    SearchResult TryFindItem(ModuleInfo module, out int index);
    void Remove2(ModuleInfo module);
    void Reset();
    string GetName();
    int GetCapacity();
}
