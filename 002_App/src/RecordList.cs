using System.Collections.Generic;

/// <summary>
/// The entries an edit session has registered, in the order they were added.
/// </summary>
public sealed class RecordList : List<RecordEntry>
{
    /// <summary>
    /// Whether an entry of the module's kind is registered (entries are matched by module kind, as
    /// ElementHandler.Remove2 finds them).
    /// </summary>
    public bool HasModule(ModuleInfo module)
    {
        return Exists(entry => entry.GetModule().GetModuleKind() == module.GetModuleKind());
    }
}
