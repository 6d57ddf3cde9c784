/*
 * Loads a delimited text file into one string and keeps each cell as an inclusive start and end
 * index into it, so a cell is cut out with Substring only when asked for. Load reads the file with
 * the chosen encoding (code page 1250 unless SetEncoding is called first) and takes the first line
 * as column headers. It then splits each later non-empty line into a row. GetCell, FindRow and
 * IndexOfHeader read that stored state, so their results mean something only after Load returns
 * true.
 */
using Zalsatra.Core.Io;
using System;
using System.Linq;
using System.Text;

public sealed class CsvDocument
{
    private Encoding encoding;
    private string separators;
    private int columnCount;
    private int rowCount;
    /// <summary>
    /// Spans are indexed by row, then column. Rows exclude the header line, and columns missing
    /// from a short line hold an empty span.
    /// </summary>
    private FieldSpan[,] cells;

    private string text;

    /// <summary>
    /// Fixed at 256 slots, the same size as the field buffer Load passes to SplitLine; only the
    /// first GetColumnCount entries belong to the current file.
    /// </summary>
    private readonly string[] headers = new string[256];
    public CsvDocument(string separators)
    {
        SetEncoding(Encoding.GetEncoding(1250));
        SetSeparators(separators);
    }
    public Encoding GetEncoding()
    {
        return encoding;
    }

    public void SetEncoding(Encoding value)
    {
        encoding = value;
    }
    public string GetSeparators()
    {
        return separators;
    }
    public void SetSeparators(string value)
    {
        separators = value;
    }
    public int GetColumnCount()
    {
        return columnCount;
    }

    public void SetColumnCount(int value)
    {
        columnCount = value;
    }
    public int GetRowCount()
    {
        return rowCount;
    }
    public void SetRowCount(int value)
    {
        rowCount = value;
    }
    /// <summary>
    /// Splits one line starting at position into fields and returns how many it found; an empty
    /// line or a position at or past the end gives 0. A double quote toggles a quoted state in
    /// which separators are ignored. Outside that state, a character from the CacheDecoder string
    /// or from GetSeparators ends a field. Example with separator ';' and text a;"b;c": field 0
    /// spans 0..0, field 1 spans 2..6, and stripping the quotes narrows it to 3..5, giving b;c.
    /// </summary>
    private int SplitLine(int position, FieldSpan[] fields)
    {
        int count = 0;
        if (position >= text.Length || text[position] == '\r' || text[position] == '\n')
        {
            return 0;
        }
        fields[count].SetStart(position);
        do
        {
            bool quoted = false;
            // The inner loop ends one field, and the outer loop starts the next with quoted reset;
            // both stop at a line break or the end of text.
            do
            {
                if (text[position] == '"')
                {
                    quoted = !quoted;
                }
                if (!quoted)
                {
                    if (position == text.Length || CacheDecoder.LookupString(1405699715).Contains(text[position]) || GetSeparators().Contains(text[position]))
                    {
                        fields[count].SetEnd(position - 1);
                        position++;
                        count++;
                        fields[count].SetStart(position);
                        break;
                    }
                }
                position++;
            } while (position < text.Length && text[position] != '\r' && text[position] != '\n');
        } while (position < text.Length && text[position] != '\r' && text[position] != '\n');
        fields[count].SetEnd(position - 1);
        // The last field counts only if it holds at least one character, so a trailing separator
        // adds no empty field: the line a; gives a count of 1.
        if (fields[count].GetEnd() >= fields[count].GetStart())
        {
            count++;
        }
        for (int index = 0; index < count; index++)
        {
            // Only a field that starts with a quote is unquoted; its closing quote is trimmed only
            // in that case, and a trailing quote on an unquoted field is kept.
            if (text[fields[index].GetStart()] == '"')
            {
                ref FieldSpan field = ref fields[index];
                int bound = field.GetStart();
                field.SetStart(bound + 1);
                if (text[fields[index].GetEnd()] == '"')
                {
                    ref FieldSpan quotedField = ref fields[index];
                    bound = quotedField.GetEnd();
                    quotedField.SetEnd(bound - 1);
                }
            }
            text.Substring(fields[index].GetStart(), fields[index].GetEnd() - fields[index].GetStart() + 1);
        }
        return count;
    }
    /// <summary>
    /// Reads the slot directly, with no check against GetColumnCount.
    /// </summary>
    public string GetHeader(int column)
    {
        return headers[column];
    }
    /// <summary>
    /// Uses ordinal, case-sensitive comparison over the current columns only; the first match wins,
    /// and -1 means not found.
    /// </summary>
    public int IndexOfHeader(string header)
    {
        for (int column = 0; column < GetColumnCount(); column++)
        {
            if (headers[column] == header)
            {
                return column;
            }
        }
        return -1;
    }
    /// <summary>
    /// Returns the first data row whose cell in the named column equals value exactly, or -1. An
    /// unknown header is logged with the column count and all 256 header slots joined together,
    /// unused slots included.
    /// </summary>
    public int FindRow(string value, string header)
    {
        int column = IndexOfHeader(header);
        if (column < 0)
        {
            string allHeaders = headers.Aggregate((string left, string right) => left + CacheDecoder.LookupString(1405707037) + right);
            Logger.WriteLog(string.Format(CacheDecoder.LookupString(1405691385), header, GetColumnCount(), allHeaders), null);
            return -1;
        }
        for (int row = 0; row < GetRowCount(); row++)
        {
            string cell = GetCell(row, column);
            if (cell != null && cell == value)
            {
                return row;
            }
        }
        return -1;
    }
    /// <summary>
    /// Rows and columns are zero-based, and rows count data lines only. Any index out of range
    /// throws, including the -1 that an unknown header produces in the overload below.
    /// </summary>
    public string GetCell(int row, int column)
    {
        if (row < 0 || row >= GetRowCount() || column < 0 || column >= GetColumnCount())
        {
            throw new Exception(CacheDecoder.LookupString(1405691192));
        }
        return text.Substring(cells[row, column].GetStart(), cells[row, column].GetEnd() - cells[row, column].GetStart() + 1);
    }
    public string GetCell(int row, string header)
    {
        int column = IndexOfHeader(header);
        return GetCell(row, column);
    }
    /// <summary>
    /// Load allocates cells at full size before calling this; the one-row array is created only
    /// when cells is still null.
    /// </summary>
    private void SetCell(int row, int column, FieldSpan span)
    {
        if (cells == null)
        {
            cells = new FieldSpan[1, GetColumnCount()];
        }
        cells[row, column] = span;
    }

    /// <summary>
    /// The header line fixes the column count for the whole file, and any later line with more
    /// fields makes Load fail.
    /// </summary>
    private void SetHeaders(FieldSpan[] fields, int count)
    {
        SetColumnCount(count);
        for (int column = 0; column < count; column++)
        {
            headers[column] = text.Substring(fields[column].GetStart(), fields[column].GetEnd() - fields[column].GetStart() + 1);
        }
    }

    /// <summary>
    /// Returns the index just after the line break that follows start, or -1 when that break ends
    /// the text or there is none. Two consecutive break characters count as one break, so \r\n,
    /// \n\r, \r\r and \n\n are all consumed together. Example: in "a\r\nb" starting from 0 the
    /// result is 3; in "a\r\n" it is -1.
    /// </summary>
    private int NextLineStart(string content, int start)
    {
        int position = start;
        for (; position < content.Length; position++)
        {
            if (content[position] == '\r' || content[position] == '\n')
            {
                position++;
                if (position >= content.Length || content[position] != '\r' && content[position] != '\n')
                {
                    break;
                }
                position++;
                break;
            }
        }
        // Reaching the end of the content means there is no following line.
        if (position >= content.Length)
        {
            position = -1;
        }
        return position;
    }
    /// <summary>
    /// Returns false when separators are blank, when the file cannot be read (after logging and
    /// showing an error), when no line follows the header, or when a data line has more fields than
    /// the header.
    /// </summary>
    public bool Load(GPathName path)
    {
        if (string.IsNullOrWhiteSpace(GetSeparators()))
        {
            Logger.Log(CacheDecoder.LookupString(1405691160));
            return false;
        }
        int next, lineStart, fieldCount, column;
        FieldSpan[] fields = new FieldSpan[256];
        int row, emptyColumn, count;
        try
        {
            text = System.IO.File.ReadAllText(path.GetPath(), GetEncoding());
        }
        catch (Exception ex)
        {
            Logger.Log(CacheDecoder.LookupString(1405691214), ex, Logger.LogOptions.None);
            AppHost.ShowErrorForPath(LogLevel3.Error, LocalizedStrings.ResourceString169(), path, ex, MessageOptions.Exclamation);
            return false;
        }
        SetRowCount(0);
        next = 0;
        // First pass: counts every line but parses only the first, as headers. The count then
        // drops by one for the header line and sizes the cells array.
        do
        {
            lineStart = next;
            if (GetRowCount() == 0)
            {
                int headerCount = SplitLine(lineStart, fields);
                SetHeaders(fields, headerCount);
            }
            count = GetRowCount();
            SetRowCount(count + 1);
            next = NextLineStart(text, lineStart);
        } while (next >= 0);
        count = GetRowCount();
        SetRowCount(count - 1);
        if (GetRowCount() < 1)
        {
            return false;
        }
        cells = new FieldSpan[GetRowCount(), GetColumnCount()];
        // Second pass starts at the line after the header. Empty lines give 0 fields and are
        // skipped, so the final row count can be lower than the allocated one.
        next = NextLineStart(text, 0);
        row = 0;
        do
        {
            lineStart = next;
            next = NextLineStart(text, lineStart);
            fieldCount = SplitLine(lineStart, fields);
            if (fieldCount > 0)
            {
                if (fieldCount > GetColumnCount())
                {
                    Logger.Log(CacheDecoder.LookupString(1405691049));
                    return false;
                }
                for (column = 0; column < Math.Min(fieldCount, GetColumnCount()); column++)
                {
                    SetCell(row, column, fields[column]);
                }
                // Short lines are padded with empty spans, so GetCell returns an empty string for
                // the missing columns.
                if (fieldCount < GetColumnCount())
                {
                    for (emptyColumn = fieldCount; emptyColumn < GetColumnCount(); emptyColumn++)
                    {
                        SetCell(row, emptyColumn, FieldSpan.CreateEmpty());
                    }
                }
                row++;
            }
        } while (next >= 0);
        SetRowCount(row);
        return true;
    }


    /// <summary>
    /// An inclusive character range into text, whose length is end - start + 1.
    /// </summary>
    private struct FieldSpan
    {
        private int start;
        private int end;
        public int GetStart()
        {
            return start;
        }
        public void SetStart(int value)
        {
            start = value;
        }
        public int GetEnd()
        {
            return end;
        }
        public void SetEnd(int value)
        {
            end = value;
        }
        /// <summary>
        /// An end one below the start gives a length of 0, so Substring returns an empty string.
        /// </summary>
        public static FieldSpan CreateEmpty()
        {
            FieldSpan span;
            span = default(FieldSpan);
            span.SetStart(0);
            span.SetEnd(-1);
            return span;
        }
    }
}
