/// <summary>
/// Keeps named label format strings in the settings manager, keyed by name under a file name picked
/// by the record format. It also reads further labels through a project file service rooted at a
/// path under the data folder. Listing merges both sources and loading prefers settings, falling
/// back to the file service; saving, deleting and unique naming touch only the settings. Loaded
/// formatters get their flags parsed from the stored string, and saving writes those flags back as
/// markers.
/// </summary>
public static class LabelStorage
{
    public static Zalsatra.Core.Io.GPathName DefaultPathName()
    {
        return AppHost.GetCommands().GetDataFolder().Combine(new PathSegment(CacheDecoder.LookupString(1405715543)));
    }

    public static string GetFileName(RecordFormatter.FormatHost format)
    {
        // Every format other than new_format shares one file name.
        if (format != RecordFormatter.FormatHost.new_format)
        {
            return CacheDecoder.LookupString(1405717409);
        }
        return CacheDecoder.LookupString(1405717388);
    }

    public static IProjectFileService CreateDocument()
    {
        // Instantiates the settings store's own runtime type through its parameterless
        // constructor; that type must implement IProjectFileService for the path to be set.
        IProjectFileService service = System.Activator.CreateInstance(SettingsManager.GetStore().GetType()) as IProjectFileService;
        service.SetProjectPath(DefaultPathName());
        return service;
    }

    public static System.Collections.Generic.List<ListItem> ListStoredItems(RecordFormatter.FormatHost format)
    {
        // Settings keys come first, sorted and disabled, showing their stored value; file-service
        // names follow, enabled, showing their resolved path.
        System.Collections.Generic.List<string> keys = SettingsManager.GetKeys(GetFileName(format));
        keys.Sort();
        System.Collections.Generic.List<ListItem> items = new System.Collections.Generic.List<ListItem>();
        foreach (string key in keys)
        {
            ListItem settingsItem = new ListItem();
            settingsItem.SetEnabled(false);
            settingsItem.SetPrimaryText(key);
            settingsItem.SetSecondaryText(SettingsManager.ReadValue(key, GetFileName(format)));
            ListItem addedSettingsItem = settingsItem;
            items.Add(addedSettingsItem);
        }

        IProjectFileService service = CreateDocument();
        foreach (string name in service.ListNames(GetFileName(format)))
        {
            ListItem fileItem = new ListItem();
            fileItem.SetEnabled(true);
            fileItem.SetPrimaryText(name);
            fileItem.SetSecondaryText(service.ResolvePath(null, name, GetFileName(format)));
            ListItem addedFileItem = fileItem;
            items.Add(addedFileItem);
        }

        return items;
    }

    public static RecordFormatter CreateLabel(string formatString, RecordFormatter.FormatHost format)
    {
        RecordFormatter formatter = new RecordFormatter();
        formatter.SetHost(format);
        formatter.SetFormatString(formatString);
        formatter.ParseFormatFlags();
        return formatter;
    }

    public static RecordFormatter LoadLabel(string name, RecordFormatter.FormatHost format)
    {
        bool fromFile = false;
        string formatString = SettingsManager.ReadValue(name, GetFileName(format));
        if (string.IsNullOrEmpty(formatString))
        {
            // The file service is asked only when the settings value is null or empty; a non-empty
            // result there marks the formatter as pending through SetPendingFlag.
            formatString = CreateDocument().ResolvePath(null, name, GetFileName(format));
            if (!string.IsNullOrEmpty(formatString))
            {
                fromFile = true;
            }
        }

        // A whitespace-only value from either source counts as no label and yields null.
        if (string.IsNullOrWhiteSpace(formatString))
        {
            return null;
        }

        RecordFormatter formatter = CreateLabel(formatString, format);
        formatter.SetHeader(name);
        formatter.SetPendingFlag(fromFile);
        return formatter;
    }

    public static bool SaveLabel(RecordFormatter formatter, RecordFormatter.FormatHost format)
    {
        if (formatter == null)
        {
            return false;
        }

        if (string.IsNullOrWhiteSpace(formatter.GetHeader()))
        {
            return false;
        }

        // Markers follow the opening quote in a fixed order (fixed, zero, reverse, skip, date),
        // and the body comes after them.
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append('"');
        if (formatter.GetFixedFlag())
        {
            builder.Append(CacheDecoder.LookupString(1405717400));
        }

        if (formatter.GetZeroFlag())
        {
            builder.Append(CacheDecoder.LookupString(1405717393));
        }

        if (formatter.GetReverseFlag())
        {
            builder.Append(CacheDecoder.LookupString(1405717482));
        }

        if (formatter.GetSkipFlag())
        {
            builder.Append(CacheDecoder.LookupString(1405717475));
        }

        if (formatter.GetDateFlag())
        {
            builder.Append(CacheDecoder.LookupString(1405717492));
        }

        builder.Append(formatter.GetFormatBody());
        // The opening quote guarantees there is a last character; a body not ending in '\n' gets
        // the looked-up terminator appended.
        if (builder[builder.Length - 1] != '\n')
        {
            builder.Append(CacheDecoder.LookupString(1405699715));
        }

        builder.Append('"');
        // Every occurrence of that terminator, including any inside the body, is replaced with a
        // second looked-up string before the value is written under the header as key.
        builder.Replace(CacheDecoder.LookupString(1405699715), CacheDecoder.LookupString(1405717453));
        SettingsManager.WriteValue(formatter.GetHeader(), GetFileName(format), builder.ToString());
        return true;
    }

    public static bool DeleteLabel(string name, RecordFormatter.FormatHost format)
    {
        SettingsManager.WriteValue(name, GetFileName(format), null);
        return true;
    }

    public static string GetUniqueName(string name, RecordFormatter.FormatHost format)
    {
        string candidate = name;
        // Tries the plain name, then the formatted name with index 2 to 998, and returns the first
        // whose settings value is blank; file-service names are not checked. If all are taken, the
        // index-998 candidate is returned.
        for (int index = 1; index < 999; index++)
        {
            if (index == 1)
            {
                candidate = name;
            }
            else
            {
                candidate = string.Format(CacheDecoder.LookupString(1405693585), name, index);
            }

            if (string.IsNullOrWhiteSpace(SettingsManager.ReadValue(candidate, GetFileName(format))))
            {
                return candidate;
            }
        }

        return candidate;
    }
}
