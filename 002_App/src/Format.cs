/// <summary>
/// The phase of an export a text format is asked to write (ViewContext.GetFormat): the start,
/// the header, one record (data line), the document end, the points block, processing; in a grouped
/// measurement export the station, orientation and detail rows, and a plain (non-measurement) object.
/// </summary>
public enum Format
{
    None = 0,
    Begin,
    Header,
    Record,
    Data = Record,
    Points,
    Processing,
    Document,
    Station,
    Orientation,
    Detail,
    Plain
}
