/// <summary>
/// Same signature as ModelChangedHandler and ViewChangedHandler, yet the three delegate types
/// cannot be assigned to one another.
/// </summary>
public delegate void StateChangedHandler(object sender, CellLocator location);
