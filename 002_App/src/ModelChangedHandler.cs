/// <summary>
/// Event callback that receives the sender and the CellLocator of the change.
/// </summary>
public delegate void ModelChangedHandler(object sender, CellLocator location);
