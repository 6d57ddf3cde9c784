/*
 * Logs messages as single lines written to an ITextValidator target, each line prefixed with
 * timing information and, when set, the current thread's name. A writer lock serialises the
 * writes. Every failure, a lock timeout included, is swallowed, so a message can be lost silently.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;

internal sealed class ReportLogger : ProcessInfoBase, ILogSink
{
    private ITextValidator target;
    private ReaderWriterLock writeLock = new ReaderWriterLock();

    public ReportLogger(ITextValidator target)
    {
        SetTarget(target);
    }

    public string GetSource()
    {
        if (target != null)
            return target.GetText();
        return CacheDecoder.LookupString(1405709008);
    }

    private ITextValidator GetTarget()
    {
        return target;
    }

    private void SetTarget(ITextValidator value)
    {
        target = value;
    }

    /// <summary>
    /// The second elapsed value is measured from the shared ProcessInfoBase.StartTime, which this
    /// call then resets, so it is the time since the previous header built by any caller.
    /// </summary>
    public static StringBuilder BuildLogHeader()
    {
        var header = new StringBuilder();
        try
        {
            DateTime now = DateTime.Now;
            DateTime started = Process.GetCurrentProcess().StartTime;
            TimeSpan sinceStart = now - started;
            TimeSpan sinceLast = now - ProcessInfoBase.StartTime;
            header.Append(string.Format(CacheDecoder.LookupString(1405746956),
                sinceStart.ToString(ProcessInfoBase.LookupKey),
                sinceLast.ToString(ProcessInfoBase.LookupKey)));
            ProcessInfoBase.StartTime = now;
        }
        catch
        {
        }
        return header;
    }

    public static void AppendThreadName(StringBuilder builder)
    {
        try
        {
            Thread thread = Thread.CurrentThread;
            if (thread == null)
                return;
            if (!string.IsNullOrWhiteSpace(thread.Name))
                builder.Append(CacheDecoder.LookupString(1405714147) + thread.Name + CacheDecoder.LookupString(1405709803));
        }
        catch
        {
        }
    }

    public void Log(LogLevel2 level, string message, object context = null, Exception exception = null)
    {
        try
        {
            // AcquireWriterLock throws when the lock is not granted within 1000 ms. The outer
            // catch then drops the message, and since the inner try is never entered, no release
            // is attempted.
            writeLock.AcquireWriterLock(1000);
            try
            {
                StringBuilder line = BuildLogHeader();
                AppendThreadName(line);
                line.Append(message);
                GetTarget().WriteLine(line.ToString());
            }
            finally
            {
                writeLock.ReleaseWriterLock();
            }
        }
        catch
        {
        }
    }
}
