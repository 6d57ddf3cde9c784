using System.Collections.Generic;

/// <summary>
/// The file types of the spreadsheet export (TraverseTablePage's export, the table the
/// SpreadsheetView reads back through its Xlsx provider): one descriptor, held once and handed
/// to the save dialog as a document.
/// </summary>
public static class ServiceHolder
{
    private static List<FieldDescriptor> fileTypes;

    public static ContentDocument GetInstance()
    {
        if (fileTypes == null)
        {
            fileTypes = new List<FieldDescriptor>();
            FieldDescriptor spreadsheet = new FieldDescriptor();
            spreadsheet.SetSegments(new FileExtension[] { (FileExtension)".xlsx" });
            spreadsheet.SetPrefix("Excel");
            fileTypes.Add(spreadsheet);
        }
        return new ContentDocument(fileTypes);
    }
}
