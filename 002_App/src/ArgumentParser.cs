/*
 * Splits a text into name/value pairs with TextParser and turns each pair into a LabelInfo kept in
 * items; the constructor that takes text parses it at once.
 */
using System.Collections.Generic;

public sealed class ArgumentParser
{
    private readonly List<LabelInfo> items = new List<LabelInfo>();
    public ArgumentParser()
    {
    }
    public ArgumentParser(string text)
    {
        Parse(text);
    }
    public List<LabelInfo> GetItems()
    {
        return items;
    }
    /// <summary>
    /// Appends to items without clearing them, so repeated calls accumulate. Only the first pair is
    /// enabled. A non-blank name starting with a character from the looked-up prefix set is marked
    /// visible, loses that character and is lowercased; other names keep their case. A non-empty
    /// value loses enclosing double quotes before its variables are expanded.
    /// </summary>
    public void Parse(string text)
    {
        TextParser parser = new TextParser();
        parser.SetWhitespace(CacheDecoder.LookupString(1405707080));
        parser.SetSeparators(CacheDecoder.LookupString(1405705445));
        parser.Parse(text);
        bool isFirst = true;
        foreach (DisplayName pair in parser.GetPairs())
        {
            string name = pair.GetBaseName();
            LabelInfo label = new LabelInfo();
            label.SetEnabled(isFirst);
            isFirst = false;
            if (!string.IsNullOrWhiteSpace(name) && CacheDecoder.LookupString(1405690852).Contains(name[0]))
            {
                label.SetVisible(true);
                name = name.Substring(1).ToLower();
            }
            string value = pair.GetDetail();
            if (!string.IsNullOrEmpty(value))
            {
                value = parser.ExpandVariables(StringExtensions.TrimEnclosingChar(value, '"'));
            }
            label.SetTitle(name);
            label.SetSubtitle(value);
            GetItems().Add(label);
        }
    }
}
