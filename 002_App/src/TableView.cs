/// <summary>
/// The sheet engine of the Dugonja reader kind (ReaderFactory.CreateReader). The sources hold no
/// engine of its own for that kind and nothing in them asks for it, so it is the spreadsheet
/// engine (SpreadsheetView) under that kind's name.
/// </summary>
public sealed class TableView : SpreadsheetView
{
    public TableView(EventArgsBase gui) : base(gui)
    {
    }
}
