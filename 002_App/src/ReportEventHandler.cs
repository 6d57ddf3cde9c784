/// <summary>
/// Event callback that takes the sender and RowEventArgs, following the sender and arguments
/// convention.
/// </summary>
public delegate void ReportEventHandler(object sender, RowEventArgs e);
