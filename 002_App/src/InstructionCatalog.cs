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

public static class InstructionCatalog
{
  private static List<ValueDescriptor> catalog;

  private static ValueDescriptor CreateEntry(OkoRule rule, CategoryVersion version, string label)
  {
    ValueDescriptor entry = new ValueDescriptor();
    entry.SetCategory(rule);
    entry.SetValueKind(version);
    entry.SetLabel(label);
    return entry;
  }

  /// <summary>
  /// Builds the rule list lazily on the first call and reuses it afterwards. The check is
  /// unsynchronized, so two threads arriving first could each build a list.
  /// </summary>
  public static List<ValueDescriptor> GetCatalog()
  {
    if (catalog == null)
    {
      catalog = new List<ValueDescriptor>();
      catalog.Add(CreateEntry(OkoRule.OKO_2_5_1_1_b, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405714164)));
      catalog.Add(CreateEntry(OkoRule.OKO_2_5_1_1_c, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405714139)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_2_2_2, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405713978)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_2_3_3, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405713945)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_2_3_4, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405714040)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_2_3_5, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405714015)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_5_1_2_a, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405713854)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_5_1_2_b, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405713823)));
      catalog.Add(CreateEntry(OkoRule.OKO_4_3_5_1_2_c, CategoryVersion.CatInstr_2015, CacheDecoder.LookupString(1405713912)));
      catalog.Add(CreateEntry(OkoRule.CatR_Par75_4, CategoryVersion.CatR_2017, CacheDecoder.LookupString(1405713881)));
    }
    return catalog;
  }

  /// <summary>
  /// Returns the first entry for the rule, or null when the rule is not in the catalog.
  /// </summary>
  public static ValueDescriptor FindByCode(OkoRule code)
  {
    return GetCatalog().Where((ValueDescriptor entry) =>
    {
      return entry.GetCategory() == code;
    }).FirstOrDefault();
  }
}
