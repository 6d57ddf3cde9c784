using System;
using System.Collections.Generic;
using System.IO;
using Zalsatra.Core.Io;

/// <summary>
/// A text file of the program made of sections: a section starts with its name in brackets and
/// runs to the next one. Reading finds a section and hands out its lines one by one; writing adds
/// section heads and lines. A row's key/value pairs are read by the program's TextParser, with its
/// own separators.
/// </summary>
public sealed class IniFile : IDisposable
{
    private readonly string path;
    private List<string> lines;
    private int next;
    private StreamWriter writer;

    public IniFile()
    {
    }

    public IniFile(string path)
    {
        this.path = path;
    }

    public IniFile(GPathName path) : this(path?.GetPathText())
    {
    }

    public IniFile(FileHandle file) : this(file.GetPathName())
    {
    }

    /// <summary>
    /// Write access starts the file anew; read access reads it. False when the file cannot be used.
    /// </summary>
    public bool Open(FileAccess access)
    {
        try
        {
            if ((access & FileAccess.Write) != 0)
            {
                Close();
                writer = new StreamWriter(path, false);
                return true;
            }
            return ReadLines();
        }
        catch (Exception ex)
        {
            Logger.Log(path, ex, Logger.LogOptions.None);
            return false;
        }
    }

    private bool ReadLines()
    {
        if (lines == null)
        {
            if (path == null || !File.Exists(path))
            {
                return false;
            }
            lines = new List<string>(File.ReadAllLines(path));
        }
        return true;
    }

    private static bool IsSectionHead(string line)
    {
        string text = line.Trim();
        return text.Length >= 2 && text[0] == '[' && text[text.Length - 1] == ']';
    }

    private int FindSection(string name)
    {
        if (!ReadLines())
        {
            return -1;
        }
        for (int i = 0; i < lines.Count; i++)
        {
            if (IsSectionHead(lines[i]) && string.Equals(lines[i].Trim().Trim('[', ']').Trim(), name, StringComparison.OrdinalIgnoreCase))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Places the reader on the first line of the section; false when the file has no such section.
    /// </summary>
    public bool HasSection(string name)
    {
        int index = FindSection(name);
        if (index < 0)
        {
            return false;
        }
        next = index + 1;
        return true;
    }

    /// <summary>
    /// The next line of the current section, null at the next section head or at the end.
    /// </summary>
    public string ReadNextLine()
    {
        if (lines == null || next >= lines.Count || IsSectionHead(lines[next]))
        {
            return null;
        }
        return lines[next++];
    }

    /// <summary>
    /// The value of the key's 'key=value' line in the section, or the default.
    /// </summary>
    public string FindValue(string section, string key, string defaultValue)
    {
        if (HasSection(section))
        {
            string line;
            while ((line = ReadNextLine()) != null)
            {
                int equals = line.IndexOf('=');
                if (equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(equals + 1).Trim();
                }
            }
        }
        return defaultValue;
    }

    public void WriteSection(string name)
    {
        writer.WriteLine("[" + name + "]");
    }

    public void WriteLine(string text)
    {
        writer.WriteLine(text);
    }

    public void WriteLine(string key, string value)
    {
        writer.WriteLine(key + "=" + value);
    }

    /// <summary>
    /// Writes one key's value into a section of a settings file, keeping its other lines (the
    /// section is added when missing); a file in use is tried again a few times.
    /// </summary>
    public bool CopyWithRetry(string section, string key, string value, string path)
    {
        for (int attempt = 0; ; attempt++)
        {
            try
            {
                return FileOps.WriteIniString(section, key, value, path);
            }
            catch (IOException) when (attempt < 5)
            {
                System.Threading.Thread.Sleep(100);
            }
        }
    }

    public void Close()
    {
        if (writer != null)
        {
            writer.Dispose();
            writer = null;
        }
    }

    public void Dispose()
    {
        Close();
    }

    /// <summary>
    /// The key/value pairs of a row as the program's TextParser splits them; a bare word counts as
    /// the value of the default key when one is given.
    /// </summary>
    public static ParameterBag ParseRow(string line, string defaultKey)
    {
        ParameterBag values = new ParameterBag();
        TextParser parser = new TextParser(line);
        foreach (DisplayName pair in parser.GetPairs())
        {
            if (string.IsNullOrEmpty(pair.GetDetail()) && !string.IsNullOrEmpty(defaultKey))
            {
                values.Add(defaultKey, pair.GetBaseName());
            }
            else
            {
                values.Add(pair.GetBaseName(), pair.GetDetail());
            }
        }
        return values;
    }
}
