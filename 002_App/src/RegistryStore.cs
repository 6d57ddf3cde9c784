/*
 * Reads and writes INI-style settings through FileOps, using projectPath as the project file.
 * ListEntries lists the matching files in a folder, each with a display name read from the file
 * itself. ResolvePath and TryFindFile read and write one key in the project file or in a file
 * named relative to it, ListNames collects the names in a section, and DeleteFile clears a
 * section. SetProjectPath must run before every member except ListEntries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.CompilerServices;

using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

public sealed class RegistryStore : IProjectFileService
{
    /// <summary>
    /// Path used by ToString, ResolvePath, TryFindFile, ListNames and DeleteFile; unset until
    /// SetProjectPath is called.
    /// </summary>
    private Zalsatra.Core.Io.GPathName projectPath;

    public RegistryStore()
    {
    }

    /// <summary>
    /// Section and key that ListEntries reads from each listed file to get its display name.
    /// </summary>
    private static string mappingSection = CacheDecoder.LookupString(1405700709);
    private static string mappingKey = CacheDecoder.LookupString(1405690305);

    public Zalsatra.Core.Io.GPathName GetProjectPath()
    {
        return this.projectPath;
    }

    public void SetProjectPath(Zalsatra.Core.Io.GPathName path)
    {
        this.projectPath = path;
    }

    public override string ToString()
    {
        return this.GetProjectPath().GetFullPath();
    }

    /// <summary>
    ///     Sestaví seznam namapovaných souborů
    /// </summary>
    public System.Collections.Generic.List<ProjectEntry> ListEntries(PathName folder)
    {
        System.Collections.Generic.List<ProjectEntry> x = new System.Collections.Generic.List<ProjectEntry>();
        try
        {
            // Only files matching the CacheDecoder pattern are listed, in the order
            // Directory.GetFiles returns them.
            foreach (var fullPath in Directory.GetFiles(folder.GetFullPath(), CacheDecoder.LookupString(1405691839)))
            {
                ProjectEntry entry = new ProjectEntry();
                entry.SetFilePath(new Zalsatra.Core.Io.GPathName(fullPath));

                // A non-blank value from the file's own INI section becomes the display name;
                // otherwise the bare file name is shown.
                string coveredPath = FileOps.ReadIniString(mappingSection, mappingKey, string.Empty, fullPath);
                if (!string.IsNullOrWhiteSpace(coveredPath))
                {
                    entry.SetDisplayName(coveredPath);
                }
                else
                {
                    entry.SetDisplayName(System.IO.Path.GetFileName(fullPath));
                }
                x.Add(entry);
            }
        }
        catch (Exception ex)
        {
            // Any failure is reported to the user, and the entries gathered before it are still
            // returned, so a failed listing yields a partial or empty list.
            AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString194(), folder.GetFullPath(), ex, MessageOptions.None);
        }
        return x;
    }

    public string ResolvePath(string fileName, string key, string section)
    {
        GPathName filePath = this.GetProjectPath();
        // A non-blank file name is combined with the project path; otherwise the project file
        // itself is read.
        if (!string.IsNullOrWhiteSpace(fileName))
        {
            filePath = PathUtil.CombinePath(GetProjectPath(), new PathSegment(fileName));
        }
        // A sentinel default from CacheDecoder marks an absent key: when the read returns exactly
        // that text the method returns null, so a stored value equal to the sentinel also gives
        // null.
        string text = FileOps.ReadIniString(section, key, CacheDecoder.LookupString(1405691784), filePath.GetFullPath()).ToString();
        if (text != CacheDecoder.LookupString(1405691784))
        {
            return text;
        }
        return null;
    }

    /// <summary>
    /// Writes value under section and key in the chosen file and returns true whenever the write
    /// call returns.
    /// </summary>
    public bool TryFindFile(string fileName, string key, string section, string value)
    {
        GPathName filePath = this.GetProjectPath();
        if (!string.IsNullOrWhiteSpace(fileName))
        {
            filePath = PathUtil.CombinePath(GetProjectPath(), new PathSegment(fileName));
        }
        FileOps.WriteIniString(section, key, value, filePath.GetFullPath());
        return true;
    }

    public System.Collections.Generic.List<string> ListNames(string section)
    {
        const int cnst_delka_param = 20000;
        byte[] buffer = new byte[cnst_delka_param];
        FileOps.ReadIniSection(section, buffer, buffer.Length, GetProjectPath().GetFullPath());

        // The section arrives as UTF-16 text in the 20000-byte buffer, at most 10000 characters,
        // with entries separated by NUL characters; trailing NULs from the unused part are trimmed
        // before splitting.
        var splitted_data = Encoding.Unicode.GetString(buffer).Trim('\0').Split('\0');
        System.Collections.Generic.List<string> ls_groups = new System.Collections.Generic.List<string>();
        foreach (var item in splitted_data)
        {
            if (!string.IsNullOrEmpty(item) &&
                item.Contains(CacheDecoder.LookupString(1405705445)))
            {
                // Keeps the text before the first occurrence of the CacheDecoder separator;
                // entries without it are skipped.
                ls_groups.Add(item.Substring(0, item.IndexOf(CacheDecoder.LookupString(1405705445), StringComparison.Ordinal)));
            }
        }
        return ls_groups;
    }

    public void DeleteFile(string section)
    {
        FileOps.WriteIniSection(section, null, GetProjectPath().GetFullPath());
    }
}
