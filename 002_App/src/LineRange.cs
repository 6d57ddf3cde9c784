/// <summary>
/// Inclusive row span: Count is end minus start plus one, so start 3 and end 5 gives 3.
/// </summary>
public sealed class LineRange
{
	////////
    private RowIndex start; /// From
    private RowIndex end; /// To
    /////
    public RowIndex GetStart() { return start; }
    public void SetStart(RowIndex value) { start = value; }
    public RowIndex GetEnd() { return end; }
    public void SetEnd(RowIndex value) { end = value; }
    public int Count() { return (int)(GetEnd() - (int)GetStart() + 1); }
}
