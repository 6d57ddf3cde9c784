/// <summary>
/// What a spreadsheet cell is (a number, a list, a combo box, a button) and the events a cell
/// raises (value changed, validate, clicks).
/// </summary>
public enum CellKind
{
	Number,
	List,
	ComboBox,
	Button,
	DataSource,
	ValueChanged,
	Validate,
	Accept,
	Activated,
	ButtonClick,
	CheckChanged,
	Cleared,
	DoubleClick,
	ItemChecked,
	Updated
}
