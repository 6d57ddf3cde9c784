/*
 * Keeps a ring buffer of up to 120000 recorded point and measurement changes for one data source
 * and replays them backward as undo or forward as redo. Record builds an entry and Push writes it
 * at the current position, which drops any redo tail and, once the ring is full, overwrites the
 * oldest entry. MarkBoundary flags the newest entry as Linked. UndoAll and RedoAll apply entries
 * one by one inside a single transaction until they reach such a flag or run out, then recount the
 * selection and notify that contents changed. ShiftPointIds renumbers stored objects when point
 * ids move.
 */
using System;
using System.Collections.Generic;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;

public sealed class ChangeJournal
{
    /// <summary>
    /// Oldest entry still reachable by undo; it moves only when a Push wraps current onto it, which
    /// drops that entry.
    /// </summary>
    private int first;
    /// <summary>
    /// Write position and replay cursor, kept below 120000: entries from first up to current can be
    /// undone, entries from current up to last can be redone.
    /// </summary>
    private int current;
    /// <summary>
    /// End of the redo range; every Push sets it to current, so recording after an undo discards
    /// what could have been redone.
    /// </summary>
    private int last;
    private List<ReportContext> entries;
    private readonly GDataSource dataSource;
    public ChangeJournal(GDataSource source)
    {
        dataSource = source;
        Reset();
    }
    private int Length()
    {
        return entries.Count;
    }
    /// <summary>
    /// Drops all entries and sets the three indices to 0, which makes CanUndo and CanRedo both
    /// false.
    /// </summary>
    public void Reset()
    {
        first = 0;
        current = 0;
        last = 0;
        entries = new List<ReportContext>();
    }
    /// <summary>
    /// The given source is only checked, not written: null gives an unspecified log, and a source
    /// that isn't polar, orthogonal or levelling is logged; both return false. Then every stored
    /// object whose engine id is at or above fromId moves by count*step. Example: fromId 100, count
    /// 3, step 2 give shift 6, so id 100 becomes 106 and id 99 stays. Returns true even when
    /// nothing matched.
    /// </summary>
    public bool ShiftPointIds(GDataSource source, GStorageEngineId fromId, int count, int step)
    {
        if (source == null)
        {
            Logger.LogUnspecified();
            return false;
        }
        if (!source.IsPolarOrOrthogonalOrLevelling())
        {
            Logger.Log(CacheDecoder.LookupString(1405743783), source, null, Logger.LogOptions.None);
            return false;
        }
        int shift = count * step;
        // Both the first and second object of each entry are renumbered.
        foreach (ReportContext entry in entries)
        {
            if (entry.GetFirstObject() != null && (long)entry.GetFirstObject().GetEngineId() >= (long)fromId)
            {
                entry.GetFirstObject().SetStorageEngineId((GStorageEngineId)((long)entry.GetFirstObject().GetEngineId() + shift));
            }
            if (entry.GetSecondObject() != null && (long)entry.GetSecondObject().GetEngineId() >= (long)fromId)
            {
                entry.GetSecondObject().SetStorageEngineId((GStorageEngineId)((long)entry.GetSecondObject().GetEngineId() + shift));
            }
        }
        return true;
    }
    /// <summary>
    /// Returns the entry just before current, wrapping to the highest stored index when current is
    /// 0: with 5 entries and current 0 it returns entries[4]. With no entries it returns null.
    /// </summary>
    private ReportContext GetLastEntry()
    {
        int index = current;
        if (index <= 0)
        {
            index = Length();
        }
        index--;
        if (index < 0)
        {
            return null;
        }
        return entries[index];
    }
    private static bool IsRecordingEnabled()
    {
        return true;
    }
    /// <summary>
    /// Appends while the list holds fewer than 120000 entries and current is at its end; otherwise
    /// overwrites entries[current], which after an undo is a redo entry and once the ring is full
    /// is the oldest entry. Example at capacity: writing at 119999 moves current to 0, and if first
    /// is 0 it moves to 1, losing the oldest entry.
    /// </summary>
    private bool Push(ReportContext entry)
    {
        if (entries.Count < 120000 && current >= entries.Count)
        {
            entries.Add(entry);
        }
        else
        {
            entries[current] = entry;
        }
        current++;
        if (current >= 120000)
        {
            current = 0;
        }
        if (first == current)
        {
            first++;
            if (first >= 120000)
            {
                first = 0;
            }
        }
        last = current;
        return true;
    }
    /// <summary>
    /// The kind is stored through SetCurrentProject and read back by the replay switches through
    /// GetCurrentProject. currentData's typed item becomes the first object and previousData's
    /// becomes the second; a null argument leaves that object unset. PntFileSnapshot and unknown
    /// kinds are logged and return null without touching the buffer.
    /// </summary>
    public ReportContext Record(PointChangeKind kind, IPointData currentData, IPointData previousData)
    {
        switch (kind)
        {
        case PointChangeKind.PntInsert:
        case PointChangeKind.PntDelete:
        case PointChangeKind.PntModify:
        case PointChangeKind.MeasInsert:
        case PointChangeKind.MeasDelete:
        case PointChangeKind.MeasModify:
        {
            if (!IsRecordingEnabled())
            {
                return null;
            }
            ReportContext entry = new ReportContext();
            entry.SetCurrentProject(kind);
            if (currentData != null)
            {
                entry.SetFirstObject(currentData.GetTypedItem());
            }
            if (previousData != null)
            {
                entry.SetSecondObject(previousData.GetTypedItem());
            }
            Push(entry);
            return entry;
        }
        case PointChangeKind.PntFileSnapshot:
            Logger.LogObject(this);
            return null;
        default:
            Logger.LogObject(this);
            return null;
        }
    }
    /// <summary>
    /// Moves current one slot back, wrapping from 0 to the last stored index; callers check CanUndo
    /// first.
    /// </summary>
    private bool StepBack()
    {
        if (current <= 0)
        {
            current = Length();
        }
        current--;
        return true;
    }
    /// <summary>
    /// Moves current one slot forward, wrapping at 120000 in the same way Push does.
    /// </summary>
    private bool StepForward()
    {
        if (current >= Length())
        {
            current = 0;
        }
        current++;
        if (current >= 120000)
        {
            current = 0;
        }
        return true;
    }
    /// <summary>
    /// True when the entry just before current carries the Linked flag set by MarkBoundary; both
    /// replay loops stop here, so one call replays one marked group.
    /// </summary>
    private bool IsAtBoundary()
    {
        ReportContext entry = GetLastEntry();
        if (entry != null && (entry.GetCurrentSurvey() & EntryFlags.Linked) != 0)
        {
            return true;
        }
        return false;
    }
    private static bool DeleteSecond(GDataSource source, ReportContext entry, IScope scope)
    {
        return source.Delete(entry.GetSecondObject(), entry.GetSecondObject().GetStorageIndex(), entry, scope);
    }
    private static bool RestoreFirst(GDataSource source, ReportContext entry, IScope scope)
    {
        return source.Restore(entry.GetFirstObject(), entry.GetFirstObject().GetStorageIndex(), scope);
    }
    /// <summary>
    /// Writes the given object's typed item back with deferred notification and the NoJournal store
    /// option; any exception is logged and turned into false, which stops the replay loop.
    /// </summary>
    private static bool UpdatePoint(GDataSource source, ReportContext entry, GDataObject item, IScope scope)
    {
        try
        {
            return source.Update(item.GetTypedItem(), scope, NotifyMode.Deferred, GDataSource.StoreOptions.NoJournal);
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405743772), ex, Logger.LogOptions.None);
            return false;
        }
    }
    /// <summary>
    /// Refuses an entry whose second object has an invalid engine id; unlike DeleteSecond, it
    /// passes no entry and no transaction scope to Delete.
    /// </summary>
    private static bool DeleteMeasurement(GDataSource source, ReportContext entry)
    {
        if (!entry.GetSecondObject().GetEngineId().IsValid())
        {
            Logger.Log(CacheDecoder.LookupString(1405743862));
            return false;
        }
        return source.Delete(entry.GetSecondObject(), entry.GetSecondObject().GetStorageIndex(), null, null);
    }
    private static bool RestoreMeasurement(GDataSource source, ReportContext entry, IScope scope)
    {
        return source.Restore(entry.GetFirstObject(), entry.GetFirstObject().GetStorageIndex(), scope);
    }
    private static bool UpdateMeasurement(GDataSource source, ReportContext entry, GDataObject item, IScope scope)
    {
        try
        {
            return source.Update(item.GetTypedItem(), scope, NotifyMode.Deferred, GDataSource.StoreOptions.NoJournal);
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405743659), ex, Logger.LogOptions.None);
            return false;
        }
    }
    /// <summary>
    /// Nothing is left to undo once current has walked back to the oldest kept entry.
    /// </summary>
    public bool CanUndo()
    {
        if (first == current)
        {
            return false;
        }
        return true;
    }
    public bool CanRedo()
    {
        if (current == last)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Undoes an insert by deleting the second object, a delete by restoring the first, and a
    /// modify by writing the first object back. It stops before an entry flagged Linked, or when no
    /// entries remain.
    /// </summary>
    public bool UndoAll()
    {
        try
        {
            if (dataSource == null)
            {
                return false;
            }
            if (!CanUndo())
            {
                return false;
            }
            // Returning false inside this block leaves without calling Commit, and current has
            // already moved back past the failing entry.
            using (IScope scope = dataSource.BeginTransaction(null))
            {
                while (CanUndo())
                {
                    // StepBack runs before the read, so entries[current] is the most recent entry
                    // still applied.
                    StepBack();
                    ReportContext entry = entries[current];
                    switch (entry.GetCurrentProject())
                    {
                    case PointChangeKind.PntInsert:
                        if (!DeleteSecond(dataSource, entry, scope))
                        {
                            return false;
                        }
                        break;
                    case PointChangeKind.PntDelete:
                        if (!RestoreFirst(dataSource, entry, scope))
                        {
                            return false;
                        }
                        break;
                    case PointChangeKind.PntModify:
                        if (!UpdatePoint(dataSource, entry, entry.GetFirstObject(), scope))
                        {
                            return false;
                        }
                        break;
                    case PointChangeKind.MeasInsert:
                        if (!DeleteMeasurement(dataSource, entry))
                        {
                            return false;
                        }
                        break;
                    case PointChangeKind.MeasDelete:
                        if (!RestoreMeasurement(dataSource, entry, scope))
                        {
                            return false;
                        }
                        break;
                    case PointChangeKind.MeasModify:
                        if (!UpdateMeasurement(dataSource, entry, entry.GetFirstObject(), scope))
                        {
                            return false;
                        }
                        break;
                    default:
                        Logger.LogObject(this);
                        return false;
                    }
                    if (IsAtBoundary())
                    {
                        break;
                    }
                }
                scope.Commit();
            }
            // Reached only after a successful commit; the catch path below notifies but doesn't
            // recount.
            dataSource.RecountSelected();
            dataSource.NotifyContentsChanged();
            return true;
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405743646), ex, Logger.LogOptions.None);
            dataSource.NotifyContentsChanged();
            return false;
        }
    }
    /// <summary>
    /// Goes forward by reading entries[current] before stepping. It redoes an insert by restoring
    /// the first object, a delete by deleting the second, and a modify by writing the second
    /// object. It stops right after applying an entry flagged Linked.
    /// </summary>
    public bool RedoAll()
    {
        try
        {
            if (dataSource == null)
            {
                return false;
            }
            if (entries == null)
            {
                Logger.Log(CacheDecoder.LookupString(1405743688), Logger.LogOptions.Silent, null, Logger.LogOptions.None);
                return false;
            }
            if (!CanRedo())
            {
                return false;
            }
            using (IScope scope = dataSource.BeginTransaction(null))
            {
                while (CanRedo())
                {
                    ReportContext entry = entries[current];
                    // A null slot, like an unknown kind below, commits the changes made so far and
                    // notifies before returning false; the other failure paths return without
                    // Commit.
                    if (entry == null)
                    {
                        Logger.Log(CacheDecoder.LookupString(1405743531), Logger.LogOptions.Silent, null, Logger.LogOptions.None);
                        scope.Commit();
                        dataSource.NotifyContentsChanged();
                        return false;
                    }
                    switch (entry.GetCurrentProject())
                    {
                    case PointChangeKind.PntInsert:
                        if (!RestoreFirst(dataSource, entry, scope))
                        {
                            return false;
                        }
                        break;
                    case PointChangeKind.PntDelete:
                        if (!DeleteSecond(dataSource, entry, scope))
                        {
                            return false;
                        }
                        break;
                    case PointChangeKind.PntModify:
                        if (!UpdatePoint(dataSource, entry, entry.GetSecondObject(), scope))
                        {
                            return false;
                        }
                        break;
                    case PointChangeKind.MeasInsert:
                        if (!RestoreMeasurement(dataSource, entry, scope))
                        {
                            return false;
                        }
                        break;
                    case PointChangeKind.MeasDelete:
                        if (!DeleteMeasurement(dataSource, entry))
                        {
                            return false;
                        }
                        break;
                    case PointChangeKind.MeasModify:
                        if (!UpdateMeasurement(dataSource, entry, entry.GetSecondObject(), scope))
                        {
                            return false;
                        }
                        break;
                    default:
                        Logger.Log(string.Format(CacheDecoder.LookupString(1405743491), entry.GetCurrentProject()), Logger.LogOptions.Silent, null, Logger.LogOptions.None);
                        scope.Commit();
                        dataSource.NotifyContentsChanged();
                        return false;
                    }
                    // StepForward comes after the apply step, so a failing entry leaves current
                    // pointing at it.
                    StepForward();
                    if (IsAtBoundary())
                    {
                        break;
                    }
                }
                scope.Commit();
            }
            dataSource.RecountSelected();
            dataSource.NotifyContentsChanged();
            return true;
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405743603), ex, Logger.LogOptions.None);
            dataSource.NotifyContentsChanged();
            return false;
        }
    }
    /// <summary>
    /// Flags the newest entry of the source owner's journal as Linked, closing a group for UndoAll
    /// and RedoAll; a journal with no entries stays unchanged. A null source applies this to every
    /// non-null data source from the message hub.
    /// </summary>
    public static void MarkBoundary(GDataSource source)
    {
        if (source == null)
        {
            foreach (GDataSource item in AppHost.GetMessageHub().GetDataSources())
            {
                if (item != null)
                {
                    MarkBoundary(item);
                }
            }
        }
        else
        {
            ReportContext entry = source.GetOwner().GetLastEntry();
            if (entry != null)
            {
                entry.SetCurrentSurvey(entry.GetCurrentSurvey() | EntryFlags.Linked);
            }
        }
    }
}
