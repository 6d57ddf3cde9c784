/*
 * Acts as a static logging hub. WriteLog formats a message and forwards it to the sink given to
 * SetLogWriter, dropping any failure. Log writes that line, then builds an ErrorReport with the
 * call stack and the two in-memory lists: the newest 10 errors from AddError and the newest 50
 * user messages from AddMessage. It hands the report to ServiceLocator2's provider and, unless
 * Silent is set, shows a message through the reporter given to SetErrorReporter. So both setters
 * need a call before Log is used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal static class Logger
{
	private static ILogSink _LogWriter;
	private static IResolverFactory _ErrorReporter;
	/// <summary>
	/// Holds the heap total from the last LogMemoryUsage call. It starts at 0, so the first report
	/// shows the whole measured heap.
	/// </summary>
	private static long m_nLastGcMemoryByte;
	private static List<LogEntry> _AppLogs = new List<LogEntry>();
	private static List<StampedMessage> _LogUs = new List<StampedMessage>();

	public static ILogSink GetLogWriter()
	{
		return _LogWriter;
	}

	public static void SetLogWriter(ILogSink l)
	{
		_LogWriter = l;
	}

	public static IResolverFactory GetErrorReporter()
	{
		return _ErrorReporter;
	}

	public static void SetErrorReporter(IResolverFactory l)
	{
		_ErrorReporter = l;
	}

	/// <summary>
	/// 返回应用程序日志
	/// </summary>
	private static List<LogEntry> AppLogs()
	{
		return _AppLogs;
	}

	/// <summary>
	/// 返回应用程序日志
	/// </summary>
	private static void AppLogs(List<LogEntry> l)
	{
		_AppLogs = l;
	}

	/// <summary>
	/// 用户日志
	/// </summary>
	private static List<StampedMessage> LogUs()
	{
		return _LogUs;
	}

	/// <summary>
	/// 用户日志
	/// </summary>
	private static void LogUs(List<StampedMessage> l)
	{
		_LogUs = l;
	}

	/// <summary>
	/// 新增一个应用程序日志.(私有)对象
	/// </summary>
	public static void AddError(string l, Exception m)
	{
		// The list is kept newest first with at most 10 items. With 10 present, index 9 (the
		// oldest) is removed and the new item goes in at 0, so the count stays 10.
		if (AppLogs().Count >= 10)
		{
			AppLogs().RemoveAt(AppLogs().Count - 1);
		}
		//begin创建将被添加的项
		var t = new LogEntry();
		t.SetTimestamp(DateTime.Now);
		t.SetCategory(l);
		t.SetException(m);
		var r = t;
		//end创建将被添加的项
		AppLogs().Insert(0, r);
	}

	/// <summary>
	/// 新增一个用户操作日志.(私有)对象
	/// </summary>
	public static void AddMessage(string l)
	{
		// This list works the same way with a cap of 50: the oldest item at the end is dropped
		// before the new one goes in at the front.
		if (LogUs().Count >= 50)
		{
			LogUs().RemoveAt(LogUs().Count - 1);
		}
		//begin创建将被添加的项
		var r = new StampedMessage();
		r.SetTimestamp(DateTime.Now);
		r.SetMessage(l);
		var m = r;
		//end创建将被添加的项
		LogUs().Insert(0, m);
	}

	/// <summary>
	/// 显示快讯消息。
	/// </summary>
	public static DialogResult Report(LogLevel3 l, string m, string r, Exception t, MessageOptions x)
	{
		// Nothing checks for a missing reporter here, so one must be set before any non-silent Log
		// call.
		return GetErrorReporter().ShowMessage(l, m, r, t, x);
	}

	/// <summary>
	/// 主程序日志记录
	/// </summary>
	public static void TraceCaller(LogLevel2 l, string m, object r, Exception t)
	{
		// Does its work only when auto-update is off and the level is VeryHigh or higher.
		if (!DisplayOptions.GetIsAutoUpdate() && l >= LogLevel2.VeryHigh)
		{
			string operateMethod = new StackTrace().GetFrame(3).GetMethod().Name;
			if (r != null)
			{
				string objValue = r.ToString();
			}
		}
	}

	public static void Flush(string l)
	{
	}

	public static void WriteLog(LogLevel2 l, string m, string r, object t, Exception x)
	{
		try
		{
			// Log passes an empty string, which is not null, so its message still goes through
			// string.Format. Braces that do not form valid placeholders throw there, and the catch
			// drops the line.
			if (r != null)
			{
				m = string.Format(m, r);
			}
			GetLogWriter().Log(l, m, t, x);
		}
		catch
		{
		}
	}

	public static void WriteLog(string l, Exception m = null)
	{
		try
		{
			WriteLog(LogLevel2.Common, l, null, null, m);
		}
		catch
		{
		}
	}

	public static void LogMemoryUsage(string l)
	{
		// Passing true makes the runtime collect garbage before measuring. Integer division gives
		// whole megabytes, so a growth of 5,000,000 bytes reports 4, and a shrink gives a negative
		// number.
		long num = System.GC.GetTotalMemory(true);
		long num2 = (num - m_nLastGcMemoryByte) / 1024L / 1024L;
		WriteLog(LogLevel2.Common, string.Format(CacheDecoder.LookupString(1405746890), num2, l), null, null, null);
		// Stored after the write, so the next call measures growth from this point.
		m_nLastGcMemoryByte = num;
	}

	public static bool Assert(bool l, string m, object r)
	{
		// A false condition is logged with default options, which are not silent, so the user sees
		// a message. The condition is returned so the call can sit inside an if.
		if (!l)
		{
			Log(m, r, null, LogOptions.None);
		}
		return l;
	}

	public static void Log(string l)
	{
		Log(l, string.Empty, null, null, LogOptions.None);
	}

	/// <summary>
	/// Monitor(可以是一个方法名,或一个文本描述) 
	/// </summary>
	public static void Log(string l, Exception m, LogOptions r = LogOptions.None)
	{
		Log(l, string.Empty, null, m, r);
	}

	/// <summary>
	/// Monitor(可以是一个方法名,或一个文本描述) 
	/// </summary>
	public static void Log(string l, object m, Exception r = null, LogOptions t = LogOptions.None)
	{
		Log(l, string.Empty, m, r, t);
	}

	public static void Log(string l, string m, object r, Exception t, LogOptions x)
	{
		string text2;
		// The detail text is added between the two lookup strings only when it has non-whitespace
		// content; otherwise the line is the bare category.
		if (!string.IsNullOrWhiteSpace(m))
		{
			text2 = l + CacheDecoder.LookupString(1405746721) + m + CacheDecoder.LookupString(1405694454);
		}
		else
		{
			text2 = l;
		}
		WriteLog(LogLevel2.VeryHigh, text2, string.Empty, r, t);
		// This fallback applies after the log line is written, so it changes only the report's
		// message.
		if (string.IsNullOrEmpty(l))
		{
			l = CacheDecoder.LookupString(1405746747);
		}
		var dmcm = new ErrorReport();
		dmcm.SetCategory(LogLevel2.VeryHigh);
		dmcm.SetMessage(l);
		dmcm.SetDetail(m);
		dmcm.SetPayload(r);
		dmcm.SetError(t);
		dmcm.SetCallStack(new StackTrace(0, true));
		dmcm.SetWarnings(AppLogs());
		dmcm.SetNotes(LogUs());
		var n = dmcm;
		ServiceLocator2.GetProvider().HandleRecord(n, GlobalState.Instance);
		TraceCaller(LogLevel2.VeryHigh, text2, r, t);
		// Tests the Silent bit alone, so other bits added to the flags later do not block the
		// message.
		if ((x & LogOptions.Silent) == LogOptions.None)
		{
			Report(LogLevel3.Exception, text2, m, t, MessageOptions.None);
		}
	}

	public static void LogObject(object l)
	{
		Log(CacheDecoder.LookupString(1405746719), l, null, LogOptions.None);
	}

	public static void LogUnspecified()
	{
		Log(CacheDecoder.LookupString(1405746787));
	}

	[Flags]
	public enum LogOptions
	{
		None = 0,
		Silent = 1
	}
}
