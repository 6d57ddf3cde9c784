/// <summary>
/// Callback type that takes one bool and returns nothing; any method of that shape can be
/// subscribed.
/// </summary>
public delegate void BoolChangedHandler(bool value);
