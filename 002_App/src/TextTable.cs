/*
 * Collects named rows and renders them as aligned plain text. Headings come from AddRow; entries
 * come from the AddEntry overloads, which all end in AddEntryCore after turning longs, booleans
 * and file locators into strings. Format measures every row in a first pass, then builds a
 * composite format string for each row from those widths and looked-up pieces. ToText gives an
 * unaligned form. Format also changes the stored rows, so names, trimmed values and resolved
 * values stay changed after it returns.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zalsatra.Core.BaseTypes;

#pragma warning disable CS1591
public sealed class TextTable
{
    private string myCaption;
    private ValueFormatter myFormatter;
    private readonly List<TableRow> myRows = new List<TableRow>();
    /// <summary>
    /// Default separator from a lookup; ToText and every Format row put it between name and value.
    /// </summary>
    private string mySeparator = CacheDecoder.LookupString(1405699992);

    public TextTable()
    {
    }

    public TextTable(string caption) : this()
    {
        SetCaption(caption);
    }

    #region Setter/Getter funkce
    public string GetCaption()
    {
        return myCaption;
    }

    public void SetCaption(string caption)
    {
        myCaption = caption;
    }

    public List<TableRow> GetRows()
    {
        return myRows;
    }

    /// <summary>
    /// Resolved on first use from the point-recorder configuration and kept for later file-locator
    /// entries.
    /// </summary>
    private ValueFormatter GetFormatter()
    {
        if (myFormatter == null)
        {
            myFormatter = PointRecorder.GetConfiguration().GetDefaultB();
        }
        return myFormatter;
    }

    public string GetSeparator()
    {
        return mySeparator;
    }

    public void SetSeparator(string separator)
    {
        mySeparator = separator;
    }
    #endregion

    public void AddRow(string name, ActionMode mode)
    {
        TableRow row = new TableRow();
        row.SetName(name);
        row.SetDefaultValue(string.Empty);
        // A heading starts with an empty value and the Heading flag. Format uses that flag to
        // replace the separator with spaces and to add an underline.
        row.SetFlags(CellFlags.Heading);
        row.SetSource(mode);
        GetRows().Add(row);
    }

    private void AddEntryCore(string name, string value, DataType dataType, string unit, CellFlags flags)
    {
        TableRow row = new TableRow();
        // Null values become empty so that later trimming and length checks get a string; the unit
        // is stored in the row through SetValue.
        row.SetDefaultValue(value == null ? string.Empty : value);
        row.SetDataType(dataType);
        row.SetValue(unit);
        row.SetFlags(flags);

        // Text after the first '|' becomes a label, so "Area|total" gives the name "Area" and the
        // label "total". A '|' at index 0 keeps the whole string as the name, and "Area|" gives
        // the name "Area" with no label.
        int pos = name.IndexOf('|');
        if (pos > 0)
        {
            row.SetName(name.Substring(0, pos));
            if (pos + 1 < name.Length)
            {
                row.SetLabel(name.Substring(pos + 1));
            }
        }
        else
        {
            row.SetName(name);
        }
        GetRows().Add(row);
    }

    public void AddEntry(string name, string value, CellFlags flags, string unit)
    {
        AddEntryCore(name, value, DataType.Unset, unit, flags);
    }

    public void AddEntry(string name, string value, DataType dataType, CellFlags flags)
    {
        AddEntryCore(name, value, dataType, null, flags);
    }

    public void AddEntry(string name, string value, CellFlags flags)
    {
        AddEntryCore(name, value, DataType.Unset, null, flags);
    }

    public void AddEntry(string name, long value)
    {
        AddEntry(name, value.ToString(), DataType.Unset, CellFlags.None);
    }

    public void AddEntry(string name, bool value)
    {
        // A boolean becomes one of two message resources: 67 for true and 66 for false.
        AddEntry(name, value ? MessageResources.GetMessage67() : MessageResources.GetMessage66(), DataType.Unset, CellFlags.None);
    }

    public void AddEntry(string name, IFileLocator value)
    {
        AddEntry(name, GetFormatter().Format(value), DataType.Unset, CellFlags.None);
    }

    public void AddParsedEntry(string line, CellFlags flags)
    {
        TextParser parser = new TextParser();
        parser.SetWhitespace(CacheDecoder.LookupString(1405698156));
        parser.SplitFields(line);
        // A line must split into exactly two fields, name and value; a line with three fields, for
        // example, is logged and dropped without adding a row.
        if (parser.FieldCount() != 2)
        {
            Logger.Log(CacheDecoder.LookupString(1405767618), line, null, null, Logger.LogOptions.None);
            return;
        }
        AddEntry(parser.GetFields()[0], parser.GetFields()[1], flags);
    }

    public string ToText()
    {
        StringBuilder text = new StringBuilder();
        foreach (TableRow row in GetRows())
        {
            // Rows are appended back to back, each giving only name, separator and raw value.
            text.Append(row.GetName() + GetSeparator() + row.GetDefaultValue());
        }
        return text.ToString();
    }

    public string Format(ValueFormatter formatter, FormatOptions options)
    {
        StringBuilder text = new StringBuilder();
        // Name and value widths start at -1, so any real length, even 0, replaces them. Unit and
        // plain widths start at 0, so unitWidth stays 0 when no row has a bracketed part.
        int nameWidth = -1;
        int unitWidth = 0;
        int valueWidth = -1;
        int formattedWidth = 0;
        bool hasHighlight = false;

        foreach (TableRow row in GetRows())
        {
            if (row.GetName() == null)
            {
                row.SetName(string.Empty);
            }
            if ((row.GetFlags() & CellFlags.HighlightMask) != 0)
            {
                hasHighlight = true;
            }
            if ((row.GetFlags() & CellFlags.TrimStart) != 0)
            {
                row.SetDefaultValue(row.GetDefaultValue().TrimStart());
            }
            if (!string.IsNullOrEmpty(row.GetDefaultValue()) && (row.GetFlags() & CellFlags.Trim) != 0)
            {
                row.SetDefaultValue(row.GetDefaultValue().Trim());
            }
            // ResolveValue runs after trimming, so the lengths measured next reflect the trimmed,
            // resolved row.
            row.ResolveValue(formatter);
            nameWidth = Math.Max(nameWidth, row.GetNameLength());
            unitWidth = Math.Max(unitWidth, row.GetBracketedLength());
            valueWidth = Math.Max(valueWidth, row.GetTotalLength());
            formattedWidth = Math.Max(formattedWidth, row.GetPlainValue().Length);
        }

        // Two extra name columns hold the marker that every row gets once any row is highlighted.
        if (hasHighlight)
        {
            nameWidth += 2;
        }

        foreach (TableRow row in GetRows())
        {
            string separator = GetSeparator();
            if ((row.GetFlags() & CellFlags.HideSeparator) != 0)
            {
                // Headings and rows flagged HideSeparator keep the column position by using spaces
                // of the separator's length.
                separator = new string(' ', GetSeparator().Length);
            }
            if ((row.GetFlags() & CellFlags.Heading) != 0)
            {
                separator = new string(' ', GetSeparator().Length);
                // A heading is preceded by the same looked-up string that ends every row.
                text.Append(CacheDecoder.LookupString(1405699715));
            }

            string unit = string.Empty;
            if (unitWidth > 0)
            {
                // The unit column exists only if some row has a bracketed part. Each part is
                // right-aligned to unitWidth + 1; with unitWidth 4, a 3-character part is padded
                // to 5.
                unit = row.GetBracketedValue().PadLeft(unitWidth + 1);
            }

            string marker = string.Empty;
            if (hasHighlight)
            {
                if ((row.GetFlags() & CellFlags.HighlightMask) != 0)
                {
                    marker = CacheDecoder.LookupString(1405767472);
                }
                else
                {
                    marker = CacheDecoder.LookupString(1405699643);
                }
            }

            // Puts 1 into the pattern in place of the measured name width. NoValuePadding below
            // does the same for values and also trims each value.
            if ((options & FormatOptions.NoNamePadding) != 0)
            {
                nameWidth = 1;
            }

            string value = row.GetDefaultValue();
            if ((options & FormatOptions.NoValuePadding) != 0)
            {
                valueWidth = 1;
                value = value.Trim();
            }

            string valuePart = (row.GetFlags() & CellFlags.TrimStart) != 0
                ? CacheDecoder.LookupString(1405767442)
                : CacheDecoder.LookupString(1405767544);
            // The pattern's arguments are 0 name, 1 value, 2 unit, 3 plain value and 4 marker; the
            // measured widths are inserted as numbers between the looked-up pieces.
            string pattern = CacheDecoder.LookupString(1405767433) + nameWidth.ToString()
                + CacheDecoder.LookupString(1405767455) + separator
                + valuePart + valueWidth.ToString()
                + CacheDecoder.LookupString(1405767524) + formattedWidth.ToString()
                + CacheDecoder.LookupString(1405707117);

            text.Append(string.Format(pattern, row.GetName(), value, unit, row.GetPlainValue(), marker));

            if (!string.IsNullOrEmpty(row.GetLabel()))
            {
                // A label goes after the row text and is closed with ')'.
                text.Append(CacheDecoder.LookupString(1405746721));
                text.Append(row.GetLabel());
                text.Append(')');
            }
            text.Append(CacheDecoder.LookupString(1405699715));

            if ((row.GetFlags() & CellFlags.Heading) != 0)
            {
                // A heading is underlined with one '-' per name character, so "Points" gets six
                // dashes.
                text.Append(new string('-', row.GetName().Length));
                text.Append(CacheDecoder.LookupString(1405699715));
            }
        }
        return text.ToString();
    }
} // of class 'TextTable'
