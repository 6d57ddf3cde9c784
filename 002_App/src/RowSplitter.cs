/*
 * Splits a text row on semicolons into fields, each kept as a start index and an inclusive end
 * index. Row must be set before ParseRanges runs, and ParseRanges must run before GetField.
 */
using System.Collections.Generic;

internal sealed class RowSplitter
{
    private string row;
    private int currentIndex;
    private List<CellPosition> ranges = new List<CellPosition>();

    public string Row
    {
        get
        {
            return row;
        }
        set
        {
            row = value;
        }
    }

    public int GetCurrentIndex()
    {
        return currentIndex;
    }

    public void SetCurrentIndex(int value)
    {
        currentIndex = value;
    }

    public string GetRowText()
    {
        return Row;
    }

    /// <summary>
    /// Ranges from any previous call are cleared first, so the fields always reflect the current row.
    /// An empty row gives no fields.
    /// </summary>
    public bool ParseRanges()
    {
        SetCurrentIndex(0);
        ranges.Clear();
        // Column holds a field's start index and Row its inclusive end. For "ab;c", the ';' at 2
        // adds 0–1 and the last character adds 3–3, giving "ab" and "c".
        CellPosition range = default(CellPosition);
        range.SetColumn(0);
        for (int i = 0; i < Row.Length; i++)
        {
            if (Row[i] == ';')
            {
                // Two adjacent semicolons give end = start − 1, a zero-length field. A trailing
                // ';' adds no empty last field.
                range.SetRow(i - 1);
                ranges.Add(range);
                range = default(CellPosition);
                range.SetColumn(i + 1);
            }
            else if (i == Row.Length - 1)
            {
                range.SetRow(i);
                ranges.Add(range);
            }
        }
        return true;
    }

    public string GetField(int index)
    {
        // Out-of-range indexes return null.
        if (index < 0 || index >= ranges.Count)
        {
            return null;
        }
        return Row.Substring(ranges[index].GetColumn(), ranges[index].GetRow() - ranges[index].GetColumn() + 1);
    }
}
