using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

#pragma warning disable


public sealed class GroupCollection
{
  private bool isActive;

  private readonly List<StationGroup> groups = new List<StationGroup>();

  public List<StationGroup> GetGroups()
  {
    return groups;
  }

  public bool GetIsActive()
  {
    return isActive;
  }

  public void SetIsActive(bool value)
  {
    isActive = value;
  }

  /// <summary>
  /// Returns the largest chain count among the groups, or 0 when there are no groups.
  /// </summary>
  public int GetMaxGroupSize()
  {
    int max = 0;
    foreach (StationGroup group in GetGroups())
    {
      if (group.GetGroups().Count > max)
      {
        max = group.GetGroups().Count;
      }
    }
    return max;
  }

  /// <summary>
  /// For every chain, DrawAll runs before the conditional refresh and angle alignment. The group is
  /// averaged only after all its chains are aligned. This always returns true.
  /// </summary>
  public bool ApplyTo(DrawContext context)
  {
    foreach (StationGroup group in GetGroups())
    {
      foreach (MeasureChain chain in group.GetGroups())
      {
        chain.DrawAll(context);
        if (chain.HasSameEndpoints())
        {
          chain.RefreshAll(context);
        }
        chain.AlignAngles(GetIsActive());
      }
      group.AverageAligned(context.GetStationSetup(), context.GetSummaryStoreSet());
    }
    return true;
  }

  /// <summary>
  /// Returns a fixed text when there are no groups. Otherwise it lists station ids separated by
  /// commas, stopping after ten: for 12 groups, ids 0 to 9 are written and then a trailing marker
  /// is appended.
  /// </summary>
  public string Describe()
  {
    if (GetGroups().Count == 0)
    {
      return CacheDecoder.LookupString(1405707029);
    }
    StringBuilder builder = new StringBuilder();
    for (int i = 0; i < GetGroups().Count; i++)
    {
      if (i >= 10)
      {
        builder.Append(CacheDecoder.LookupString(1405702335));
        break;
      }
      if (i > 0)
      {
        builder.Append(',');
      }
      builder.Append(GeometryFactory.GetFormatter().Format(GetGroups()[i].GetStationId(), ValueFormatter.FormatOptions.Short));
    }
    return builder.ToString();
  }
}
