/// <summary>
/// Counts of the points read by an import (MeasurementAccumulator.RecordPoint): all points, those
/// with and without a height, with and without a valid code, and the empty rows met on the way.
/// </summary>
public sealed class CoordinateCounters
{
    private int total;
    private int withHeight;
    private int withoutHeight;
    private int coded;
    private int uncoded;
    private int emptyRowCount;
    private readonly CoordinateBounds bounds = new CoordinateBounds();

    public int GetTotal()
    {
        return total;
    }

    public void SetTotal(int value)
    {
        total = value;
    }

    public int GetWithHeight()
    {
        return withHeight;
    }

    public void SetWithHeight(int value)
    {
        withHeight = value;
    }

    public int GetWithoutHeight()
    {
        return withoutHeight;
    }

    public void SetWithoutHeight(int value)
    {
        withoutHeight = value;
    }

    public int GetCoded()
    {
        return coded;
    }

    public void SetCoded(int value)
    {
        coded = value;
    }

    public int GetUncoded()
    {
        return uncoded;
    }

    public void SetUncoded(int value)
    {
        uncoded = value;
    }

    public int GetEmptyRowCount()
    {
        return emptyRowCount;
    }

    public void SetEmptyRowCount(int value)
    {
        emptyRowCount = value;
    }

    internal CoordinateBounds GetBounds()
    {
        return bounds;
    }
}
