/*
 * Keeps one process-wide list of record items, matched by the handle that GetStatus() returns.
 * Upsert, Assign and RemoveByOwner raise ReportListChanged on EventBus whenever they change that
 * list. GetItems returns the live list, so callers that change it directly raise no event.
 */
using System.Collections.Generic;
using System.Linq;

internal static class ItemRegistry
{
    private static readonly List<IRecordItem> items = new List<IRecordItem>();

    public static List<IRecordItem> GetItems()
    {
        return items;
    }

    public static int GetCount()
    {
        return GetItems().Count;
    }

    /// <summary>
    /// Returns null instead of indexing when index lies outside 0..Count-1 and Logger.Assert
    /// returns false for that check.
    /// </summary>
    public static IRecordItem GetAt(int index)
    {
        if (!Logger.Assert(index >= 0 && index < GetCount(), CacheDecoder.LookupString(1405765670), null))
        {
            return null;
        }
        return GetItems()[index];
    }

    /// <summary>
    /// Returns the newest ready item by GetDate(). OrderByDescending is stable, so items with equal
    /// dates keep their list order. Example: items dated 3, 5 (not ready) and 4 (ready) give the
    /// one dated 4. An empty list, or one with no ready item, gives null.
    /// </summary>
    public static IRecordItem FindLatestValid()
    {
        IRecordItem item = GetItems()
            .OrderByDescending(x => x.GetDate())
            .Where(x => x.IsReady())
            .FirstOrDefault();
        if (item == null)
        {
            return null;
        }
        if (!item.IsReady())
        {
            return null;
        }
        return item;
    }

    /// <summary>
    /// Drops every item that shares the candidate's GetStatus() value, then appends the candidate
    /// at the end. Owners added only through this method therefore keep at most one entry.
    /// </summary>
    public static void Upsert(IRecordItem candidate)
    {
        GetItems().RemoveAll(x => x.GetStatus() == candidate.GetStatus());
        GetItems().Add(candidate);
        EventBus.Raise(NotificationKind.ReportListChanged, null);
    }

    /// <summary>
    /// Items that are not ready are ignored. If the host has a current item that is a different
    /// object, that current item gets this item as its parent and the list is not touched.
    /// Otherwise the item is upserted. ReportListChanged is raised in both branches.
    /// </summary>
    public static void Assign(IDocumentHost host, IRecordItem item)
    {
        if (item.IsReady())
        {
            IRecordItem current = null;
            if (host != null)
            {
                current = host.GetCurrentItem();
            }
            if (current != null && !ReferenceEquals(current, item))
            {
                current.SetParent(item);
            }
            else
            {
                Upsert(item);
            }
            EventBus.Raise(NotificationKind.ReportListChanged, null);
        }
    }

    /// <summary>
    /// Removes only the first item with this owner, and raises the event only when something was
    /// removed.
    /// </summary>
    public static void RemoveByOwner(DocumentHandle channel)
    {
        IRecordItem item = GetItems().FirstOrDefault(x => x.GetStatus() == channel);
        if (item != null)
        {
            GetItems().Remove(item);
            EventBus.Raise(NotificationKind.ReportListChanged, null);
        }
    }

    public static void RemoveByOwner(PointRecorder recorder)
    {
        if (recorder != null)
        {
            RemoveByOwner(recorder.GetStatus());
        }
    }

    public static IRecordItem FindByOwner(DocumentHandle owner)
    {
        return GetItems().FirstOrDefault(x => x.GetStatus() == owner);
    }
}
