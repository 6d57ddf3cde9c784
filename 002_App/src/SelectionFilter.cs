/*
 * Changes which objects in a primary data source are selected, driven by a selection mode and
 * option flags. Execute dispatches on the mode: Custom calls the abstract EvaluateSelection, the
 * three Match modes look up each primary object in a secondary source, and all other modes walk
 * the primary source testing selection state or attributes. ResolveNumericOrder, ResolveDateOrder
 * and ResolveBooleanOrder each return OK, NG or Unknown for a wildcard or min/max test, with
 * Unknown meaning no criterion applied. SelectDataSource saves the ids of selected objects through
 * a SourceSelector, and SelectDataObjects loads them, selects matches in another source and
 * reports hits and misses. SortKey is a row with a rank and a precision, ordered by precision.
 */
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using System;

/// <summary>
/// Data browser filter.
/// </summary>
public abstract partial class SelectionFilter : SourceSearchBase
{
  /// <summary>
  /// Chooses the branch in Execute and the case tested per object in SelectByType and
  /// SelectByOtherSource.
  /// </summary>
  SelectionMode selectionMode;
  /// <summary>
  /// Bit flags; Invert and ClearSelection are each tested with a bitwise AND.
  /// </summary>
  SelectionOptions selectionOptions;
  /// <summary>
  /// Wildcard expression; when null or empty, ResolveNumericOrder falls back to the min/max bounds.
  /// </summary>
  string numericValue;
  string dateValue;
  string tag;

  /// <summary>
  /// Callback for filtering.
  /// </summary>
  public abstract bool EvaluateSelection();

  protected SelectionFilter() { }

  /// <summary>
  /// Get selection mode.
  /// </summary>
  public SelectionMode GetSelectionMode()
  {
    return selectionMode;
  }

  /// <summary>
  /// Set selection mode.
  /// </summary>
  public void SetSelectionMode(SelectionMode t)
  {
    selectionMode = t;
  }

  /// <summary>
  /// Get selection options.
  /// </summary>
  public SelectionOptions GetSelectionOptions()
  {
    return selectionOptions;
  }

  /// <summary>
  /// Set selection options.
  /// </summary>
  public void SetSelectionOptions(SelectionOptions t)
  {
    selectionOptions = t;
  }

  /// <summary>
  /// Get numeric filter expression.
  /// </summary>
  public string GetNumericValue()
  {
    return numericValue;
  }

  /// <summary>
  /// Set numeric filter expression.
  /// </summary>
  public void SetNumericValue(string n)
  {
    numericValue = n;
  }

  /// <summary>
  /// Get date filter expression.
  /// </summary>
  public string GetDateValue()
  {
    return dateValue;
  }

  /// <summary>
  /// Set date filter expression.
  /// </summary>
  public void SetDateValue(string n)
  {
    dateValue = n;
  }

  /// <summary>
  /// Get tag.
  /// </summary>
  public string GetTag()
  {
    return tag;
  }

  /// <summary>
  /// Set tag.
  /// </summary>
  public void SetTag(string n)
  {
    tag = n;
  }

  /// <summary>
  /// The prefix is formatted with the default formatter first, so the wildcard is matched against
  /// that text, not against the number.
  /// </summary>
  bool MatchesMask(GNumPrefix nn, string expr)
  {
    return StringExtensions.MatchesWildcard(GeometryFactory.GetDefaultFormatter().Format(nn), expr);
  }

  bool MatchesMask(GNum nn, string expr)
  {
    return StringExtensions.MatchesWildcard(GeometryFactory.GetDefaultFormatter().Format(nn), expr);
  }

  /// <summary>
  /// Function for applying numeric filter.
  /// </summary>
  public FilterOutcome ResolveNumericOrder(IPointData data, IKeyedItem min, IKeyedItem max)
  {
    // Stays Unknown when no mask is given and neither bound is assigned.
    FilterOutcome res = FilterOutcome.Unknown;
    // A non-empty mask takes priority and the bounds are ignored entirely.
    if (!string.IsNullOrEmpty(GetNumericValue()))
    {
      res = MatchesMask(data.GetId().GetNumPrefix(), GetNumericValue()) ? FilterOutcome.OK : FilterOutcome.NG;
    }
    else
    {
      if (min.GetNumPrefix().IsAssigned())
      {
        if (data.GetId().GetNumPrefix().GetNumber() < min.GetNumPrefix().GetNumber())
        {
          res = FilterOutcome.NG;
        }
        else
        {
          res = FilterOutcome.OK;
        }
      }
      // The max test runs after the min test and can turn an OK into NG, but its else-if only
      // upgrades Unknown, so a min NG is never turned back to OK. With min 10 and max 20: value 25
      // gives OK then NG, and value 5 gives NG that stays NG.
      if (max.GetNumPrefix().IsAssigned())
      {
        if (data.GetId().GetNumPrefix().GetNumber() > max.GetNumPrefix().GetNumber())
        {
          res = FilterOutcome.NG;
        }
        else if (res == FilterOutcome.Unknown)
        {
          res = FilterOutcome.OK;
        }
      }
    }
    return res;
  }

  /// <summary>
  /// Function for applying date filter.
  /// </summary>
  public FilterOutcome ResolveDateOrder(IPointData data, IKeyedItem min, IKeyedItem max)
  {
    FilterOutcome res = FilterOutcome.Unknown;
    if (!string.IsNullOrEmpty(GetDateValue()))
    {
      // The date mask is matched against the formatted text of the id's GNum, as in the numeric
      // case.
      res = MatchesMask(data.GetId().GetNumber(), GetDateValue()) ? FilterOutcome.OK : FilterOutcome.NG;
    }
    else
    {
      // Same min-then-max pattern as ResolveNumericOrder, but ordering comes from CompareTo on the
      // GNum values.
      if (min.GetNumber().IsSet())
      {
        if (data.GetId().GetNumber().CompareTo(min.GetNumber()) == -1)
        {
          res = FilterOutcome.NG;
        }
        else
        {
          res = FilterOutcome.OK;
        }
      }
      if (max.GetNumber().IsSet())
      {
        if (data.GetId().GetNumber().CompareTo(max.GetNumber()) == 1)
        {
          res = FilterOutcome.NG;
        }
        else if (res == FilterOutcome.Unknown)
        {
          res = FilterOutcome.OK;
        }
      }
    }
    return res;
  }

  /// <summary>
  /// Function for applying value filter.
  /// </summary>
  public static FilterOutcome ResolveBooleanOrder(bool? flag, IScalarProvider value, IScalarProvider min, IScalarProvider max)
  {
    FilterOutcome res = FilterOutcome.Unknown;
    // A true flag yields OK only for a ready value, and false is the reverse; bounds are consulted
    // only when flag is null.
    if (flag == true)
    {
      if (value.IsReady())
      {
        res = FilterOutcome.OK;
      }
      else
      {
        res = FilterOutcome.NG;
      }
    }
    else if (flag == false)
    {
      if (value.IsReady())
      {
        res = FilterOutcome.NG;
      }
      else
      {
        res = FilterOutcome.OK;
      }
    }
    else if (value.IsReady())
    {
      // Same min-then-max pattern as the numeric filter: a min NG survives the max test, and max
      // only upgrades Unknown to OK.
      if (min.IsReady())
      {
        if (value.GetValue() < min.GetValue())
        {
          res = FilterOutcome.NG;
        }
        else
        {
          res = FilterOutcome.OK;
        }
      }
      if (max.IsReady())
      {
        if (value.GetValue() > max.GetValue())
        {
          res = FilterOutcome.NG;
        }
        else if (res == FilterOutcome.Unknown)
        {
          res = FilterOutcome.OK;
        }
      }
    }
    else if (min.IsReady() || max.IsReady())
    {
      res = FilterOutcome.NG;
    }
    return res;
  }

  bool SelectByOtherSource()
  {
    // Without a secondary source the primary selection is left untouched and false is returned.
    if (GetSecondarySource() == null)
    {
      return false;
    }

    // With Invert, matching objects are deselected instead of selected.
    GDataObject.ElementSelectionStates s = ((GetSelectionOptions() & SelectionOptions.Invert) == SelectionOptions.Invert) ?
      GDataObject.ElementSelectionStates.Unselected :
      GDataObject.ElementSelectionStates.Selected;

    GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.eOptions.eOptions_none, null);
    // The dialog is tied to the cursor so it can step with it, and the using block disposes it
    // when the walk ends.
    using (ProgressDialog progress = new ProgressDialog(MessageResources2.SelectionProgressCaption(), (string)null))
    {
      progress.SetCursor(cursor);
      progress.SetStatusKind(StatusTypes.StatusKind.Generic);
      while (cursor.MoveNext())
      {
        progress.Step(cursor);
        IPointData data = cursor.GetCurrent();

        // Clearing each object before its test means, without Invert, that only objects matched in
        // this pass end up selected.
        if ((GetSelectionOptions() & SelectionOptions.ClearSelection) == SelectionOptions.ClearSelection)
        {
          // remove selection
          cursor.Select(GDataObject.ElementSelectionStates.Unselected, ObjectFlags.NoNotify);
        }

        // The lookup asks only for the id, matching this object's id in the secondary source.
        DataRequest request = new DataRequest();
        request.SetPointId(data.GetId());
        request.SetDrawFlags(DrawFlags.IdOnly);
        GetSecondarySource().FindMatchesAuto(request);

        if (request.IsFound())
        {
          if (GetSelectionMode() == SelectionMode.MatchFound)
          {
            cursor.Select(s, ObjectFlags.NoNotify);
          }
          else if (GetSelectionMode() == SelectionMode.MatchSelected && request.GetMatchCount() == 1 && request.GetMatches()[0].GetCurrent().IsSelected)
          {
            cursor.Select(s, ObjectFlags.NoNotify);
          }
        }
        else if (GetSelectionMode() == SelectionMode.MatchMissing)
        {
          cursor.Select(s, ObjectFlags.NoNotify);
        }
      }
    }
    return true;
  }

  /// <summary>
  /// These modes need deactivated objects included in the cursor walk.
  /// </summary>
  static bool IsTypeWithHiddenCouterpart(SelectionMode li)
  {
    return li == SelectionMode.SelectionSelected || li == SelectionMode.SelectionNotSelected || li == SelectionMode.AttrDeactivated;
  }

  bool SelectByType()
  {
    ObjectFlags flags = ObjectFlags.NoNotify;
    GDataSourceCursor cursor = new GDataSourceCursor(GetPrimarySource(), GDataSourceCursor.eOptions.eOptions_none, null);
    // Adds IncludeDeactivated to the existing search flags rather than replacing them.
    if (IsTypeWithHiddenCouterpart(GetSelectionMode()))
    {
      cursor.SetSearchFlags(cursor.GetSearchFlags() | GDataSourceCursor.SearchFlags.IncludeDeactivated);
    }
    GDataObject.ElementSelectionStates s = ((GetSelectionOptions() & SelectionOptions.Invert) == SelectionOptions.Invert) ?
      GDataObject.ElementSelectionStates.Unselected :
      GDataObject.ElementSelectionStates.Selected;

    while (cursor.MoveNext())
    {
      IPointData data = cursor.GetCurrent();

      if ((GetSelectionOptions() & SelectionOptions.ClearSelection) == SelectionOptions.ClearSelection)
      {
        // remove selection
        cursor.Select(GDataObject.ElementSelectionStates.Unselected, ObjectFlags.NoNotify);
      }

      switch (GetSelectionMode())
      {
      // The three state modes ignore Invert and set the state directly; SelectionToggled flips
      // each object's current state.
      case (SelectionMode.SelectionSelected):
        cursor.Select(GDataObject.ElementSelectionStates.Selected, flags);
        break;
      case (SelectionMode.SelectionNotSelected):
        cursor.Select(GDataObject.ElementSelectionStates.Unselected, flags);
        break;
      case (SelectionMode.SelectionToggled):
        cursor.Select(data.IsSelected ? GDataObject.ElementSelectionStates.Unselected : GDataObject.ElementSelectionStates.Selected, flags);
        break;
      // The attribute modes apply s, so Invert turns them into deselection of objects that have
      // the attribute.
      case (SelectionMode.AttrSuffix):
        if (data.GetId().HasSuffix())
        {
          cursor.Select(s, flags);
        }
        break;
      case (SelectionMode.AttrLocked):
        if (data.HasAttribute(DataObjectAttributes.Locked))
        {
          cursor.Select(s, flags);
        }
        break;
      case (SelectionMode.AttrHighlighted):
        if (data.HasAttribute(DataObjectAttributes.Highlighted))
        {
          cursor.Select(s, flags);
        }
        break;
      case (SelectionMode.AttrAux):
        if (data.HasAttribute(DataObjectAttributes.Auxiliary))
        {
          cursor.Select(s, flags);
        }
        break;
      case (SelectionMode.AttrDeactivated):
        if (data.HasAttribute(DataObjectAttributes.Deactivated))
        {
          cursor.Select(s, flags);
        }
        break;
      case (SelectionMode.AttrStation):
        if (data.HasAttribute(DataObjectAttributes.Station))
        {
          cursor.Select(s, flags);
        }
        break;
      case (SelectionMode.AttrOrientation):
        if (data.HasAttribute(DataObjectAttributes.Orientation))
        {
          cursor.Select(s, flags);
        }
        break;
      }
    }
    return true;
  }

  /// <summary>
  /// Stores the selection of a data source.
  /// </summary>
  public bool SelectDataSource(GDataSource ds)
  {
    if (ds == null)
    {
      return false;
    }

    // Collects the ids of objects carrying the Selected attribute; the result of Save is the
    // method's result.
    SourceSelector selector = new SourceSelector();
    selector.Collect(ds, DataObjectAttributes.Selected);
    return selector.Save();
  }

  /// <summary>
  /// Applies the stored selection to a data source.
  /// </summary>
  public bool SelectDataObjects(GDataSource ds, SelectionOptions options)
  {
    if (ds == null)
    {
      return false;
    }

    SourceSelector selector = new SourceSelector();
    // If nothing can be loaded the method returns false before any recorder or report is created.
    if (!selector.Load())
    {
      return false;
    }

    // The recorder is created and registered in ItemRegistry before BeginRecord, and it receives
    // the missing-object lines and the result table.
    CreateDefault();
    SetReference(new PointRecorder(this));
    ItemRegistry.Upsert(GetReference());
    GetReference().BeginRecord(ResourceStrings8.BrowserSelectionTaskCaption());

    // apply selection
    int hits = 0;
    int miss = 0;

    // Each stored id is looked up, and every match it yields is processed, not just the first.
    foreach (GPntId data in selector.GetIds())
    {
      DataRequest request = new DataRequest();
      request.SetPointId(data);

      if (ds.FindMatchesAuto(request))
      {
        foreach (GDataSourceCursor cursor in request.GetMatches())
        {
          // hits counts only real changes: with Invert only selected matches are deselected,
          // otherwise only unselected matches are selected. For example, three matches of which
          // one is already selected add two hits.
          if ((options & SelectionOptions.Invert) != 0)
          {
            if (cursor.IsSelected())
            {
              cursor.Select(GDataObject.ElementSelectionStates.Unselected, ObjectFlags.None);
              ++hits;
            }
          }
          else
          {
            if (!cursor.IsSelected())
            {
              cursor.Select(GDataObject.ElementSelectionStates.Selected, ObjectFlags.None);
              ++hits;
            }
          }
        }
      }
      else
      {
        // Ids with no match count as misses and each writes one formatted line to the recorder.
        ++miss;

        GetReference().WriteRaw(String.Format(ResourceStrings8.BrowserSelectionObjectMissing(), GeometryFactory.GetDisplayFormatter().Format(data, ValueFormatter.FormatOptions.Long)), ActionMode.None);
      }
    }

    // The blank line separates the list of missing objects from the summary table.
    if (miss > 0)
    {
      GetReference().WriteBlankLines(1);
    }

    // message to user
    TextTable tr = new TextTable();

    // The table has a caption row and a count row, worded for deselection when Invert is set, plus
    // a row for the miss count.
    if ((options & SelectionOptions.Invert) != 0)
    {
      tr.AddEntry(ResourceStrings8.BrowserSelectionResultCaption(), ResourceStrings8.BrowserSelectionObjectsDeselected(), DataType.Unset, CellFlags.None);
      tr.AddEntry(ResourceStrings8.BrowserSelectionNotSelectedResultData(), hits.ToString(), DataType.Unset, CellFlags.None);
    }
    else
    {
      tr.AddEntry(ResourceStrings8.BrowserSelectionResultCaption(), ResourceStrings8.BrowserSelectionObjects(), DataType.Unset, CellFlags.None);
      tr.AddEntry(ResourceStrings8.BrowserSelectionResultData(), hits.ToString(), DataType.Unset, CellFlags.None);
    }
    tr.AddEntry(ResourceStrings8.BrowserSelectionResultCaptionMissing(), miss.ToString(), DataType.Unset, CellFlags.None);

    GetReference().ApplyLayout(tr, FormatOptions.None);
    ReportManager.ShowReportManagerForSource(GetReference());

    return true;
  }

  /// <summary>
  /// Runs the filter.
  /// </summary>
  public bool Execute()
  {
    // With no primary source nothing runs and no change event is raised.
    if (GetPrimarySource() == null)
    {
      return false;
    }

    bool result = true;
    if (GetSelectionMode() == SelectionMode.Custom)
    {
      result = EvaluateSelection();
    }
    else if (GetSelectionMode() == SelectionMode.MatchFound || GetSelectionMode() == SelectionMode.MatchMissing || GetSelectionMode() == SelectionMode.MatchSelected)
    {
      result = SelectByOtherSource();
    }
    else
    {
      result = SelectByType();
    }

    // Raised once after any branch, whatever its result; the cursor loops in this class select
    // with NoNotify.
    EventBus.Raise(NotificationKind.DataSourceSelectionChanged, GetPrimarySource());
    return result;
  }
}

/// <summary>
/// Row data.
/// </summary>
public sealed class SortKey : RecordBase2, IComparable
{
  int rank;
  GPntPrec precision;

  public SortKey() { }

  public int GetRank()
  {
    return rank;
  }

  public void SetRank(int newVal)
  {
    rank = newVal;
  }

  public GPntPrec GetPrecision()
  {
    return precision;
  }

  public void SetPrecision(GPntPrec newVal)
  {
    precision = newVal;
  }

  /// <summary>
  /// Ordering uses only the precision's character form; rank plays no part. A non-SortKey argument
  /// is logged and compares as greater, returning 1.
  /// </summary>
  public int CompareTo(object obj)
  {
    SortKey other = obj as SortKey;
    if (other == null)
    {
      Logger.Log(CacheDecoder.LookupString(1405769106));
      return 1;
    }
    return GetPrecision().ToCharOrZero().CompareTo(other.GetPrecision().ToCharOrZero());
  }

  /// <summary>
  /// Custom1 shows the rank and Custom2 the precision as text; every other column falls through to
  /// the base row.
  /// </summary>
  public override object GetCellValue(ColumnKind f)
  {
    switch (f)
    {
    case (ColumnKind.Custom1):
      return GetRank().ToString();
    case (ColumnKind.Custom2):
      return GetPrecision().ToText();
    }
    return base.GetCellValue(f);
  }
}
