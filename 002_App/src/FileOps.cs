using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Operating system helpers: the top-level windows (enumeration, active window, class name and
/// title, through user32) and INI-style settings files (sections of key=value lines, read and
/// written with the semantics of the Win32 profile functions: names match without regard to case,
/// a null value deletes its key and a null key list deletes its section).
/// </summary>
public static class FileOps
{
    public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "EnumWindows")]
    private static extern bool EnumWindowsNative(EnumWindowsProc callback, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
    private static extern IntPtr GetForegroundWindowNative();

    [DllImport("user32.dll", EntryPoint = "IsWindow")]
    private static extern bool IsWindowNative(IntPtr hWnd);

    [DllImport("user32.dll", EntryPoint = "GetClassNameW", CharSet = CharSet.Unicode)]
    private static extern int GetClassNameNative(IntPtr hWnd, StringBuilder text, int count);

    [DllImport("user32.dll", EntryPoint = "GetWindowTextW", CharSet = CharSet.Unicode)]
    private static extern int GetWindowTextNative(IntPtr hWnd, StringBuilder text, int count);

    [DllImport("user32.dll", EntryPoint = "GetWindowTextLengthW", CharSet = CharSet.Unicode)]
    private static extern int GetWindowTextLengthNative(IntPtr hWnd);

    public static bool EnumWindows(EnumWindowsProc callback, IntPtr lParam)
    {
        return EnumWindowsNative(callback, lParam);
    }

    public static IntPtr GetActiveWindowHandle()
    {
        return GetForegroundWindowNative();
    }

    public static bool IsValidHandle(nint handle)
    {
        return handle != 0 && IsWindowNative(handle);
    }

    /// <summary>
    /// Copies the class name of the window into text, at most count - 1 characters, and returns
    /// the number of characters copied.
    /// </summary>
    public static int GetName(nint handle, StringBuilder text, int count)
    {
        return GetClassNameNative(handle, text, count);
    }

    /// <summary>
    /// Copies the title of the window into text, at most count - 1 characters, and returns the
    /// number of characters copied.
    /// </summary>
    public static int GetWindowText(IntPtr handle, StringBuilder text, int count)
    {
        return GetWindowTextNative(handle, text, count);
    }

    public static int GetWindowTextLength(IntPtr handle)
    {
        return GetWindowTextLengthNative(handle);
    }

    /// <summary>
    /// The value of key in section, trimmed, or defaultValue when the file, the section or the key
    /// is missing.
    /// </summary>
    public static string ReadIniString(string section, string key, string defaultValue, string path)
    {
        List<string> lines = ReadLines(path);
        int start = FindSection(lines, section);
        if (start < 0)
        {
            return defaultValue;
        }
        for (int i = start + 1; i < lines.Count && !IsSectionLine(lines[i]); i++)
        {
            if (IsKeyLine(lines[i], key))
            {
                return ValueOf(lines[i]);
            }
        }
        return defaultValue;
    }

    /// <summary>
    /// Sets key in section to value, adding the section and the key as needed. A null value
    /// deletes the key, a null key deletes the whole section.
    /// </summary>
    public static bool WriteIniString(string section, string key, string value, string path)
    {
        List<string> lines = ReadLines(path);
        int start = FindSection(lines, section);
        if (key == null)
        {
            RemoveSection(lines, start);
            WriteLines(path, lines);
            return true;
        }
        if (start < 0)
        {
            if (value == null)
            {
                return true;
            }
            lines.Add("[" + section + "]");
            lines.Add(key + "=" + value);
            WriteLines(path, lines);
            return true;
        }
        int end = start + 1;
        for (; end < lines.Count && !IsSectionLine(lines[end]); end++)
        {
            if (IsKeyLine(lines[end], key))
            {
                if (value == null)
                {
                    lines.RemoveAt(end);
                }
                else
                {
                    lines[end] = key + "=" + value;
                }
                WriteLines(path, lines);
                return true;
            }
        }
        if (value != null)
        {
            lines.Insert(end, key + "=" + value);
            WriteLines(path, lines);
        }
        return true;
    }

    /// <summary>
    /// Copies the key=value lines of section into buffer as UTF-16 text, each line followed by a
    /// NUL and the list by a second NUL, cut to the buffer size; returns the characters copied,
    /// without the final NUL.
    /// </summary>
    public static int ReadIniSection(string section, byte[] buffer, int size, string path)
    {
        List<string> lines = ReadLines(path);
        int start = FindSection(lines, section);
        StringBuilder text = new StringBuilder();
        if (start >= 0)
        {
            for (int i = start + 1; i < lines.Count && !IsSectionLine(lines[i]); i++)
            {
                if (lines[i].Trim().Length > 0 && !lines[i].TrimStart().StartsWith(";", StringComparison.Ordinal))
                {
                    text.Append(lines[i].Trim()).Append('\0');
                }
            }
        }
        text.Append('\0');
        byte[] bytes = Encoding.Unicode.GetBytes(text.ToString());
        int length = Math.Min(Math.Min(bytes.Length, size), buffer.Length);
        Array.Copy(bytes, buffer, length);
        return Math.Max(0, length / 2 - 1);
    }

    /// <summary>
    /// Replaces the lines of section with the NUL-separated key=value lines of content; a null
    /// content deletes the section.
    /// </summary>
    public static bool WriteIniSection(string section, string content, string path)
    {
        List<string> lines = ReadLines(path);
        int start = FindSection(lines, section);
        int at = RemoveSection(lines, start);
        if (content != null)
        {
            List<string> sectionLines = new List<string>();
            sectionLines.Add("[" + section + "]");
            foreach (string line in content.Split('\0'))
            {
                if (line.Length > 0)
                {
                    sectionLines.Add(line);
                }
            }
            lines.InsertRange(at < 0 ? lines.Count : at, sectionLines);
        }
        WriteLines(path, lines);
        return true;
    }

    private static List<string> ReadLines(string path)
    {
        if (!File.Exists(path))
        {
            return new List<string>();
        }
        return new List<string>(File.ReadAllLines(path));
    }

    private static void WriteLines(string path, List<string> lines)
    {
        File.WriteAllLines(path, lines);
    }

    private static bool IsSectionLine(string line)
    {
        string text = line.Trim();
        return text.StartsWith("[", StringComparison.Ordinal) && text.EndsWith("]", StringComparison.Ordinal);
    }

    private static int FindSection(List<string> lines, string section)
    {
        for (int i = 0; i < lines.Count; i++)
        {
            string text = lines[i].Trim();
            if (IsSectionLine(text) && string.Equals(text.Substring(1, text.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Removes the section header and its lines; returns where the section stood, or -1.
    /// </summary>
    private static int RemoveSection(List<string> lines, int start)
    {
        if (start < 0)
        {
            return -1;
        }
        int end = start + 1;
        while (end < lines.Count && !IsSectionLine(lines[end]))
        {
            end++;
        }
        lines.RemoveRange(start, end - start);
        return start;
    }

    private static bool IsKeyLine(string line, string key)
    {
        int equals = line.IndexOf('=');
        return equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase);
    }

    private static string ValueOf(string line)
    {
        return line.Substring(line.IndexOf('=') + 1).Trim();
    }
}
