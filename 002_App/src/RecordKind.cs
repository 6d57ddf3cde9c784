/// <summary>
/// What happened to a stored record, as DebounceLogger.Record collects it (the number of the kind
/// goes into the command that reports the changed records): inserted, updated, deleted.
/// </summary>
public enum RecordKind
{
    Inserted,
    Updated,
    Deleted
}
