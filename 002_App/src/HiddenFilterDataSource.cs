/*
 * Abstract read-only, temporary data source that holds a visibility mode and a selection count. It
 * cycles the Hidden flags of the records grouped under a main point. A group is the main point
 * under the cursor plus every following record up to the next main point; each record in it is
 * either a reference point or another record. ResolveVisibility reads the group's current flags
 * and picks a target state, and ApplyHiddenFlags writes that state in one transaction.
 */
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Data.Index;
using Zalsatra.Core.BaseTypes;

public abstract class HiddenFilterDataSource : GDataSource
{
    public abstract bool CanSelect(GDataSourceCursor cursor, GStorageEngineId engineId);
    /// <summary>
    /// Starts at ShowAll, and only ApplyVisibility changes it.
    /// </summary>
    private GDataSource.VisibilityMode visibilityMode = GDataSource.VisibilityMode.ShowAll;
    protected HiddenFilterDataSource()
    {
    }
    /// <summary>
    /// Which records the views of the source show (the show-hidden command cycles all, the
    /// visible ones, the hidden ones); the views are told that the contents to show changed.
    /// </summary>
    public void ApplyVisibility(GDataSource.VisibilityMode mode)
    {
        visibilityMode = mode;
        NotifyContentsChanged();
    }
    public GDataSource.VisibilityMode GetVisibilityMode()
    {
        return visibilityMode;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsReadOnly()
    {
        return true;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsTemporary()
    {
        return true;
    }
    /// <summary>
    /// Resets the count, then steps a search cursor that skips unselected records, so the count
    /// ends at the number of selected records.
    /// </summary>
    public void RenumberAll()
    {
        SetSelectionCount(0);
        GDataSourceCursor cursor = new GDataSourceCursor(this, GDataSourceCursor.CursorTypes.SearchCursor, null);
        cursor.AddSearchFlag(GDataSourceCursor.SearchFlags.SkipUnselected);
        while (cursor.SkipForward())
        {
            int count = GetSelectionCount();
            SetSelectionCount(count + 1);
        }
    }
    /// <summary>
    /// Refuses while frozen, and also while IsUnnamed is true. The decision is passed to the engine
    /// only otherwise.
    /// </summary>
    public bool Accepts(IDataSourceAccessor accessor)
    {
        if (IsFrozen())
        {
            return false;
        }
        if (IsUnnamed())
        {
            return false;
        }
        return GetEngine().TryRemoveSelection(this, accessor);
    }
    /// <summary>
    /// True only when there is an owner and it can undo; IsReady does the same check for redo.
    /// </summary>
    public override bool IsAvailable()
    {
        if (GetOwner() != null && GetOwner().CanUndo())
        {
            return true;
        }
        return false;
    }
    public override bool IsReady()
    {
        if (GetOwner() != null && GetOwner().CanRedo())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns Unchanged with referenceState Unchanged unless the cursor is on a main point;
    /// otherwise it scans the group on a clone of the cursor. Both kinds hidden gives ShowAll and
    /// Unchanged. Only others hidden gives Hidden and ShowAll when references exist, else ShowAll
    /// and Unchanged. Only references hidden gives ShowAll and Hidden. With nothing hidden the
    /// result is Unchanged, with referenceState ShowAll if the group holds only references and
    /// Hidden otherwise, an empty group included.
    /// </summary>
    public GDataSource.VisibilityOutcome ResolveVisibility(GDataSourceCursor cursor, out GDataSource.VisibilityOutcome referenceState)
    {
        GDataSourceCursor current = cursor.Clone();
        referenceState = GDataSource.VisibilityOutcome.Unchanged;
        if (!current.GetCurrent().MatchesFilter(AttributeFilter.MainPoint))
        {
            return GDataSource.VisibilityOutcome.Unchanged;
        }
        bool referenceHidden = false;
        bool otherHidden = false;
        bool hasReference = false;
        bool hasOther = false;
        // Stops at the next main point, which belongs to the next group.
        while (current.SkipForward())
        {
            if (current.GetCurrent().MatchesFilter(AttributeFilter.MainPoint))
            {
                break;
            }
            if (current.GetCurrent().MatchesFilter(AttributeFilter.ReferencePoint))
            {
                hasReference = true;
                if (current.GetCurrent().HasAttribute(DataObjectAttributes.Hidden))
                {
                    referenceHidden = true;
                }
            }
            else
            {
                hasOther = true;
                if (current.GetCurrent().HasAttribute(DataObjectAttributes.Hidden))
                {
                    otherHidden = true;
                }
            }
        }
        if (otherHidden & referenceHidden)
        {
            referenceState = GDataSource.VisibilityOutcome.Unchanged;
            return GDataSource.VisibilityOutcome.ShowAll;
        }
        if (otherHidden)
        {
            if (hasReference)
            {
                referenceState = GDataSource.VisibilityOutcome.ShowAll;
                return GDataSource.VisibilityOutcome.Hidden;
            }
            referenceState = GDataSource.VisibilityOutcome.Unchanged;
            return GDataSource.VisibilityOutcome.ShowAll;
        }
        if (referenceHidden)
        {
            referenceState = GDataSource.VisibilityOutcome.Hidden;
            return GDataSource.VisibilityOutcome.ShowAll;
        }
        if (hasReference && !hasOther)
        {
            referenceState = GDataSource.VisibilityOutcome.ShowAll;
        }
        else
        {
            referenceState = GDataSource.VisibilityOutcome.Hidden;
        }
        return GDataSource.VisibilityOutcome.Unchanged;
    }
    /// <summary>
    /// Returns false, writing nothing, when the cursor is out of range or not on a main point. Only
    /// referenceState is used: reference points are hidden exactly when it is ShowAll, and other
    /// records are shown exactly when it is Unchanged. Example: a group with references and others,
    /// all visible, goes through three calls as others hidden (referenceState Hidden), then all
    /// hidden (ShowAll), then all visible again (Unchanged).
    /// </summary>
    public bool ApplyHiddenFlags(GDataSourceCursor cursor)
    {
        if (!cursor.IsInRange())
        {
            return false;
        }
        GDataSourceCursor current = cursor.Clone();
        if (!current.GetCurrent().MatchesFilter(AttributeFilter.MainPoint))
        {
            return false;
        }
        GDataSource.VisibilityOutcome referenceState;
        ResolveVisibility(current, out referenceState);
        using (IScope scope = current.GetDataSource().BeginTransaction(null))
        {
            while (current.SkipForward())
            {
                GDataObject item = current.Get().GetTypedItem();
                if (item.MatchesFilter(AttributeFilter.MainPoint))
                {
                    break;
                }
                if (current.GetCurrent().MatchesFilter(AttributeFilter.ReferencePoint))
                {
                    if (referenceState == GDataSource.VisibilityOutcome.ShowAll)
                    {
                        item.SetAttribute(DataObjectAttributes.Hidden, new bool?(true));
                    }
                    else
                    {
                        item.SetAttribute(DataObjectAttributes.Hidden, new bool?(false));
                    }
                }
                else
                {
                    if (referenceState == GDataSource.VisibilityOutcome.Unchanged)
                    {
                        item.SetAttribute(DataObjectAttributes.Hidden, new bool?(false));
                    }
                    else
                    {
                        item.SetAttribute(DataObjectAttributes.Hidden, new bool?(true));
                    }
                }
                // A failed Validate stops the loop, but the transaction is still committed,
                // keeping the records already written.
                if (!current.Validate(item, scope, NotifyMode.Immediate, GDataSource.StoreOptions.None))
                {
                    break;
                }
            }
            scope.Commit();
        }
        current.Flush();
        return true;
    }
    /// <summary>
    /// Returns the selection count that RenumberAll maintains.
    /// </summary>
    public override int GetKind()
    {
        return GetSelectionCount();
    }
}
