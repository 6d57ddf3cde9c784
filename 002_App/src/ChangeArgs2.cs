/// <summary>
/// Where a document or dialog is opened: in the current window, as a child dialog, or in a new
/// window.
/// </summary>
public enum ChangeArgs2
{
	None,
	Default,
	ChildDialog,
	NewWindow
}
