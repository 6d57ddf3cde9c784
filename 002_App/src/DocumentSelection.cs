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


public sealed class DocumentSelection
{
  private Item2 selected;

  private List<Item2> items = new List<Item2>();

  private GroupState options = new GroupState();

  public Item2 GetSelected()
  {
    return selected;
  }

  public void SetSelected(Item2 value)
  {
    selected = value;
  }

  public List<Item2> GetItems()
  {
    return items;
  }

  public void SetItems(List<Item2> value)
  {
    items = value;
  }

  public GroupState GetOptions()
  {
    return options;
  }

  public void SetOptions(GroupState value)
  {
    options = value;
  }
}
