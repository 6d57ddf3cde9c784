/*
 * Keeps a most-recent-first list of tokens with a capacity that defaults to 10. AddRecent moves an
 * existing equal token to the front instead of keeping a duplicate, and ToList hands out copies.
 * Before the first add and after Clear no list exists, and ToList gives null.
 */
using System;
using System.Collections.Generic;

public sealed class RecentItems<T0>
{
    private int maxItems = 10;
    private List<T0> m_tokens;

    public RecentItems()
    {
    }

    public int GetCapacity()
    {
        return this.maxItems;
    }

    public void SetCapacity(int value)
    {
        this.maxItems = value;
    }

    public void AddRecent(T0 token)
    {
        // Blank strings are ignored, including null when T0 is string; tokens that aren't strings
        // pass this check.
        if (((object)token is string || typeof(T0) == typeof(string))
            && string.IsNullOrWhiteSpace((token as string)))
        {
            return;
        }
        // The first token creates the list and is stored without a capacity check, so even a
        // capacity of 0 keeps one entry.
        if (m_tokens == null)
        {
            m_tokens = new List<T0>();
            m_tokens.Add(token);
            return;
        }
        // Only the first entry found equal by Equals is removed: with [C,B,A], adding B gives
        // [B,C,A].
        for (int i = 0; i < m_tokens.Count; i++)
        {
            if (m_tokens[i].Equals(token))
            {
                m_tokens.RemoveAt(i);
                break;
            }
        }
        m_tokens.Insert(0, token);
        // At most one entry is dropped from the end per call: with capacity 3, [C,B,A] plus D
        // gives [D,C,B]; if the capacity was lowered below the count, the list shrinks by only one
        // per add.
        if (m_tokens.Count > GetCapacity())
        {
            m_tokens.RemoveAt(m_tokens.Count - 1);
        }
    }

    public void Clear()
    {
        m_tokens = null;
    }

    public System.Collections.Generic.List<T0> ToList()
    {
        if (m_tokens == null)
        {
            return null;
        }
        else
        {
            // A fresh list, so callers can change the result without touching the stored order.
            var coll = new System.Collections.Generic.List<T0>();
            foreach (var token in m_tokens)
            {
                coll.Add(token);
            }
            return coll;
        }
    }
}
