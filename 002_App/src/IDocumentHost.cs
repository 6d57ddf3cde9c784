/// <summary>
/// Status source that also keeps a current record item, which callers can read and replace.
/// </summary>
public interface IDocumentHost : IStatusSource {
    IRecordItem GetCurrentItem();
    void SetCurrentItem(IRecordItem item);
}
