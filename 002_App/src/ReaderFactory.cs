/*
 * Chooses which view object to build for survey events, based on the given reader kind.
 */
using Zalsatra.Core.Observacije;

public static class ReaderFactory
{
    internal static ISurveyEvents CreateReader(EventArgsBase args, ReaderKind kind)
    {
        switch (kind)
        {
            case ReaderKind.Dugonja:
                return new TableView(args);
            case ReaderKind.Tunel:
            // Tunel, and any kind not listed, gets the spreadsheet view.
            default:
                return new SpreadsheetView(args);
        }
    }
}
