/// <summary>
/// Undefined is the default value (0) and selects no scope.
/// </summary>
public enum DataScope
{
	Undefined,
	All,
	Selected,
	Visible
}
