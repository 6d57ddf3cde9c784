using System.Collections.Generic;

/// <summary>
/// The entries an edit session has registered, in the order they were added.
/// </summary>
public sealed class RecordList : List<RecordEntry>
{
}
