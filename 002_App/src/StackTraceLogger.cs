/*
 * Log sink whose source name comes from a string lookup; Log reads the current frame's method name
 * and the data's text without storing them.
 */
using System;
using System.Diagnostics;

internal sealed class StackTraceLogger : ProcessInfoBase, ILogSink
{
    public string GetSource()
    {
        return CacheDecoder.LookupString(1405747178);
    }

    public void Log(LogLevel2 level, string message, object data = null, Exception error = null)
    {
        _ = new StackTrace().GetFrame(0).GetMethod().Name;
        if (data != null)
        {
            data.ToString();
        }
    }
}
