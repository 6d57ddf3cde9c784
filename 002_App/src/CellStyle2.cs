/// <summary>
/// The style of a sheet cell as the sheet engine reports it (ISurveyEvents.GetEntryInfo,
/// DiagramControl.GetCellDetail) and a document writer takes it for a border
/// (IDocumentSink.SetBorder). The engine reports none yet (SpreadsheetView gives null), and no
/// caller reads a member of it.
/// </summary>
public sealed class CellStyle2
{
}
