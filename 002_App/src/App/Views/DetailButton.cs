using System.Windows.Controls;

namespace App.Views
{
	/// <summary>
	/// The "show detail" button of a list column of kind ColumnKind.Button_ShowDetail
	/// (SelectableListView builds one per row; its Click goes to the panel's OnDialogButtonClick).
	/// Its look is in no source: it is a plain button.
	/// </summary>
	public class DetailButton : Button
	{
	}
}
