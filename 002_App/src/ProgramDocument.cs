using System;
using System.Collections.Generic;

/// <summary>
/// Layout of a text line to import (ExportDialog): the separator characters, the reset option and
/// the cells in line order, a gap cell before each value cell. A fixed cell takes as many
/// characters as its count; a delimited cell (count 0) takes the text up to the next separator,
/// separators before it being skipped.
/// </summary>
public sealed class ProgramDocument
{
    private readonly List<ObjectTypeInfo> cells = new List<ObjectTypeInfo>();
    private string line = string.Empty;
    private bool reset;

    /// <summary>
    /// A layout with no cells has never been built.
    /// </summary>
    public bool IsValid()
    {
        return cells.Count > 0;
    }

    public List<ObjectTypeInfo> GetCells()
    {
        return cells;
    }

    public void AddCell(ObjectTypeInfo cell)
    {
        cells.Add(cell);
    }

    /// <summary>
    /// The separator characters.
    /// </summary>
    public string GetLine()
    {
        return line;
    }

    public void SetLine(string value)
    {
        line = value ?? string.Empty;
    }

    public bool GetReset()
    {
        return reset;
    }

    public void SetReset(bool value)
    {
        reset = value;
    }

    /// <summary>
    /// Splits a text line into one part per cell, in cell order; a cell past the end of the line
    /// gets an empty part. With cells gap 2, value 3, gap 0, value delimited and the separator
    /// ' ': "ab123  x y" gives "ab", "123", "", "x".
    /// </summary>
    public string[] SplitLine(string text)
    {
        string[] parts = new string[cells.Count];
        int position = 0;
        for (int i = 0; i < cells.Count; i++)
        {
            ObjectTypeInfo cell = cells[i];
            int start;
            int end;
            if (cell.Count() > 0)
            {
                start = Math.Min(position, text.Length);
                end = Math.Min(position + cell.Count(), text.Length);
            }
            else if (cell.Kind() == LineKind.Delimited)
            {
                start = position;
                while (start < text.Length && line.IndexOf(text[start]) >= 0)
                    start++;
                end = start;
                while (end < text.Length && line.IndexOf(text[end]) < 0)
                    end++;
            }
            else
            {
                start = Math.Min(position, text.Length);
                end = start;
            }
            parts[i] = text.Substring(start, end - start);
            position = end;
        }
        return parts;
    }
}
