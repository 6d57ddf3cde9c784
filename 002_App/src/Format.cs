/// <summary>
/// The phase of an export a text format is asked to write (ViewContext.GetFormat). ExportService
/// sets only Document (file begin and end), Station, Orientation, Detail (grouped measurement rows)
/// and Plain (one object); the formats read the same phases under other names: the file phase as
/// None, Begin or Header, the object line as Record, Data, Points or Processing.
/// </summary>
public enum Format
{
    Document = 0,
    None = Document,
    Begin = Document,
    Header = Document,
    Station,
    Orientation,
    Detail,
    Plain,
    Record = Plain,
    Data = Plain,
    Points = Plain,
    Processing = Plain
}
