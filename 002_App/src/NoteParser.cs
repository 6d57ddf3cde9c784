/*
 * Splits a command list into fields and turns each field into a ParsedEntry whose id is the
 * field's position, keeping only the text before any ';' and splitting that at the first space
 * into commands and a name. FindIndex then looks entries up by that name.
 */
using System.Collections.Generic;

internal sealed class NoteParser
{
    private string _Name;
    private string _LibraryList;

    public List<ParsedEntry> Entries = new List<ParsedEntry>();

    public NoteParser()
    {
    }

    public string GetName()
    {
        return _Name;
    }

    public void SetName(string Value)
    {
        _Name = Value;
    }

    private string LibraryList()
    {
        return _LibraryList;
    }

    private void LibraryList(string Value)
    {
        _LibraryList = Value;
    }

    /// <summary>
    /// Returns the id of the first entry whose name matches exactly, or -1 when none does. Ids
    /// restart at 0 on every Parse, so after repeated parses they are not list indexes.
    /// </summary>
    public int FindIndex(string eventName)
    {
        var entry = Entries.Find(evt => evt.GetEventName() == eventName);

        if (entry == null)
        {
            return -1;
        }

        return entry.GetEventId();
    }

    public bool Parse(string comList)
    {
        LibraryList(comList);
        TextParser parser = new TextParser();
        parser.SetWhitespace(CacheDecoder.LookupString(1405712768));
        parser.SplitFields(comList);

        for (var i = 0; i < parser.FieldCount(); i++)
        {
            ParsedEntry entry = new ParsedEntry();
            entry.SetEventId(i);
            ColumnDescriptor evt = (ColumnDescriptor)parser.GetField(i);
            var commentPos = evt.Find(';', ColumnDescriptor.SearchMode.Forward);

            // A ';' at position 0 is not cut, because only positive positions pass this check.
            if (commentPos > 0)
            {
                evt = evt.Left(commentPos);
            }

            var spacePos = evt.Find(' ', ColumnDescriptor.SearchMode.Forward);

            // Text after the first space becomes the name and the part before it the commands;
            // with no space past position 0 the whole field is the commands and the name stays
            // unset.
            if (spacePos > 0)
            {
                entry.SetEventName((string)evt.Mid(spacePos + 1, -1));
                evt = evt.Left(spacePos);
            }

            entry.SetEventCommands((string)evt);
            Entries.Add(entry);
        }

        return true;
    }
}
