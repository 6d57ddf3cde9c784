/// <summary>
/// Event callback that receives the sender and the RowContext of the change.
/// </summary>
public delegate void ValueChangedHandler(object sender, RowContext context);
