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

/// <summary>
/// Each override is empty, the options argument is ignored, and GetItemCount always returns 0, so
/// this view always reads as an empty source.
/// </summary>
public sealed class NullModelView : DataSourceView
{
  public NullModelView(GDataSource dataSource, AccessorOptions options = null)
    : base(dataSource)
  {
  }

  public override void Reset()
  {
  }

  public override void OpenSourceDialog()
  {
  }

  public override void OnMessage(TableLayout layout)
  {
  }

  public override int GetItemCount()
  {
    return 0;
  }
}

public static class ReportWindowFactory
{
  /// <summary>
  /// report.hqw() picks between two looked-up strings, and only the second branch appends
  /// PrinterHelper.xxt(); either result goes through PasswordCipher.equ before it is returned.
  /// </summary>
  private static string BuildEncryptedKey(ReportData report)
  {
    string key;
    if (report.hqw())
    {
      key = CacheDecoder.LookupString(1405797330);
    }
    else
    {
      key = CacheDecoder.LookupString(1405797157) + PrinterHelper.xxt();
    }
    return PasswordCipher.equ(key);
  }

  public static ComponentBase OpenReportWindow(ReportData report, IObjectFactory factory)
  {
    WindowInteropHelper interopHelper = new WindowInteropHelper(AppHost.GetMainWindow());
    StringBuilder arguments;
    // The handle is widened to 64 bits before formatting, so the same code serves 32-bit and
    // 64-bit processes.
    string handle = interopHelper.Handle.ToInt64().ToString(CacheDecoder.LookupString(1405707211));
    GPathName exePath = AppHost.GetCommands().GetBaseFolder().Combine(new ResourcePath(CacheDecoder.LookupString(1405708108))).Combine(new PathSegment(CacheDecoder.LookupString(1405797173)));
    string key = BuildEncryptedKey(report);
    arguments = new StringBuilder();
    arguments.Append(CacheDecoder.LookupString(1405797120) + handle);
    arguments.Append(CacheDecoder.LookupString(1405797139) + key);
    // Each container value is placed between its own prefix and one shared closing string, and the
    // same pattern repeats on the lines below.
    arguments.Append(CacheDecoder.LookupString(1405797216) + factory.GetContainer().qhz() + CacheDecoder.LookupString(1405703542));
    arguments.Append(CacheDecoder.LookupString(1405797235) + factory.GetContainer().qib() + CacheDecoder.LookupString(1405703542));
    arguments.Append(CacheDecoder.LookupString(1405797185) + factory.GetContainer().qht() + CacheDecoder.LookupString(1405703542));
    arguments.Append(CacheDecoder.LookupString(1405797202) + factory.GetContainer().qid() + CacheDecoder.LookupString(1405703542));
    arguments.Append(CacheDecoder.LookupString(1405797053));
    arguments.Append(CacheDecoder.LookupString(1405796996) + factory.GetContainer().qhx() + CacheDecoder.LookupString(1405703542));
    arguments.Append(CacheDecoder.LookupString(1405797013) + factory.GetContainer().qih() + CacheDecoder.LookupString(1405703542));
    arguments.Append(string.Format(CacheDecoder.LookupString(1405797117), factory.GetDbId()));
    // A result of zero or less counts as a failed launch, so the caller gets null and no window is
    // created.
    if (ProcessLauncher.RunProcess(exePath, arguments.ToString(), LaunchFlags.None) <= 0)
    {
      return null;
    }
    // Calling Show before collapsing makes WPF create the window, while ShowInTaskbar false and
    // Collapsed keep it out of sight.
    App.Views.ShellView window = new App.Views.ShellView();
    window.ShowInTaskbar = false;
    window.Show();
    window.Visibility = Visibility.Collapsed;
    return window;
  }
}
