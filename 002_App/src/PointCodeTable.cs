using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Io;

/// <summary>
/// Point code table. Maps point codes to their descriptions.
/// </summary>
public sealed partial class PointCodeTable
{
    private bool isActive;
    private KeyValueItem defaultEntry;
    private KeyValueItem prefixEntry;
    private KeyValueItem separatorEntry;
    private bool groupingEnabled;
    private int groupSize;
    private GPathName sourcePath;

    public PointCodeTable()
    {
    }

    /// <summary>
    /// Shared single-element result of SplitCodeOrEmpty, so callers always get one part to loop
    /// over; callers must not write into it, as every caller receives the same array.
    /// </summary>
    private static string[] numAll = new[] { string.Empty };

    /// <summary>
    /// Indicates that model has a code table and it is
    /// active.
    /// </summary>
    public bool IsActive()
    {
        // Both conditions are needed: an empty table counts as inactive even when the flag is set.
        return HasEntries() && isActive;
    }

    /// <summary>
    /// Set active.
    /// </summary>
    public void SetActive(bool value)
    {
        // Listeners are notified only on a real change, so setting the same value twice raises no
        // event.
        if (isActive != value)
        {
            isActive = value;
            EventBus.Raise(NotificationKind.CodeTableChanged, this);
        }
    }

    /// <summary>
    /// Indicates that model has a code table.
    /// </summary>
    public bool HasEntries()
    {
        return GetEntries().Count > 0;
    }

    /// <summary>
    /// Entry used for codes that are not in the table.
    /// </summary>
    public KeyValueItem GetDefaultEntry()
    {
        return defaultEntry;
    }

    /// <summary>
    /// Set entry used for codes that are not in the table.
    /// </summary>
    public void SetDefaultEntry(KeyValueItem value)
    {
        defaultEntry = value;
    }

    /// <summary>
    /// Code table prefix.
    /// </summary>
    public KeyValueItem GetPrefixEntry()
    {
        return prefixEntry;
    }

    /// <summary>
    /// Set code table prefix.
    /// </summary>
    public void SetPrefixEntry(KeyValueItem value)
    {
        prefixEntry = value;
    }

    /// <summary>
    /// Separator placed between decoded parts.
    /// </summary>
    public KeyValueItem GetSeparatorEntry()
    {
        return separatorEntry;
    }

    /// <summary>
    /// Set separator placed between decoded parts.
    /// </summary>
    public void SetSeparatorEntry(KeyValueItem value)
    {
        separatorEntry = value;
    }

    /// <summary>
    /// Codes are split into groups of equal length.
    /// </summary>
    public bool IsGroupingEnabled()
    {
        return groupingEnabled;
    }

    /// <summary>
    /// Set grouping of codes.
    /// </summary>
    public void SetGroupingEnabled(bool value)
    {
        groupingEnabled = value;
    }

    /// <summary>
    /// Length of one code group.
    /// </summary>
    public int GetGroupSize()
    {
        return groupSize;
    }

    /// <summary>
    /// Set length of one code group.
    /// </summary>
    public void SetGroupSize(int value)
    {
        groupSize = value;
    }

    /// <summary>
    /// Code table file name.
    /// </summary>
    public GPathName GetSourcePath()
    {
        return sourcePath;
    }

    /// <summary>
    /// Set code table file name.
    /// </summary>
    public void SetSourcePath(GPathName value)
    {
        sourcePath = value;
    }

    /// <summary>
    /// List of separators for splitting codes.
    /// </summary>
    public char[] GetSeparatorChars()
    {
        return AppHost.GetUserSettings().GetCodeSettings().GetSeparatorChars();
    }

    /// <summary>
    /// Separator used between code parts.
    /// </summary>
    public string GetSeparator()
    {
        if (AppHost.GetUserSettings().GetCodeSettings().Separator != null)
        {
            return AppHost.GetUserSettings().GetCodeSettings().Separator;
        }
        return CacheDecoder.LookupString(1405707080);
    }

    /// <summary>
    /// Code table item count.
    /// </summary>
    public int GetEntryCount()
    {
        return GetEntries().Count;
    }

    // code table
    private readonly List<KeyValueItem> items = new List<KeyValueItem>();

    /// <summary>
    /// Code table. List of all defined codes.
    /// </summary>
    public List<KeyValueItem> GetEntries()
    {
        return items;
    }

    /// <summary>
    /// Load code table.
    /// </summary>
    public bool LoadFromFile(GPathName codeTableFileName)
    {
        // Reset runs first, so a failed load leaves an empty, inactive table rather than the old
        // one.
        Reset();

        if (!GPathCommonBase.IsValid(codeTableFileName))
        {
            return false;
        }

        ColumnDescriptor itemName, line;
        FileHandle reader = new FileHandle(codeTableFileName);
        try
        {
            if (!reader.Open(FileAccess.Read, FileMode.Open, FileHandle.LogWriterMode.Exclusive))
            {
                AppHost.ShowErrorForPath(
                    LogLevel3.Critical,
                    MessageResources2.myk(),
                    codeTableFileName,
                    null,
                    MessageOptions.Error);

                return false;
            }

            // Read the content.
            KeyValueItem entry;
            int iLine = 0;
            // Line numbers count every line read, including blank and comment lines, so the
            // reported number matches the file.
            while ((line = (ColumnDescriptor)reader.ReadLine()) != null)
            {
                iLine++;
                if (line.IsEmpty() || line.Left(1) == (ColumnDescriptor)CacheDecoder.LookupString(1405712768))
                {
                    // Empty string or comment: continue;
                }
                else
                {
                    if (!line.Contains('='))
                    {
                        AppHost.ShowErrorMessage(LogLevel3.Error, LocalizedStrings.ResourceString139(), iLine.ToString(), null, MessageOptions.None);
                        // The first line without '=' stops reading; entries read before it stay
                        // loaded and the table is still marked active.
                        break;
                    }
                    else
                    {
                        // Only the key is trimmed; the text after '=' is stored as it
                        // stands.
                        itemName = line.FieldAt(0, '=').Trim();
                        ColumnDescriptor itemText = line.FieldAt(1, '=');

                        KeyValueItem item = new KeyValueItem();
                        item.SetKey((string)itemName);
                        item.SetValue((string)itemText);
                        entry = item;
                        // Special keys are taken out of the list: one key is skipped entirely, two
                        // keys give the default entry, others give the prefix and separator
                        // entries. Any other key is added as a normal code, duplicates included.
                        if (!itemName.EqualsIgnoreCase((ColumnDescriptor)CacheDecoder.LookupString(1405686222)))
                        {
                            if (itemName.EqualsIgnoreCase((ColumnDescriptor)CacheDecoder.LookupString(1405686211))
                                | itemName.EqualsIgnoreCase((ColumnDescriptor)CacheDecoder.LookupString(1405686225)))
                            {
                                SetDefaultEntry(entry);
                            }
                            else if (itemName.EqualsIgnoreCase((ColumnDescriptor)CacheDecoder.LookupString(1405686048)))
                            {
                                SetPrefixEntry(entry);
                            }
                            else if (itemName.EqualsIgnoreCase((ColumnDescriptor)CacheDecoder.LookupString(1405686069)))
                            {
                                SetSeparatorEntry(entry);
                            }
                            else
                            {
                                GetEntries().Add(entry);
                            }
                        }
                    }
                }
            }

            reader.Close();
        }
        finally
        {
            reader.Dispose();
        }

        // Source path and active flag are set only after the whole file is read, so Reload reuses
        // this path.
        SetSourcePath(codeTableFileName);
        SetActive(true);

        return true;
    }

    /// <summary>
    /// Clear code table.
    /// </summary>
    public bool Reset()
    {
        SetSourcePath(null);
        SetDefaultEntry(null);
        SetPrefixEntry(null);
        SetSeparatorEntry(null);
        SetActive(false);
        GetEntries().Clear();
        // Both events are raised even when SetActive already raised CodeTableChanged, so listeners
        // can see it twice.
        EventBus.Raise(NotificationKind.CodeTableChanged, this);
        EventBus.Raise(NotificationKind.ConfigurationChanged, null);

        return true;
    }

    /// <summary>
    /// Reload code table.
    /// </summary>
    public bool Reload()
    {
        // After Reset the source path is null, so Reload then returns false from the existence
        // check.
        return LoadFromFile(GetSourcePath());
    }

    /// <summary>
    /// Split string to substrings using separators array.
    /// </summary>
    public string[] SplitCode(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
        {
            return new string[0];
        }

        return text.Split(GetSeparatorChars(), StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// Split string to substrings using separators array. Never returns
    /// an empty array.
    /// </summary>
    public string[] SplitCodeOrEmpty(string text)
    {
        if (!string.IsNullOrWhiteSpace(text))
        {
            string[] arOut = text.Split(GetSeparatorChars(), StringSplitOptions.RemoveEmptyEntries);
            if (arOut.Length != 0)
            {
                return arOut;
            }
        }

        // Blank input or input made only of separators gives the shared single-element array
        // instead of an empty one.
        return numAll;
    }

    /// <summary>
    /// Split string to substrings using separators array.
    /// </summary>
    public string[] SplitCode(GPntCode code)
    {
        return SplitCode(code.GetCode());
    }

    /// <summary>
    /// Split string to substrings using separators array.
    /// </summary>
    public string[] SplitCodeOrEmpty(GPntCode code)
    {
        return SplitCodeOrEmpty(code.GetCode());
    }

    /// <summary>
    /// Decode code to description.
    /// </summary>
    public string ComposeCode(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            return string.Empty;
        }

        string result;
        ColumnDescriptor source = (ColumnDescriptor)code.Trim();
        // result starts as the untrimmed input, but every later return path overwrites it.
        result = code;

        string noLabel = string.Empty;
        // Text after the first '|' is a label kept apart from decoding and appended at the end;
        // only the part before '|' is looked up.
        int iBarIndex = source.IndexOfChar('|', ColumnDescriptor.SearchDirection.Forward);
        if (iBarIndex >= 0)
        {
            noLabel = string.Format(CacheDecoder.LookupString(1405686022), source.Substring(iBarIndex + 1, -1));
            source = (ColumnDescriptor)source.GetValue().Substring(0, iBarIndex);
        }

        // With no active table the code is returned unchanged except for the trimming and the
        // moved label.
        if (!IsActive() || GetEntryCount() == 0)
        {
            if (string.IsNullOrEmpty(noLabel))
            {
                result = (string)source;
            }
            else
            {
                result = (string)source + CacheDecoder.LookupString(1405707080) + noLabel;
            }

            return result;
        }

        // This branch handles a source that has no value: the prefix entry with the label is
        // returned, or the label alone.
        if (!source.HasValue())
        {
            if (GetPrefixEntry() != null)
            {
                result = GetPrefixEntry().ToString() + CacheDecoder.LookupString(1405707080) + noLabel;
            }
            else
            {
                result = noLabel;
            }

            return result;
        }

        result = string.Empty;

        // Split all parts from code
        int len = source.CountFields(GetSeparator());
        for (int i = 0; i < len; i++)
        {
            string found = null;
            // Each part is read by index, so the separator string is split again for every part,
            // and each part is matched against the table from the start.
            string code2 = (string)source.FieldAt(i, GetSeparator());
            int n;
            for (n = 0; n < GetEntryCount(); n++)
            {
                // Key matching ignores case and uses the first entry found, so for duplicate keys
                // only the first one counts.
                if (GetEntries()[n].GetKey().Equals(code2, StringComparison.CurrentCultureIgnoreCase))
                {
                    found = GetEntries()[n].GetValue();
                    break;
                }
            }

            // An unknown part becomes the default entry's value, or the part itself when there is
            // no default entry.
            if (found == null)
            {
                if (GetDefaultEntry() != null)
                {
                    found = GetDefaultEntry().GetValue();
                }
                else
                {
                    found = code2;
                }
            }

            // A separator goes in only between two non-empty texts, so an empty description adds
            // no extra separator.
            if (!string.IsNullOrEmpty(found))
            {
                if (!string.IsNullOrEmpty(result))
                {
                    if (GetSeparatorEntry() != null)
                    {
                        result += GetSeparatorEntry().GetValue();
                    }
                    else
                    {
                        result += CacheDecoder.LookupString(1405707080);
                    }
                }
            }

            result += found;
        }

        if (!string.IsNullOrEmpty(noLabel))
        {
            result += CacheDecoder.LookupString(1405707080) + noLabel;
        }

        if (!string.IsNullOrEmpty(result))
        {
            return result;
        }

        // An all-empty result falls back to the default entry's value, then to the trimmed source.
        if (GetDefaultEntry() != null)
        {
            result = GetDefaultEntry().GetValue();
            return result;
        }

        result = (string)source;
        return result;
    }

    /// <summary>
    /// Decode code to description.
    /// </summary>
    public string ComposeCode(GPntCode code)
    {
        return ComposeCode(code.GetText());
    }

    /// <summary>
    /// Decode code to description.
    /// </summary>
    public void ComposeCodeOut(string input, out string output)
    {
        output = ComposeCode(input);
    }

    /// <summary>
    /// Find the code whose description equals <paramref name="text"/>.
    /// </summary>
    public LookupResult LookupEntry(string text, out string code)
    {
        if (text != null)
        {
            text = text.Trim();
        }

        // When inactive the trimmed text comes back as the code, so callers can use it unchanged.
        if (!IsActive())
        {
            code = text;
            return LookupResult.Inactive;
        }

        // Empty text maps to the default entry's key when there is one.
        if (string.IsNullOrEmpty(text))
        {
            if (GetDefaultEntry() != null)
            {
                code = GetDefaultEntry().GetKey();
                return LookupResult.Found;
            }

            code = null;
            return LookupResult.NotFound;
        }

        foreach (KeyValueItem entry in GetEntries())
        {
            // Descriptions are compared without case; the first match wins when descriptions
            // repeat.
            if (entry.GetValue().Equals(text, StringComparison.CurrentCultureIgnoreCase))
            {
                code = entry.GetKey();
                return LookupResult.Found;
            }
        }

        code = text;
        return LookupResult.NotFound;
    }

    /// <summary>
    /// Split code into groups of <see cref="GetGroupSize"/> characters.
    /// </summary>
    public GPntCode GroupCode(GPntCode code)
    {
        if (!IsGroupingEnabled())
        {
            return code;
        }

        if (GetGroupSize() <= 0)
        {
            return code;
        }

        string text = code.GetCode();
        StringBuilder sb = new StringBuilder();
        int pos = 0;
        // Example: "ABCDEFG" with group size 3 and separator "," gives "ABC,DEF,G". Only the first
        // character of the separator is used, and a space when there is none.
        while (pos < text.Length)
        {
            if (pos > 0)
            {
                if (string.IsNullOrEmpty(GetSeparator()))
                {
                    sb.Append(' ');
                }
                else
                {
                    sb.Append(GetSeparator()[0]);
                }
            }

            for (int i = 0; i < GetGroupSize() && pos < text.Length; i++)
            {
                sb.Append(text[pos++]);
            }
        }

        return (GPntCode)sb.ToString();
    }

    /// <summary>
    /// Add <paramref name="part"/> to <paramref name="code"/> unless it is
    /// already there.
    /// </summary>
    public GPntCode JoinCode(string code, string part, JoinMode mode)
    {
        if (string.IsNullOrWhiteSpace(part))
        {
            return (GPntCode)code;
        }

        // A part that is already present leaves the code as it is, so joining twice adds nothing.
        if (HasExactPart((GPntCode)code, part))
        {
            return (GPntCode)code;
        }

        StringBuilder sb;
        if (mode == JoinMode.Prepend)
        {
            sb = new StringBuilder(part);
            if (!string.IsNullOrEmpty(code))
            {
                // With an empty separator setting the parts are joined with nothing between them.
                if (!string.IsNullOrEmpty(GetSeparator()))
                {
                    sb.Append(GetSeparator()[0]);
                }
                sb.Append(code);
            }
        }
        else if (mode == JoinMode.Append)
        {
            sb = new StringBuilder(code);
            if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(GetSeparator()))
            {
                sb.Append(GetSeparator()[0]);
            }
            sb.Append(part);
        }
        else
        {
            // Any other mode drops the old code and keeps only the part.
            sb = new StringBuilder(part);
        }

        return new GPntCode(sb.ToString());
    }

    /// <summary>
    /// Add <paramref name="part"/> to <paramref name="code"/> unless it is
    /// already there.
    /// </summary>
    public GPntCode JoinCode(GPntCode code, string part, JoinMode mode)
    {
        return JoinCode(code.GetCode(), part, mode);
    }

    /// <summary>
    /// Test if any part of <paramref name="full"/> matches the wildcard
    /// <paramref name="pattern"/>.
    /// </summary>
    public bool ContainsPart(GPntCode full, string pattern)
    {
        foreach (string item in SplitCode(full))
        {
            if (StringExtensions.MatchesWildcard(item, pattern))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Test if <paramref name="part"/> is equal to one of the parts of
    /// <paramref name="full"/>.
    /// </summary>
    public bool HasExactPart(GPntCode full, string part)
    {
        string[] arParts = SplitCodeOrEmpty(full);
        foreach (string item in arParts)
        {
            if (part == item)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Test if any part of <paramref name="parts"/> is one of the parts of
    /// <paramref name="full"/>.
    /// </summary>
    public bool ContainsAnyPart(GPntCode full, string parts)
    {
        // An empty code or empty list of parts never matches.
        if (string.IsNullOrWhiteSpace(full.ToString()) || string.IsNullOrWhiteSpace(parts))
        {
            return false;
        }

        foreach (string item in SplitCode(parts))
        {
            if (HasExactPart(full, item))
            {
                return true;
            }
        }

        return false;
    }
}
