/*
 * Joins a list of strings with tab characters and keeps the joined text.
 */
using System.Collections.Generic;
using System.Text;

public sealed class TabSeparatedLines
{
    private string joined;

    private List<string> lines = new List<string>();

    public TabSeparatedLines()
    {
    }

    public List<string> GetLines()
    {
        return lines;
    }

    public void SetLines(List<string> value)
    {
        lines = value;
    }

    /// <summary>
    /// Lines joined by tabs; computed once.
    /// </summary>
    public string Join()
    {
        // The cached text is never cleared, so SetLines or list changes after the first call do
        // not show.
        if (joined == null)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string line in GetLines())
            {
                // A tab goes before every line but the first: ["a","b"] gives "a\tb"; an empty
                // list gives "".
                if (builder.Length > 0)
                    builder.Append('\t');
                builder.Append(line);
            }
            joined = builder.ToString();
        }
        return joined;
    }

    public string GetText()
    {
        return Join();
    }
}
