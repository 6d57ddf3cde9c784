using System;
using Zalsatra.Core.BaseTypes;

/// <summary>
/// One entry of a point-pair list (PointSetDocument): a start point id and an end point id. The merge
/// task stores it as old id -> new id (SetOldId/SetNewId), the list editor and the list file keep one
/// pair a line. A line holds the two ids separated by blanks; Format writes them with one blank
/// between, through the formatter it is given (SaveToFile passes a fixed-width one without units).
/// Lists sort by start point, then by end point.
/// </summary>
public sealed class PointPair : IComparable
{
    /** Pocetna tocka. */
    private GPntId fromPoint = new GPntId();

    /** Krajnja tocka. */
    private GPntId toPoint = new GPntId();

    public GPntId GetFromPoint()
    {
        return fromPoint;
    }

    public void SetFromPoint(GPntId value)
    {
        fromPoint = value;
    }

    public GPntId GetToPoint()
    {
        return toPoint;
    }

    public void SetToPoint(GPntId value)
    {
        toPoint = value;
    }

    /** The merge task's names: the merged point's id is the start, the surviving id the end. */
    public void SetOldId(GPntId value)
    {
        SetFromPoint(value);
    }

    public void SetNewId(GPntId value)
    {
        SetToPoint(value);
    }

    /**
     * Read a pair from one line: two point ids separated by blanks or tabs.
     *
     * @param line Line of the file or the editor.
     * @return True if the line held two valid ids.
     */
    public bool Parse(ColumnDescriptor line)
    {
        if (line == null)
        {
            return false;
        }

        string[] fields = ((string)line).Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (fields.Length != 2)
        {
            return false;
        }

        ValueFormatter formatter = GeometryFactory.GetFormatter();
        GPntId first;
        GPntId second;
        if (!formatter.TryParsePointId(fields[0], out first, ValueFormatter.ParseOptions.PointId)
            || !formatter.TryParsePointId(fields[1], out second, ValueFormatter.ParseOptions.PointId))
        {
            return false;
        }

        SetFromPoint(first);
        SetToPoint(second);
        return true;
    }

    /**
     * Write the pair as one line with the given formatter.
     */
    public string Format(ValueFormatter formatter)
    {
        return formatter.Format(GetFromPoint(), ValueFormatter.FormatOptions.Default)
            + " " + formatter.Format(GetToPoint(), ValueFormatter.FormatOptions.Default);
    }

    /**
     * Write the pair as one line with the program's formatter.
     */
    public string Format()
    {
        return Format(GeometryFactory.GetFormatter());
    }

    public int CompareTo(object obj)
    {
        PointPair other = obj as PointPair;
        if (other == null)
        {
            return 1;
        }

        int result = GPntId.Compare(GetFromPoint(), other.GetFromPoint());
        if (result != 0)
        {
            return result;
        }
        return GPntId.Compare(GetToPoint(), other.GetToPoint());
    }
}
