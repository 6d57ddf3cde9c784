/// <summary>
/// Where a walk through records stands (ViewContext.GetPalette): ExportService sets Begin, Item and
/// End; the formats read the begin also as First and the end as Cursor.
/// </summary>
public enum CursorPhase
{
    Begin = 0,
    First = Begin,
    Item,
    End,
    Cursor = End
}
