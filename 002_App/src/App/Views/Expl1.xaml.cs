/*
 * Lists the records of the current project's source in a grid so the user can pick one whose id is
 * passed to ChangeDatabase. The constructor chooses the id to preselect, builds grid columns from
 * the source's static fields, opens a reader and loads every row, selecting the row whose key
 * column matches. Activating a row posts Ok. ValidateSelection stores the chosen row's id as the
 * last used one in user settings before calling ChangeDatabase. RowView maps grid column indices
 * to the underlying field values.
 */
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
	public sealed partial class RecordSelectDialog : DialogBase
	{
		private readonly string title = CacheDecoder.LookupString(1405736482);
		private readonly string code = CacheDecoder.LookupString(1405736453);
		/// <summary>
		/// Field layout of the source's named item; both the grid columns and the row display
		/// values are derived from it.
		/// </summary>
		private DateValue table;
		private RowView currentRow;
		/// <summary>
		/// Id to preselect, compared as text against each row's key column.
		/// </summary>
		private string selectedValue;
		private IDataReader reader;
		private ProjectManager projectManager;
		private ItemCollectionView rows = new ItemCollectionView();

		public RecordSelectDialog()
		{
			InitializeComponent();
		}

		public RecordSelectDialog(ProjectManager manager, GDbId recordId) : this()
		{
			projectManager = manager;
			// Without a manager the dialog stays empty: no columns, no reader and no rows are
			// created.
			if (projectManager == null)
			{
				return;
			}
			// A valid id passed in takes priority; otherwise the last id saved in user settings is
			// preselected.
			if (recordId.IsValid())
			{
				SetSelectedValue((string)recordId);
			}
			else
			{
				SetSelectedValue(AppHost.GetUserSettings().GetRecordSettings().LastRecordId);
			}
			table = projectManager.CurrentProject().GetSource().FindNamedItem();
			// A missing named item is only logged, and no columns or rows are created.
			if (table == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405736470));
				return;
			}
			CreateColumns();
			reader = projectManager.GetSession().OpenReader(projectManager, projectManager.CurrentProject().GetSource().FindNamedItem(), null, null, true);
			LoadRows(0);
		}

		public override string Title()
		{
			return title;
		}

		public override string Code()
		{
			return code;
		}

		private RowView GetCurrentRow()
		{
			return currentRow;
		}

		private void SetCurrentRow(RowView value)
		{
			currentRow = value;
		}

		public string GetSelectedValue()
		{
			return selectedValue;
		}

		public void SetSelectedValue(string value)
		{
			selectedValue = value;
		}

		private void CreateColumns()
		{
			GridColumn.BindingMode mode;
			RowCollection collection = new RowCollection();
			rows.SetItems(collection);
			// A zero-width checkbox column with no header comes first, ahead of the field columns.
			rows.GetColumns().Add(new GridColumn(ColumnKind.CheckBox_Enabled, string.Empty, 0, GridColumn.BindingMode.None));
			GridColumn column;
			// Only static fields become columns, each 20 wide and numeric or text by field format.
			// The field whose name equals LookupKeys.LookupKeySix also gets the key flag.
			foreach (ConfigEntry entry in table.GetFields())
			{
				if (entry.IsStatic())
				{
					mode = GridColumn.BindingMode.None;
					if (entry.GetFormat() == FieldDataType.Number)
					{
						mode |= GridColumn.BindingMode.Numeric;
					}
					else
					{
						mode |= GridColumn.BindingMode.Text;
					}
					if (entry.GetName() == LookupKeys.LookupKeySix)
					{
						mode |= GridColumn.BindingMode.Key;
					}
					column = new GridColumn(ColumnKind.Indexed, entry.GetPath(), 20, mode);
					rows.GetColumns().Add(column);
				}
			}
			AttachView(ColumnIds.ControlBinding.Key(), rows);
			// -1 starts the grid with no row selected.
			rows.SetFlagsAndIndex(-1);
		}

		private void LoadRows(int page)
		{
			rows.GetItems().ClearEntries();
			reader.IsEof();
			int i, keyIndex;
			long highest = 0L;
			keyIndex = projectManager.CurrentProject().GetSource().FindNamedItem().IndexOf(LookupKeys.LookupKeyOne);
			RowView row;
			PointRecord5 entry;
			ElementSet record;
			int selected;
			// Reads every element set until the reader returns null; the page argument plays no
			// part here.
			while ((record = reader.GetElements(QueryOptions.None)) != null)
			{
				row = new RowView(projectManager.CurrentProject().GetSource().FindNamedItem());
				row.AllVisible = false;
				row.rowData = record;
				rows.GetItems().InsertEntry(row, -1);
				long value;
				// Tracks the largest key that parses as a long; for example, keys 3, 17 and x give
				// 17.
				if (keyIndex >= 0 && long.TryParse(record.GetItems()[keyIndex].GetText(), out value) && value > highest)
				{
					highest = value;
				}
			}
			// highest never drops below 0, so a blank selection always becomes a number, and with
			// no parseable key it becomes 0.
			if (string.IsNullOrWhiteSpace(GetSelectedValue()) && highest >= 0L)
			{
				SetSelectedValue(highest.ToString());
			}
			selected = -1;
			// The loop does not stop at a match, so the last matching row is the one selected. The
			// result is -1 if no row matches or the key column is missing.
			for (i = 0; i < rows.GetItemCount(); i++)
			{
				entry = rows.GetItems()[i];
				if (keyIndex >= 0 && entry != null && entry.GetHost()[keyIndex] == GetSelectedValue())
				{
					selected = i;
				}
			}
			rows.SetFlagsAndIndex(selected);
		}

		internal override void OnRowsChanged(BuildNode na)
		{
			// Activating a row in the grid confirms the dialog by posting Ok.
			if (na.GetKey() == EventKind.RowActivated && na.GetSource() == ColumnIds.ControlBinding)
			{
				PostEvent(EventKind.Ok);
			}
		}

		internal override ResultCode ValidateSelection(BuildNode na)
		{
			if (GetSelectedIndex(ColumnIds.ControlBinding) >= 0)
			{
				RowView row = rows.CurrentItem as RowView;
				if (row == null)
				{
					return ResultCode.Fail;
				}
				// The last id is stored and announced before switching, so it is kept even when
				// ChangeDatabase fails and the dialog asks to retry.
				AppHost.GetUserSettings().GetRecordSettings().LastRecordId = (string)row.GetRecordId();
				SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetRecordSettings(), null);
				if (projectManager.ChangeDatabase(row.GetRecordId()))
				{
					return ResultCode.Done;
				}
			}
			// No selection and a failed switch both return Retry.
			return ResultCode.Retry;
		}

		internal sealed class ColumnIds : KeyHolderBase
		{
			internal static readonly ControlGroup ControlKey = new ControlGroup(0);
			internal static readonly ControlBinding ControlBinding = new ControlBinding(ControlKey, OperationCode.Control1);
		}

		private sealed class RowView : PointRecord5
		{
			public ElementSet rowData;
			public DateValue columnSet;

			public RowView(DateValue columns)
			{
				columnSet = columns;
			}

			public GDbId GetRecordId()
			{
				// Returns a null id when the row has no data or the columns lack the key field.
				if (rowData != null)
				{
					int index = columnSet.IndexOf(columnSet.GetKeyName());
					if (index >= 0)
					{
						return (GDbId)rowData.GetItems()[index].GetText();
					}
				}
				return (GDbId)null;
			}

			public TextHolder GetCell(int index)
			{
				return rowData[index];
			}

			public TextHolder GetCell(string name)
			{
				int index = columnSet.IndexOf(name);
				return rowData[index];
			}

			public override object ReadValue(int index)
			{
				return GetDisplayValue(index);
			}

			public object GetDisplayValue(int index)
			{
				// Maps a visible column index to a field index by counting only static fields.
				// With fields static A, hidden B and static C, index 1 returns C's text; past the
				// last visible column it returns an empty string.
				int visible = 0;
				for (int i = 0; i < columnSet.GetFields().Count; i++)
				{
					if (columnSet.GetFields()[i].IsStatic())
					{
						if (visible == index)
						{
							return rowData.GetItems()[i].GetText();
						}
						visible++;
					}
				}
				return string.Empty;
			}

			public object GetRawValue(int index)
			{
				// Unlike GetDisplayValue, the index here is a raw field index that counts hidden
				// fields too.
				return rowData.GetItems()[index].GetText();
			}
		}

		private sealed class RowCollection : EntryCollection
		{
			public RowView GetRow(int index)
			{
				// Entries are cast to RowView through object, so an entry of any other type throws
				// InvalidCastException.
				return (RowView)(object)GetEntries()[index];
			}
		}
	}
}
