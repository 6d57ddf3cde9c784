/*
 * Caches CSV documents read from disk: one per DictionaryKind in an eight-slot array filled lazily
 * by GetIndex, and one shared id-sorted index loaded once by EnsureLoaded. LookupName ensures that
 * index is loaded, finds the row whose id matches and returns one of its cells, or an empty
 * string. ResolveWithPrefix keeps the text after the last colon, parses a number from it and, when
 * a name is found, appends the name to the original value. Reset clears the loaded flag and the
 * per-kind cache so later calls read the files again.
 */
using System;

public static class DataIndexCache
{
    private static readonly CsvDocument _index = new CsvDocument(CacheDecoder.LookupString(1405712421));
    private static bool _isLoaded = false;
    /// <summary>
    /// Slots are indexed by casting DictionaryKind to int, so only kinds with values 0 to 7 fit.
    /// </summary>
    private static CsvDocument[] _inis = new CsvDocument[8];

    public static void Reset()
    {
        // The shared index object is kept; the next EnsureLoaded calls Load on it again.
        _isLoaded = false;
        _inis = new CsvDocument[8];
    }

    /// <summary>
    /// This method gets the loaded document of a dictionary
    /// </summary>
    /// <param name="datFile"> Kind of dictionary</param>
    public static CsvDocument? GetIndex(DictionaryKind datFile)
    {
        // A failed resolve or load leaves the slot null, so each later call tries again.
        if (_inis[(int)datFile] == null)
        {
            //Get the complete path
            Zalsatra.Core.Io.GPathName pathname = PathResolver.ResolvePath(datFile);
            if (pathname is null)
                return null;

            CsvDocument ini = new CsvDocument(CacheDecoder.LookupString(1405712421));
            if (!ini.Load(pathname))
                return null;

            _inis[(int)datFile] = ini;
        }
        return _inis[(int)datFile];
    }

    /// <summary>
    /// Loads the index sorted by id once.
    /// </summary>
    public static bool EnsureLoaded()
    {
        // On a failed load the flag stays false, so each later call retries the load.
        if (_isLoaded)
            return true;

        Zalsatra.Core.Io.GPathName pathname = PathResolver.ResolvePath(DictionaryKind.Ku_SortedById);
        Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405698165), pathname), null);
        if (!_index.Load(pathname))
            return false;

        Logger.WriteLog(CacheDecoder.LookupString(1405698131), null);
        _isLoaded = true;
        return true;
    }

    public static DateTime? GetFirstDate()
    {
        return PathUtil.GetLastWriteTime(PathResolver.ResolvePath(DictionaryKind.Dictionary_First));
    }

    public static string LookupName(string id)
    {
        EnsureLoaded();
        // A row below zero means no match, which gives string.Empty.
        int row = _index.FindRow(id, CacheDecoder.LookupString(1405712517));
        if (row >= 0)
            return _index.GetCell(row, CacheDecoder.LookupString(1405712636));
        return string.Empty;
    }

    public static string LookupName(long id)
    {
        EnsureLoaded();
        // The number is turned into its decimal text, e.g. 42 becomes "42".
        return LookupName(id.ToString());
    }

    public static string ResolveWithPrefix(string value)
    {
        string result = value;
        // The stripped text replaces the value, so the parse below works on the part after the colon.
        value = StripPrefix((ColumnDescriptor)value);
        // Six-character values get a fixed suffix before parsing.
        if (value.Length == 6)
            value += CacheDecoder.LookupString(1405699972);

        Zalsatra.Core.BaseTypes.GNumPrefix prefix;
        if (!string.IsNullOrEmpty(value)
            && GeometryFactory.GetFormatter().TryParsePrefix2(value, out prefix, ValueFormatter.ParseOptions.Lenient | ValueFormatter.ParseOptions.NoValidation))
        {
            string name = LookupName((int)prefix.GetNumber());
            if (!string.IsNullOrWhiteSpace(name))
            {
                // The separator and name go onto the unstripped original value, not onto the
                // stripped text.
                result += CacheDecoder.LookupString(1405699992);
                result += name;
                return result;
            }
        }
        return result;
    }

    public static string StripPrefix(ColumnDescriptor value)
    {
        // Searching from the end makes the last colon count; with no colon the whole value is
        // returned.
        int index = value.IndexOfChar(':', ColumnDescriptor.SearchDirection.Back);
        if (index >= 0)
            return (string)value.Substring(index + 1, -1);
        return (string)value;
    }
}
