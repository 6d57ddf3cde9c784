/// <summary>
/// A wait cursor for the length of a job: `using (new ExecutionScope())` shows it and puts the
/// cursor before it back on Dispose (WaitCursorScope with CursorKind.Wait).
/// </summary>
public sealed class ExecutionScope : WaitCursorScope
{
    public ExecutionScope() : base(WaitCursorScope.CursorKind.Wait)
    {
    }
}
