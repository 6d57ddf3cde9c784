/*
 * Keeps an ordered list of PointRecord5 entries that are matched and sorted by their point ids. It
 * can insert, replace, remove and look up entries, and count visible or selected ones. Each
 * collection gets a ValueFormatter lazily from a static factory shared by all instances, and that
 * formatter is attached to inserted entries that have no model.
 */
using System.Collections.Generic;
using System.Linq;
using Zalsatra.Core.BaseTypes;

public class EntryCollection
{
    /// <summary>
    /// Shared by every collection. It must be set before GetContext runs on a collection that has
    /// no context, because GetContext calls it without a null check.
    /// </summary>
    private static IDefaultsProvider m_defaultFactory;
    private static ValueFormatter.FormatOptions m_defaultMode = ValueFormatter.FormatOptions.Default;
    private ValueFormatter m_context;
    /// <summary>
    /// Returned by reference, so callers fill and change this list directly.
    /// </summary>
    private readonly List<GridColumn> m_handlers = new List<GridColumn>();
    private List<PointRecord5> m_entries = new List<PointRecord5>();

    public EntryCollection()
    {
    }

    public static IDefaultsProvider GetDefaultFactory()
    {
        return m_defaultFactory;
    }

    public static void SetDefaultFactory(IDefaultsProvider factory)
    {
        m_defaultFactory = factory;
    }

    public List<GridColumn> GetHandlers()
    {
        return m_handlers;
    }

    public List<PointRecord5> GetEntries()
    {
        return m_entries;
    }

    /// <summary>
    /// Stores the caller's list itself, so later edits through either reference are seen by both.
    /// </summary>
    public void SetEntries(List<PointRecord5> entries)
    {
        m_entries = entries;
    }

    public int GetCount()
    {
        return GetEntries().Count;
    }

    public static ValueFormatter.FormatOptions GetDefaultMode()
    {
        return m_defaultMode;
    }

    public static void SetDefaultMode(ValueFormatter.FormatOptions mode)
    {
        m_defaultMode = mode;
    }

    public ValueFormatter GetContext()
    {
        // The factory's GetDefaultA result is fetched once and cached. SetContext can replace it
        // at any time.
        if (m_context == null)
        {
            m_context = GetDefaultFactory().GetDefaultA();
        }
        return m_context;
    }

    public void SetContext(ValueFormatter context)
    {
        m_context = context;
    }

    /// <summary>
    /// Same value as GetCount.
    /// </summary>
    public int GetSize()
    {
        return GetCount();
    }

    public void ClearEntries()
    {
        GetEntries().Clear();
    }

    public virtual PointRecord5 this[int index]
    {
        get
        {
            // An out-of-range index returns null instead of throwing.
            if (index >= 0 && index < GetEntries().Count)
            {
                return GetEntries()[index];
            }
            return null;
        }
    }

    public bool InsertEntry(PointRecord5 entry, int position)
    {
        // An entry that has no model is given this collection's formatter before it is stored.
        if (!entry.HasModel())
        {
            entry.SetModel(GetContext());
        }

        // Any position outside 0..Count-1 appends the entry. With 3 entries, positions 3 and -1
        // both append, while position 1 inserts before the current second entry. The method always
        // returns true.
        if (position < 0 || position >= GetCount())
        {
            GetEntries().Add(entry);
        }
        else
        {
            GetEntries().Insert(position, entry);
        }
        return true;
    }

    public bool RemoveEntry(int position)
    {
        // An invalid position is logged together with its value, and the list is left unchanged.
        if (position < 0 || position >= GetCount())
        {
            Logger.Log(CacheDecoder.LookupString(1405766456) + position.ToString(), this, null, Logger.LogOptions.None);
            return false;
        }

        GetEntries().RemoveAt(position);
        return true;
    }

    /// <summary>
    /// An entry whose point id already exists replaces the stored one in place, and its index is
    /// returned whatever position was asked for. Unlike InsertEntry, this method never sets a
    /// model.
    /// </summary>
    public int UpsertEntry(PointRecord5 entry, int position)
    {
        int existing = FindIndex(entry);
        if (existing >= 0)
        {
            GetEntries()[existing] = entry;
            return existing;
        }

        if (position < 0 || position >= GetCount())
        {
            // Position -3 asks for sorted placement. With stored ids A, B, C, where Compare ranks
            // the new id above A and B but below C, FindSortedIndex returns 2 and the entry is
            // inserted there.
            if (position == -3)
            {
                position = FindSortedIndex(entry);
                GetEntries().Insert(position, entry);
                return position;
            }

            GetEntries().Add(entry);
            return GetEntries().Count - 1;
        }

        GetEntries().Insert(position, entry);
        return position;
    }

    public virtual int FindIndex(PointRecord5 entry)
    {
        // Linear scan that returns the first entry whose point id is equal under GPntId.AreEqual,
        // or -1 if none is.
        for (int i = 0; i < GetEntries().Count; i++)
        {
            if (GPntId.AreEqual(GetEntries()[i].Point().PntId(), entry.Point().PntId()))
            {
                return i;
            }
        }
        return -1;
    }

    public virtual int FindIndex(GPntId pntId, int start)
    {
        // The scan starts at start, which must not be negative because the list indexer would
        // throw. A start at or past Count returns -1.
        for (int i = start; i < GetEntries().Count; i++)
        {
            if (GPntId.AreEqual(GetEntries()[i].Point().PntId(), pntId))
            {
                return i;
            }
        }
        return -1;
    }

    public virtual int FindSortedIndex(PointRecord5 entry)
    {
        // Returns the index of the first id that Compare ranks above the new one. An equal id
        // therefore goes after the existing equal ones, and an id larger than all goes at Count.
        for (int i = 0; i < GetEntries().Count; i++)
        {
            if (GPntId.Compare(GetEntries()[i].Point().PntId(), entry.Point().PntId()) > 0)
            {
                return i;
            }
        }
        return GetEntries().Count;
    }

    public bool AnyEnabled()
    {
        // "Enabled" here means the entry's AllVisible flag is set.
        return GetEntries().Where(entry => entry.AllVisible).Any();
    }

    public int CountSelected()
    {
        return GetEntries().Where(entry => entry.IsSelected).Count();
    }

    public int CountEnabled()
    {
        return GetEntries().Where(entry => entry.AllVisible).Count();
    }

    public void EnableAll()
    {
        foreach (PointRecord5 entry in GetEntries())
        {
            entry.AllVisible = true;
        }
    }
}
