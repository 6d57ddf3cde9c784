/// <summary>
/// The licence processor PrinterHelper starts when the settings ask for no hardware key (its
/// default provider types). The licence source it reads is not in the first commit, so it opens no
/// session: the licence check refuses, as it does without the key.
/// </summary>
internal sealed class OfflineChecker : IProcessor
{
    public OfflineChecker()
    {
    }

    /// <summary>
    /// No session: PrinterHelper then finds no active provider and the licence stays refused.
    /// </summary>
    public IEditSession CreateSession(ExportContext context, ModuleInfo module)
    {
        return null;
    }

    public bool IsBusy()
    {
        return false;
    }

    /// <summary>
    /// Nothing can be written to a licence that is not there, so every set is refused.
    /// </summary>
    public bool Search(ValueSet values, SearchMode mode)
    {
        return false;
    }
}
