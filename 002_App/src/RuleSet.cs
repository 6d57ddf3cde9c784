/*
 * Keeps a titled list of dimension entities, created on first access, and counts the entries that
 * match an owner and a kind.
 */
using System.Collections.Generic;

public sealed class RuleSet
{
    private string title;
    private List<DimensionEntity> items;

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string title)
    {
        this.title = title;
    }

    public List<DimensionEntity> GetItems()
    {
        if (items == null)
        {
            items = new List<DimensionEntity>();
        }
        return items;
    }

    public void AddItem(DimensionEntity item)
    {
        GetItems().Add(item);
    }

    /// <summary>
    /// Any acts as a wildcard for owner or kind, and a matching item counts only if
    /// ComparePrimaryMagnitude returns true. For example, two items of the right kind where only
    /// one passes that test give 1, and an empty list gives 0.
    /// </summary>
    public int CountMatching(DimensionOwner owner, DimensionKind kind)
    {
        int count = 0;
        foreach (DimensionEntity item in GetItems())
        {
            if (owner == DimensionOwner.Any || item.GetOwner2() == owner)
            {
                if (kind == DimensionKind.Any || item.GetKind() == kind)
                {
                    if (item.ComparePrimaryMagnitude())
                    {
                        count++;
                    }
                }
            }
        }
        return count;
    }

    public bool HasMatching(DimensionOwner owner, DimensionKind kind)
    {
        return CountMatching(owner, kind) > 0;
    }
}
