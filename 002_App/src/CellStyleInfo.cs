/// <summary>
/// The data style of a sheet cell as the sheet engine reports it (ISurveyEvents.GetEntryData,
/// DiagramControl.GetCellStyle) and a document writer takes it with the cell's colours
/// (IDocumentSink.BindDataRow). The engine reports none yet (SpreadsheetView gives null), and no
/// caller reads a member of it.
/// </summary>
public sealed class CellStyleInfo
{
}
