/// <summary>
/// Callback type for view-change subscriptions on ISurveyEvents, given the sender and a
/// CellLocator.
/// </summary>
public delegate void ViewChangedHandler(object sender, CellLocator location);
