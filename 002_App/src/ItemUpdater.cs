using System;
using System.Collections.Generic;

/// <summary>
/// The program's runtime information: the errors and warnings the computations meet on single
/// points (a measurement that cannot be used, a locked or missing point, a height that is not
/// computed), each kept as an entry with its text, kind, the tool it came from and the point it
/// concerns. Entries of the current run are live; Commit moves them to the history.
/// </summary>
public static class ItemUpdater
{
    private static readonly List<ReportContext2> entries = new List<ReportContext2>();

    public static List<ReportContext2> GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Empties the runtime information at the start of the program.
    /// </summary>
    public static void Initialize()
    {
        entries.Clear();
    }

    /// <summary>
    /// Stamps an entry as live and now, and keeps it.
    /// </summary>
    public static void Prepare(ReportContext2 context)
    {
        context.SetTimestamp(DateTime.Now);
        context.SetLevel(InfoLevel.Live);
        entries.Add(context);
    }

    /// <summary>
    /// Ends a run: its live entries become history.
    /// </summary>
    public static void Commit()
    {
        foreach (ReportContext2 entry in entries)
        {
            entry.SetLevel(InfoLevel.History);
        }
    }

    /// <summary>
    /// Drops the live entries of a run that is given up.
    /// </summary>
    public static void Reset()
    {
        entries.RemoveAll(entry => entry.GetLevel() == InfoLevel.Live);
    }

    public static void ReportError(string message)
    {
        Add(null, message, null, LogLevel3.Error);
    }

    public static void ReportError(string message, object point)
    {
        Add(null, message, point, LogLevel3.Error);
    }

    public static void ReportError(object source, string message, object point)
    {
        Add(source, message, point, LogLevel3.Error);
    }

    public static void ReportWarning(string message, object point)
    {
        Add(null, message, point, LogLevel3.Warning);
    }

    public static void AddWarning(object source, string message, object point)
    {
        Add(source, message, point, LogLevel3.Warning);
    }

    public static void Report(string message)
    {
        Add(null, message, null, LogLevel3.Information);
    }

    public static void Report(string message, object point)
    {
        Add(null, message, point, LogLevel3.Information);
    }

    public static void Report(object source, string message, object point)
    {
        Add(source, message, point, LogLevel3.Information);
    }

    /// <summary>
    /// A point that is locked against the change that was asked for.
    /// </summary>
    public static void ReportLocked(string message, object point)
    {
        Add(null, message, point, LogLevel3.Warning);
    }

    /// <summary>
    /// A point that a measurement names and that no source holds.
    /// </summary>
    public static void ReportMissingPoint(object point)
    {
        Add(null, nameof(ReportMissingPoint), point, LogLevel3.Error);
    }

    /// <summary>
    /// An entry with its own title (the tool or document it concerns).
    /// </summary>
    public static void AddEntry(string title, string message, LogLevel3 kind)
    {
        ReportContext2 entry = new ReportContext2();
        entry.SetTitle(title);
        entry.SetMessage(message);
        entry.SetKind(kind);
        Prepare(entry);
    }

    private static void Add(object source, string message, object point, LogLevel3 kind)
    {
        ReportContext2 entry = new ReportContext2();
        entry.SetMessage(message);
        entry.SetKind(kind);
        TextElement element = source as TextElement;
        if (element != null)
        {
            entry.SetTitle(element.GetStatusText());
            entry.SetFilter(element.GetStatus());
        }
        if (point != null)
        {
            entry.SetLabel(point.ToString());
        }
        Prepare(entry);
    }
}
