using System;
using System.IO;
using System.Security;
using System.Text;

/// <summary>
/// Handles the error reports that Logger submits. It stands in for the vendor's error-report
/// service, which is not part of the program: instead of sending a report it appends it, as one
/// XML element with the recent errors and user messages, to a diagnostics file in the temporary
/// folder.
/// </summary>
internal sealed class DiagnosticReporter : IRecordHandler
{
    public DiagnosticReporter()
    {
    }

    /// <summary>
    /// File that the reports are appended to.
    /// </summary>
    public static string GetReportPath()
    {
        return Path.Combine(Path.GetTempPath(), "Zalsatra", "diagnostics.xml");
    }

    /// <summary>
    /// Escapes the five XML special characters; null gives empty text.
    /// </summary>
    public static string EscapeXml(string text)
    {
        if (text == null)
        {
            return string.Empty;
        }
        return SecurityElement.Escape(text);
    }

    public void HandleRecord(ErrorReport report, DeviceSettings settings)
    {
        string path = GetReportPath();
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.AppendAllText(path, Format(report), Encoding.UTF8);
    }

    /// <summary>
    /// One report element: level, message, detail, exception and call stack, then the recent errors
    /// and user messages, newest first as the logger keeps them.
    /// </summary>
    public static string Format(ErrorReport report)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("<report time=\"").Append(DateTime.Now.ToString("s")).Append("\" level=\"").Append(report.GetCategory()).AppendLine("\">");
        builder.Append("  <message>").Append(EscapeXml(report.GetMessage())).AppendLine("</message>");
        builder.Append("  <detail>").Append(EscapeXml(report.GetDetail())).AppendLine("</detail>");
        if (report.GetError() != null)
        {
            builder.Append("  <exception>").Append(EscapeXml(report.GetError().ToString())).AppendLine("</exception>");
        }
        if (report.GetCallStack() != null)
        {
            builder.Append("  <stack>").Append(EscapeXml(report.GetCallStack().ToString())).AppendLine("</stack>");
        }
        if (report.GetWarnings() != null)
        {
            foreach (LogEntry entry in report.GetWarnings())
            {
                builder.Append("  <error>").Append(entry.FormatDetails()).AppendLine("</error>");
            }
        }
        if (report.GetNotes() != null)
        {
            foreach (StampedMessage note in report.GetNotes())
            {
                builder.Append("  <note>").Append(EscapeXml(note.ToLogLine())).AppendLine("</note>");
            }
        }
        builder.AppendLine("</report>");
        return builder.ToString();
    }
}
