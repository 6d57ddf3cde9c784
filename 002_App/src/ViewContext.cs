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


public sealed class ViewContext : ViewBase3
{
  /// <summary>
  /// An external plug-in that adjusts the data of a view before it is shown
  /// (DataSourceTreeView.BuildContent takes one); nothing is called on it.
  /// </summary>
  public interface Executor
  {
  }

  private BindingDescriptor data;

  private ContentDocument layout;

  private Format format;

  private CursorPhase palette;

  public BindingDescriptor GetData()
  {
    return data;
  }

  public void SetData(BindingDescriptor value)
  {
    data = value;
  }

  public ContentDocument GetLayout()
  {
    return layout;
  }

  public void SetLayout(ContentDocument value)
  {
    layout = value;
  }

  public Format GetFormat()
  {
    return format;
  }

  public void SetFormat(Format value)
  {
    format = value;
  }

  public CursorPhase GetPalette()
  {
    return palette;
  }

  public void SetPalette(CursorPhase value)
  {
    palette = value;
  }

  /// <summary>
  /// The window over which the result of the job is shown: the owner of the program's dialogs.
  /// </summary>
  public Window GetOwnerWindow()
  {
    return MessageDialogs.GetOwnerWindow();
  }

  /// <summary>
  /// The user's export settings, where a document's export options are remembered.
  /// </summary>
  public ExportDataSettings GetSettings()
  {
    return AppHost.GetUserSettings().GetExportSettings();
  }
}
