/// <summary>
/// Where a walk through records stands (ViewContext.GetPalette): at its begin, at the first
/// record, at a record, at the cursor, at its end.
/// </summary>
public enum CursorPhase
{
    Begin = 0,
    First,
    Item,
    Cursor,
    End
}
