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


public sealed class DebounceLogger
{
  private int attempts;

  private StringBuilder buffer = new StringBuilder();

  private Timer timer;

  private readonly ServiceContext service;

  public DebounceLogger(ServiceContext service)
  {
    this.service = service;
  }

  public int GetAttempts()
  {
    return attempts;
  }

  public void SetAttempts(int value)
  {
    attempts = value;
  }

  public StringBuilder GetBuffer()
  {
    return buffer;
  }

  public void SetBuffer(StringBuilder value)
  {
    buffer = value;
  }

  public bool HasPending()
  {
    return GetAttempts() > 0;
  }

  /// <summary>
  /// Queues one change and restarts a 300 ms one-shot timer, so a burst of calls produces a single
  /// command after the last call. From the fifth call in a burst on, the buffer is cleared instead
  /// of appended, so the command then carries an empty list while the pending count stays above
  /// zero.
  /// </summary>
  public void Record(GDbId id, RecordKind kind)
  {
    int count = GetAttempts();
    SetAttempts(count + 1);
    // Counting happens before this check, so calls one to four append entries and every later call
    // in the same burst empties the buffer again.
    if (GetAttempts() > 4)
    {
      GetBuffer().Clear();
    }
    else
    {
      // Each entry is written as id, comma, numeric kind, semicolon, so two changes give
      // "id1,k1;id2,k2;".
      GetBuffer().Append(id.ToString());
      GetBuffer().Append(',');
      GetBuffer().Append((int)kind);
      GetBuffer().Append(';');
    }
    // The timer is created once and reused; every later call only pushes its due time forward.
    if (timer == null)
    {
      timer = new Timer(delegate
      {
        // Disables further firings before the work runs. The buffer is read and cleared on the UI
        // thread, not on the timer thread.
        timer.Change(-1, -1);
        if (HasPending())
        {
          AppHost.RunOnUiThread(delegate
          {
            CommandRouter.Execute(string.Format(CacheDecoder.LookupString(1405696810), service.GetHostInfo().GetTableName(), GetBuffer()));
            GetBuffer().Clear();
            // Resetting the count to zero is what makes HasPending false and lets the next burst
            // append entries again.
            SetAttempts(0);
          });
        }
      });
    }
    // A period of zero makes this a single firing 300 ms after the latest call. Each new call
    // restarts the wait.
    timer.Change(300, 0);
  }
}
