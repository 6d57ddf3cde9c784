/// <summary>
/// Makes the spreadsheet engine of a grid control (BaseParameterControl's constructor): the
/// spreadsheet view over that control.
/// </summary>
public static class EditorFactory
{
    public static ISpreadsheetEditor Create(BaseParameterControl control)
    {
        return new SpreadsheetView(control);
    }
}
