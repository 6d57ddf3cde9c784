using System;
using System.IO;

/// <summary>
/// The file the program's log is written to: ReportLogger hands it each finished line, which is
/// appended to the file (the folder is created when missing); the file's path names the log.
/// </summary>
internal sealed class LogFileTarget : ITextValidator
{
    private readonly string path;

    public LogFileTarget(string path)
    {
        this.path = path;
    }

    public string GetText()
    {
        return path;
    }

    /// <summary>
    /// A line is written only when it has text.
    /// </summary>
    public bool IsValid(string text)
    {
        return !string.IsNullOrEmpty(text);
    }

    public void WriteLine(string text)
    {
        if (!IsValid(text))
        {
            return;
        }
        string folder = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(folder))
        {
            Directory.CreateDirectory(folder);
        }
        File.AppendAllText(path, text + Environment.NewLine);
    }
}
