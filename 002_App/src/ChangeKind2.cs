/// <summary>
/// Which header a relative cell text goes to (SpreadsheetView.SetRelativeCell): Column writes the
/// header of a column, Derivative the header of a row (BaseParameterControl.LoadRows fills rows so).
/// </summary>
public enum ChangeKind2
{
    Column,
    Derivative,
}
