using System;

/// <summary>
/// Base of the log sinks: the time that the log headers measure from, shared by every sink, and
/// the format their time spans are written in.
/// </summary>
public abstract class ProcessInfoBase
{
    /// <summary>
    /// Time of the previous log header; starts at the time the first sink class is touched.
    /// </summary>
    public static DateTime StartTime = DateTime.Now;

    /// <summary>
    /// Format of the elapsed times in a log header: hours, minutes, seconds and milliseconds.
    /// </summary>
    public static readonly string LookupKey = @"hh\:mm\:ss\.fff";

    /// <summary>
    /// The time the log headers of the sinks measure from (ILogSink).
    /// </summary>
    public DateTime GetStartTime()
    {
        return StartTime;
    }
}
