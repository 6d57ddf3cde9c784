using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Zalsatra.Core.BaseTypes;
using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

namespace App.Views
{
	public sealed partial class RecordEditor : DialogPanel
	{
		private const int HeaderIdMin = 10000;
		private static List<FieldDescriptor> SaveOptionsList;
		private static List<FieldDescriptor> SaveOptionsListCompact;
		private static List<FieldDescriptor> SaveOptionsListEx;
		private static string gLastIndexName;
		private static bool gLastIndexSortedAsc;
		private ProjectManager _mProject;
		private DateValue _mContentsDefinition;
		private string _mCurrentRecordId;
		private RecordRow _mEditingSafe;
		private int _mEditingSafeIndex;
		private IDataReader _mReader;
		private static PathName gAddInPath;
		private static PathName gHtmlLegendDir;
		private readonly string _mTitle = CacheDecoder.LookupString(1405737929);
		private readonly string _mHelpTopic = CacheDecoder.LookupString(1405736453);
		private readonly ItemCollectionView _mGrid = new ItemCollectionView();

		public RecordEditor()
		{
			InitializeComponent();
		}

		public RecordEditor(ProjectManager project, GDbId initialDataSource) : this()
		{
			_mProject = project;
			if (_mProject == null)
				return;
			if (initialDataSource.IsValid())
				SetCurrentRecordId((string) initialDataSource);
			else
				SetCurrentRecordId(AppHost.GetUserSettings().GetEditorSettings().LastDatabaseId);
			if (!(ResolveElement(CiId_ButtonUnit) is Grid viewContainerGrid))
			{
				Logger.Log(CacheDecoder.LookupString(1405737943), CiId_ButtonUnit, null, Logger.LogOptions.None);
				return;
			}
			_mContentsDefinition = _mProject.CurrentProject().GetSource().FindNamedItem();
			if (_mContentsDefinition == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405736470));
				return;
			}
			BuildGridColumns();
			var elementType = 0;
			foreach (var item in _mContentsDefinition.GetFields())
				if (!item.IsHidden())
					++elementType;
			var mid = (elementType + 1) / 2;
			for (var i = 0; i < mid; ++i)
				viewContainerGrid.RowDefinitions.Add(new RowDefinition
				{
					Height = new GridLength(1.0, GridUnitType.Auto)
				});
			var colIdx = 0;
			var rowIdx = 0;
			for (var elementIndex = 0; elementIndex < _mContentsDefinition.GetFields().Count; ++elementIndex)
			{
				var cell = _mContentsDefinition.GetFields()[elementIndex];
				if (cell.IsHidden())
					continue;
				AddOneItem(elementIndex, cell, viewContainerGrid, rowIdx, colIdx);
				if (++rowIdx < mid) continue;
				rowIdx = 0;
				colIdx = 3;
			}
			FillCombo();
			ReloadRecords();
		}

		private static readonly ControlGroup ControlIdName = new ControlGroup(0);
		private static readonly ControlGroup ControlIdDataSource = new ControlGroup(1);
		private static readonly ControlGroup ControlIdSafe = new ControlGroup(20);

		[Option(Flag = true)]
		private static readonly ControlBinding CiIdOsmList = new ControlBinding(ControlIdDataSource, ControlId.Button1);

		[Option(Flag = true)]
		private static readonly ControlBinding CiIdBtnOsmList = new ControlBinding(ControlIdDataSource, ControlId.Button2);

		private static readonly ControlBinding CiId_ButtonAll = new ControlBinding(ControlIdName, ControlId.Control1);

		private static readonly ControlBinding CiId_ButtonUnit = new ControlBinding(ControlIdDataSource, ControlId.Control1);
		private static readonly ControlBinding CiIdBtnNew = new ControlBinding(ControlIdSafe, ControlId.BtnNew);
		private static readonly ControlBinding CiIdDataSourceInfo = new ControlBinding(ControlIdSafe, ControlId.Button1);
		private static readonly ControlBinding CiIdNewDataSource = new ControlBinding(ControlIdSafe, ControlId.Button2);
		private static readonly ControlBinding CiIdApplyRecord = new ControlBinding(ControlIdSafe, ControlId.Button3);
		private static readonly ControlBinding CiIdMarkDuplication = new ControlBinding(ControlIdSafe, ControlId.Button4);
		private static readonly ControlBinding CiIdDeleteRecord = new ControlBinding(ControlIdSafe, ControlId.BtnRemove);
		private static readonly ControlBinding CiIdLoadFromWb = new ControlBinding(ControlIdSafe, ControlId.Button5);
		private static readonly ControlBinding CiIdLoadFromMetaList = new ControlBinding(ControlIdSafe, ControlId.Button6);
		private static readonly ControlBinding CiIdComposeAutoList = new ControlBinding(ControlIdSafe, ControlId.Button7);
		private static readonly ControlBinding CiIdSaveCurrentIndex = new ControlBinding(ControlIdSafe, ControlId.BtnOk);
		private static readonly BindingSet ButtonDescriptions = new BindingSet(new[]
		{
			new CommandDescriptor(CiIdBtnNew, ResourceStrings6.NewTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(CiIdDataSourceInfo, ResourceStrings6.ResetTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(CiIdNewDataSource, ResourceStrings6.DatabaseTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(CiIdApplyRecord, ResourceStrings6.SelectAllTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(CiIdMarkDuplication, ResourceStrings6.AdjustTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(CiIdDeleteRecord, ResourceStrings6.DeleteTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(CiIdLoadFromWb, ResourceStrings6.MoveTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(CiIdLoadFromMetaList, ResourceStrings6.CopyTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(CiIdComposeAutoList, ResourceStrings6.DatabaseTip(), ToolTipHelper.BindingMode.Default),
			new CommandDescriptor(CiIdSaveCurrentIndex, ResourceStrings6.OkTip(), ToolTipHelper.BindingMode.Default)
		});

		public override string GetTitle()
		{
			return _mTitle;
		}

		public override string GetHelpTopic()
		{
			return _mHelpTopic;
		}

		public override BindingSet GetCommands()
		{
			return ButtonDescriptions;
		}

		public static List<FieldDescriptor> GetExportFilters()
		{
			if (SaveOptionsList == null)
				SaveOptionsList = new List<FieldDescriptor>
				{
					CreateFilter(new[] {(FileExtension) CacheDecoder.LookupString(1405737740)}, ResourceStrings.ResourceText058(), FileKinds.GraphicsDatabaseFile, CacheDecoder.LookupString(1405737735)),
					CreateFilter(new[] {(FileExtension) CacheDecoder.LookupString(1405737829)}, ResourceStrings.ResourceText059(), FileKinds.DatabaseFile, CacheDecoder.LookupString(1405737848))
				};
			return SaveOptionsList;
		}

		public static List<FieldDescriptor> GetImportFilters()
		{
			if (SaveOptionsListCompact == null)
				SaveOptionsListCompact = new List<FieldDescriptor>
				{
					CreateFilter(new[] {(FileExtension) CacheDecoder.LookupString(1405737740), (FileExtension) CacheDecoder.LookupString(1405737829)}, ResourceStrings.ResourceText057(), FileKinds.AnyDatabaseFile, CacheDecoder.LookupString(1405737820))
				};
			return SaveOptionsListCompact;
		}

		public static List<FieldDescriptor> GetSaveFilters()
		{
			if (SaveOptionsListEx == null)
				SaveOptionsListEx = new List<FieldDescriptor>
				{
					CreateFilter(new[] {(FileExtension) CacheDecoder.LookupString(1405737740)}, ResourceStrings.ResourceText058(), FileKinds.GraphicsDatabaseFile, CacheDecoder.LookupString(1405737735)),
					CreateFilter(new[] {(FileExtension) CacheDecoder.LookupString(1405737639)}, ResourceStrings.ResourceText055(), FileKinds.DetachedFile, CacheDecoder.LookupString(1405737658)),
					CreateFilter(new[] {(FileExtension) CacheDecoder.LookupString(1405737829)}, ResourceStrings.ResourceText059(), FileKinds.DatabaseFile, CacheDecoder.LookupString(1405737848)),
					CreateFilter(new[] {(FileExtension) CacheDecoder.LookupString(1405737603)}, ResourceStrings.ResourceText056(), FileKinds.DetachedArchiveFile, CacheDecoder.LookupString(1405737622)),
					CreateFilter(new[] {(FileExtension) CacheDecoder.LookupString(1405737725)}, ResourceStrings.ResourceText060(), FileKinds.AttachedFile, CacheDecoder.LookupString(1405737712))
				};
			return SaveOptionsListEx;
		}

		private static FieldDescriptor CreateFilter(FileExtension[] extensions, string title, UniqueId kind, string description)
		{
			var item = new FieldDescriptor();
			item.SetContentsType(GDataSource.DataContentsTypes.GraphicsDatabase);
			item.SetStyle(FieldDescriptor.ColumnStyle.File);
			item.SetSource(FileCategory.Database);
			item.SetSegments(extensions);
			item.SetPrefix(title);
			item.SetBinding(kind);
			item.SetContent(description);
			return item;
		}

		public string GetCurrentRecordId() => _mCurrentRecordId;

		public void SetCurrentRecordId(string value)
		{
			_mCurrentRecordId = value;
		}

		private int GetCurrentRowIndex() => _mEditingSafeIndex;

		private void SetCurrentRowIndex(int value)
		{
			_mEditingSafeIndex = value;
		}

		public void SelectComboItem(ControlBinding controlId, string value)
		{
			for (int itemCount = GetItems(controlId).Count, itemIndex = 0; itemIndex < itemCount; ++itemIndex)
			{
				if (!(GetItems(controlId)[itemIndex] is KeyValueItem2 gc))
				{
					Logger.Log(CacheDecoder.LookupString(1405737685), GetItems(controlId)[itemIndex], null, Logger.LogOptions.None);
					return;
				}
				if (gc.GetKey() == value)
				{
					SetSelectedIndex(controlId, itemIndex);
					return;
				}
			}
		}

		private ControlBinding GetFieldBinding(string name)
		{
			var itemIndex = _mContentsDefinition.IndexOf(name);
			if (itemIndex >= 0) return new ControlBinding(ControlIdDataSource, (ControlId) (itemIndex + HeaderIdMin));
			return ControlBinding.Unset;
		}

		private static ControlBinding GetFieldBinding(int itemIndex)
		{
			return new ControlBinding(ControlIdDataSource, (ControlId) (itemIndex + HeaderIdMin));
		}

		private bool IsConditionMet(string condition)
		{
			if (_mEditingSafe == null) return false;
			var parser = new TextParser();
			parser.Parse(condition);
			if (parser.GetPairs().Count > 0)
			{
				var name = parser.GetPairs()[0].GetBaseName();
				var expected = parser.GetPairs()[0].GetDetail();
				return ValidateField(name, out var actual) && actual == expected;
			}
			return false;
		}

		private void BuildGridColumns()
		{
			var rows = new RecordRowCollection();
			_mGrid.SetItems(rows);
			_mGrid.GetColumns().Add(new ObjectLinkedNode(ColumnKind.CheckBox_Enabled, string.Empty, 0, GridColumn.BindingMode.None, null));
			foreach (var field in _mContentsDefinition.GetFields())
			{
				if (!field.IsStatic())
					continue;
				var mode = GridColumn.BindingMode.None;
				if (field.GetFormat() == FieldDataType.Integer)
					mode |= GridColumn.BindingMode.AlignRight;
				else
					mode |= GridColumn.BindingMode.AlignLeft;
				if (field.GetName() == LookupKeys.LookupKeySix)
					mode |= GridColumn.BindingMode.Emphasized;
				_mGrid.GetColumns().Add(new ObjectLinkedNode(ColumnKind.Indexed, field.GetPath(), 20, mode, field));
			}
			AttachView(CiId_ButtonAll.Key(), _mGrid);
			_mGrid.SetFlagsAndIndex(-1);
		}

		private void AddOneItem(int elementIndex, ConfigEntry cell, Grid grid, int row, int column)
		{
			var label = new Label {Content = cell.GetPath() + CacheDecoder.LookupString(1405701916)};
			Grid.SetRow(label, row);
			Grid.SetColumn(label, column);
			if (!cell.GetEnabled())
				label.FontWeight = FontWeights.Bold;
			label.HorizontalAlignment = HorizontalAlignment.Right;
			label.Margin = new Thickness(5.0, 0.0, 5.0, 0.0);
			grid.Children.Add(label);
			switch (cell.GetSourceKind())
			{
				case ConfigEntry.SourceKind.Text:
				{
					var textBox = new TextBox();
					Grid.SetRow(textBox, row);
					Grid.SetColumn(textBox, column + 1);
					textBox.SetValue(DialogProperties.DialogGroupIdProperty, ControlIdDataSource.GetNumber());
					textBox.SetValue(DialogProperties.DialogDataTypeProperty, (ControlId) (elementIndex + HeaderIdMin));
					if (cell.GetName() == LookupKeys.LookupKeyTwo)
						grid.Children.Add(CreatePickButton(CiIdOsmList, row, column + 2));
					else if (cell.GetName() == LookupKeys.LookupKeyThree)
						grid.Children.Add(CreatePickButton(CiIdBtnOsmList, row, column + 2));
					else
						Grid.SetColumnSpan(textBox, 2);
					if (cell.IsInternal())
					{
						textBox.IsReadOnly = true;
						textBox.IsReadOnlyCaretVisible = true;
					}
					grid.Children.Add(textBox);
					return;
				}
				case ConfigEntry.SourceKind.List:
				{
					var comboBox = new ComboBox();
					Grid.SetRow(comboBox, row);
					Grid.SetColumn(comboBox, column + 1);
					Grid.SetColumnSpan(comboBox, 2);
					comboBox.SetValue(DialogProperties.DialogGroupIdProperty, ControlIdDataSource.GetNumber());
					comboBox.SetValue(DialogProperties.DialogDataTypeProperty, (ControlId) (elementIndex + HeaderIdMin));
					RegisterBinding(DialogProperties.GetDialogBinding(comboBox), comboBox);
					grid.Children.Add(comboBox);
					return;
				}
				case ConfigEntry.SourceKind.Check:
				{
					var checkBox = new CheckBox();
					Grid.SetRow(checkBox, row);
					Grid.SetColumn(checkBox, column + 1);
					Grid.SetColumnSpan(checkBox, 2);
					checkBox.SetValue(DialogProperties.DialogGroupIdProperty, ControlIdDataSource.GetNumber());
					checkBox.SetValue(DialogProperties.DialogDataTypeProperty, (ControlId) (elementIndex + HeaderIdMin));
					grid.Children.Add(checkBox);
					return;
				}
			}
		}

		private Button CreatePickButton(ControlBinding binding, int row, int column)
		{
			var button = new Button {Content = CacheDecoder.LookupString(1405737483)};
			Grid.SetRow(button, row);
			Grid.SetColumn(button, column);
			button.SetValue(DialogProperties.DialogGroupIdProperty, binding.GetGroup().GetNumber());
			button.SetValue(DialogProperties.DialogDataTypeProperty, binding.Scope());
			RegisterBinding(DialogProperties.GetDialogBinding(button), button);
			return button;
		}

		private void SetFieldValue(int index, string value)
		{
			var binding = GetFieldBinding(index);
			if (_mContentsDefinition.GetFields()[index].GetSourceKind() == ConfigEntry.SourceKind.List)
			{
				SelectComboItem(binding, value);
				return;
			}
			SetFieldValue(binding, value);
		}

		private void SetFieldValue(string name, string value)
		{
			SetFieldValue(_mContentsDefinition.IndexOf(name), value);
		}

		private string GetFieldValue(int index)
		{
			var binding = GetFieldBinding(index);
			if (binding.IsNeutral())
				return string.Empty;
			var field = _mContentsDefinition.GetFields()[index];
			if (field != null && field.GetSourceKind() == ConfigEntry.SourceKind.List)
			{
				var item = GetSelectedItem(binding) as KeyValueItem2;
				return item != null ? item.GetKey() : string.Empty;
			}
			return GetText(binding, ValueFormatter.ParseOptions.Unformatted, null);
		}

		private string GetFieldValue(string name)
		{
			return GetFieldValue(_mContentsDefinition.IndexOf(name));
		}

		private bool ValidateField(int index, out string value)
		{
			var field = _mContentsDefinition.GetFields()[index];
			var text = GetFieldValue(index);
			if (string.IsNullOrWhiteSpace(text))
				text = field.GetGroup();
			value = text;
			if (field.GetFormat() == FieldDataType.Integer)
			{
				if (string.IsNullOrWhiteSpace(text))
					text = CacheDecoder.LookupString(1405707109);
				if (!long.TryParse(text, out var number))
					return ReportError(string.Format(global::LocalizedStrings.ResourceString070(), field.GetPath(), text));
				if (!string.IsNullOrWhiteSpace(field.GetCategory()))
				{
					if (!long.TryParse(field.GetCategory(), out var minimum))
						return ReportError(string.Format(global::LocalizedStrings.ResourceString070(), field.GetPath(), field.GetCategory()));
					if (number < minimum)
						return ReportError(string.Format(global::LocalizedStrings.ResourceString080(), field.GetPath(), text, field.GetCategory()));
				}
				if (!string.IsNullOrWhiteSpace(field.GetLabel()))
				{
					if (!long.TryParse(field.GetLabel(), out var maximum))
						return ReportError(string.Format(global::LocalizedStrings.ResourceString070(), field.GetPath(), field.GetLabel()));
					if (number > maximum)
						return ReportError(string.Format(global::LocalizedStrings.ResourceString079(), field.GetPath(), text, field.GetLabel()));
				}
				return true;
			}
			if (field.GetFormat() == FieldDataType.Number)
			{
				if (string.IsNullOrWhiteSpace(text))
					text = CacheDecoder.LookupString(1405707109);
				if (!double.TryParse(text, out var number))
					return ReportError(string.Format(global::LocalizedStrings.ResourceString070(), field.GetPath(), text));
				if (!string.IsNullOrWhiteSpace(field.GetCategory()))
				{
					if (!double.TryParse(field.GetCategory(), out var minimum))
						return ReportError(string.Format(global::LocalizedStrings.ResourceString070(), field.GetPath(), field.GetCategory()));
					if (number < minimum)
						return ReportError(string.Format(global::LocalizedStrings.ResourceString080(), field.GetPath(), text, field.GetCategory()));
				}
				if (!string.IsNullOrWhiteSpace(field.GetLabel()))
				{
					if (!double.TryParse(field.GetLabel(), out var maximum))
						return ReportError(string.Format(global::LocalizedStrings.ResourceString070(), field.GetPath(), field.GetLabel()));
					if (number > maximum)
						return ReportError(string.Format(global::LocalizedStrings.ResourceString079(), field.GetPath(), text, field.GetLabel()));
				}
				return true;
			}
			return true;
		}

		private bool ValidateField(string name, out string value)
		{
			return ValidateField(_mContentsDefinition.IndexOf(name), out value);
		}

		private static bool ReportError(string message)
		{
			AppHost.ShowErrorMessage(LogLevel3.Error, message, null, null, MessageOptions.None);
			return false;
		}

		private void ShowRow(RecordRow row, int index)
		{
			if (index >= 0)
				row = LoadRow(index);
			if (row != null)
				for (var i = 0; i < _mContentsDefinition.GetFields().Count; ++i)
					SetFieldValue(i, row.Values.GetItems()[i].GetText());
			EnableFields(!row.IsExternal());
		}

		private void RefreshProtectedFields(int index)
		{
			if (index < 0)
			{
				Logger.Log(CacheDecoder.LookupString(1405737503));
				return;
			}
			var row = LoadRow(index);
			if (row == null)
			{
				Logger.Log(string.Format(CacheDecoder.LookupString(1405737597), index));
				return;
			}
			for (var i = 0; i < _mContentsDefinition.GetFields().Count; ++i)
				if (row.Definition.GetFields()[i].IsProtected())
					SetFieldValue(i, row.Values.GetItems()[i].GetText());
		}

		private ElementSet CollectValues()
		{
			var values = new ElementSet();
			values.SetItems(new TextHolder[_mContentsDefinition.GetFields().Count]);
			for (var i = 0; i < _mContentsDefinition.GetFields().Count; ++i)
			{
				if (_mContentsDefinition.GetFields()[i].IsHidden())
					continue;
				if (!ValidateField(i, out var value))
					return null;
				values.GetItems()[i] = new TextHolder(value);
			}
			return values;
		}

		private void UpdateDependentFields()
		{
			for (var i = 0; i < _mContentsDefinition.GetFields().Count; ++i)
			{
				var condition = _mContentsDefinition.GetFields()[i].GetTarget();
				if (!string.IsNullOrWhiteSpace(condition))
					SetEnabled(GetFieldBinding(i), IsConditionMet(condition), null);
			}
		}

		private void EnableFields(bool? enabled)
		{
			var enable = enabled != false;
			for (var i = 0; i < _mContentsDefinition.GetFields().Count; ++i)
			{
				var field = _mContentsDefinition.GetFields()[i];
				if (field.IsHidden())
					continue;
				SetEnabled(GetFieldBinding(i), enable && !field.IsPrivate(), null);
			}
			if (enabled != false)
				UpdateDependentFields();
		}

		private void SelectRow(int index)
		{
			if (index >= 0)
			{
				_mEditingSafe = (_mGrid.GetItems() as RecordRowCollection).GetRow(index);
				SetCurrentRecordId((string) _mEditingSafe.GetRecordId());
				SetCurrentRowIndex(index);
				ShowRow(_mEditingSafe, index);
				return;
			}
			_mEditingSafe = null;
			SetCurrentRecordId(null);
			SetCurrentRowIndex(-1);
		}

		private void ResolveReferences(GDbId recordId, DateValue fields, RecordRow row)
		{
			var parser = new TextParser();
			parser.SetSpecialChars(CacheDecoder.LookupString(1405696537));
			parser.SetPair(CacheDecoder.LookupString(1405695148), recordId.ToString());
			for (var i = 0; i < fields.GetFields().Count; ++i)
			{
				var field = fields.GetFields()[i];
				if (!field.IsProtected())
					continue;
				var query = field.GetTitle();
				if (string.IsNullOrWhiteSpace(query))
					continue;
				query = parser.SubstituteChars(query);
				var result = _mProject.QueryAll(query, QueryOptions.None);
				if (result.Count < 1)
					continue;
				if (result.Count > 1)
					Logger.Log(CacheDecoder.LookupString(1405737381), query, null, null, Logger.LogOptions.None);
				else
					row.Values.GetItems()[i].SetText(result[0].GetItems()[0].GetText());
			}
		}

		private RecordRow LoadRow(int index)
		{
			var row = (_mGrid.GetItems() as RecordRowCollection).GetRow(index);
			var report = ValidationReport.CreateForField(row.GetRecordId(), _mContentsDefinition);
			_mReader = _mProject.GetSession().OpenReader(_mProject, _mProject.CurrentProject().GetSource().FindNamedItem(), report, null, true);
			_mReader.IsEof();
			if (_mReader.ReadNext(QueryOptions.None) == null)
			{
				Logger.Log(string.Format(CacheDecoder.LookupString(1405737345), row.GetRecordId()));
				return row;
			}
			ResolveReferences(row.GetRecordId(), _mProject.CurrentProject().GetSource().FindNamedItem(), row);
			return row;
		}

		private void ReloadRecords()
		{
			var fields = _mProject.CurrentProject().GetSource().FindNamedItem();
			var sortField = fields.GetFields().FirstOrDefault(field => string.Equals(field.GetAlias(), gLastIndexName, StringComparison.OrdinalIgnoreCase));
			_mReader = _mProject.GetSession().OpenReader(_mProject, fields, null, sortField, !gLastIndexSortedAsc);
			_mGrid.GetItems().ClearEntries();
			_mReader.IsEof();
			var maxKey = 0L;
			var keyIndex = fields.IndexOf(LookupKeys.LookupKeyOne);
			ElementSet values;
			while ((values = _mReader.ReadNext(QueryOptions.None)) != null)
			{
				var row = new RecordRow(fields) {AllVisible = false, Values = values};
				_mGrid.GetItems().InsertEntry(row, -1);
				if (keyIndex >= 0 && long.TryParse(values.GetItems()[keyIndex].GetText(), out var key) && key > maxKey)
					maxKey = key;
			}
			if (string.IsNullOrWhiteSpace(GetCurrentRecordId()) && maxKey >= 0)
				SetCurrentRecordId(maxKey.ToString());
			var selected = -1;
			for (var i = 0; i < _mGrid.GetItemCount(); ++i)
			{
				var entry = _mGrid.GetItems()[i];
				if (entry != null && entry.GetHost()[keyIndex] == GetCurrentRecordId())
					selected = i;
			}
			_mGrid.SetFlagsAndIndex(selected);
		}

		private void FillCombo()
		{
			for (var i = 0; i < _mContentsDefinition.GetFields().Count; ++i)
				FillComboItems(i, string.Empty);
		}

		private bool FillComboItems(int index, string value)
		{
			if (_mProject == null)
				return false;
			if (_mContentsDefinition == null)
				return false;
			var binding = GetFieldBinding(index);
			var field = _mContentsDefinition.GetFields()[index];
			if (field.GetSourceKind() == ConfigEntry.SourceKind.List)
			{
				ClearItems(binding);
				if (!string.IsNullOrWhiteSpace(field.GetDescription()))
				{
					var parser = new TextParser();
					parser.SetWhitespace(ProjectManager.ListSeparator);
					parser.SplitFields(field.GetDescription());
					foreach (var item in parser.GetFields())
					{
						AddComboItem(binding, new KeyValueItem2(item, item));
						if (string.IsNullOrEmpty(value))
							value = item;
					}
					SelectComboItem(binding, value);
				}
				else
				{
					foreach (var row in _mProject.QueryAll(field.GetId(), QueryOptions.None))
						AddComboItem(binding, new KeyValueItem2(row.GetItems()[0].GetText(), row.GetItems()[1].GetText()));
					SelectComboItem(binding, value);
				}
			}
			return true;
		}

		private void PickRecord()
		{
			var dialog = new RegistrationDialog();
			if (dialog.ShowDialog() == true)
			{
				SetFieldValue(CacheDecoder.LookupString(1405695165), dialog.GetRecord().GetTitle());
				SetFieldValue(CacheDecoder.LookupString(1405737408), dialog.GetRecord().GetSubtitle());
				SetFieldValue(CacheDecoder.LookupString(1405695020), dialog.GetRecord().GetPrefix());
				SetFieldValue(CacheDecoder.LookupString(1405737427), dialog.GetRecord().GetCaption());
				SetFieldValue(CacheDecoder.LookupString(1405737275), dialog.GetRecord().GetHeader());
				SetFieldValue(CacheDecoder.LookupString(1405737222), dialog.GetRecord().GetFooter());
				SetFieldValue(CacheDecoder.LookupString(1405737241), dialog.GetRecord().GetSummary());
				SetFieldValue(CacheDecoder.LookupString(1405695197), dialog.GetRecord().GetSeparator());
			}
		}

		private void PickItem()
		{
			var dialog = new ItemDialog(GetFieldValue(CacheDecoder.LookupString(1405695197)));
			if (dialog.ShowDialog() == true)
			{
				SetFieldValue(CacheDecoder.LookupString(1405737408), dialog.GetSelection().GetName());
				SetFieldValue(CacheDecoder.LookupString(1405737241), dialog.GetSelection().GetDatum());
				SetFieldValue(CacheDecoder.LookupString(1405695197), dialog.GetSelection().GetReference());
			}
		}

		private void ToggleAllChecked()
		{
			var allChecked = true;
			foreach (var entry in _mGrid.GetItems().GetEntries())
				if (!entry.AllVisible)
					allChecked = false;
			foreach (var entry in _mGrid.GetItems().GetEntries())
				entry.AllVisible = !allChecked;
			_mGrid.SetFlagsAndIndex(-1);
		}

		private RecordRow CreateEmptyRow()
		{
			var fields = _mProject.CurrentProject().GetSource().FindNamedItem();
			var row = new RecordRow(fields);
			row.Values = new ElementSet();
			row.Values.SetItems(new TextHolder[fields.GetFields().Count]);
			for (var i = 0; i < fields.GetFields().Count; ++i)
			{
				row.Values.GetItems()[i] = new TextHolder();
				if (fields.GetFields()[i].GetGroup() != null)
					row.Values.GetItems()[i].SetText(fields.GetFields()[i].GetGroup());
				else if (fields.GetFields()[i].GetSourceKind() == ConfigEntry.SourceKind.Check)
					row.Values.GetItems()[i].SetText(CacheDecoder.LookupString(1405707109));
				else
					row.Values.GetItems()[i].SetText(string.Empty);
			}
			return row;
		}

		private void NewRecord()
		{
			var row = CreateEmptyRow();
			ShowRow(row, -1);
			EnableFields(null);
		}

		private void ResetKey()
		{
			SetFieldValue(LookupKeys.LookupKeyOne, string.Empty);
			SetFieldValue(LookupKeys.LookupKeyEight, CacheDecoder.LookupString(1405707109));
			EnableFields(null);
		}

		private GDbId CreateRecord(ElementSet values)
		{
			return _mProject.CreateRecordFromValues(_mContentsDefinition, values);
		}

		private void GetRowNames(RecordRow row, out string name, out string number)
		{
			name = CacheDecoder.LookupString(1405707109);
			number = CacheDecoder.LookupString(1405707109);
			var nameIndex = _mContentsDefinition.IndexOf(LookupKeys.LookupKeyFour);
			if (nameIndex >= 0)
				name = row.Values[nameIndex].GetText();
			var numberIndex = _mContentsDefinition.IndexOf(LookupKeys.LookupKeyFive);
			if (numberIndex >= 0)
			{
				number = row.Values[numberIndex].GetText();
				if (int.TryParse(number, out var parsed))
					number = parsed.ToString(CacheDecoder.LookupString(1405737325));
			}
		}

		private void TransferChecked(SaveTarget target)
		{
			var move = (target & SaveTarget.Move) != 0;
			if (_mGrid.HasSelected())
			{
				string folderTitle, progressTitle;
				if (move)
				{
					if (AppHost.ShowErrorMessage(LogLevel3.Question, MessageResources2.ConfirmMove(), null, null, MessageOptions.YesNo) != global::DialogResult.Yes)
						return;
					if (!AppHost.GetTreeState().CheckPermission(IFlagSettings.PermissionKind.Manage))
						return;
					folderTitle = MessageResources2.MoveFolderTitle();
					progressTitle = MessageResources2.MovingProgress();
				}
				else
				{
					if (AppHost.ShowErrorMessage(LogLevel3.Question, MessageResources2.ConfirmCopy(), null, null, MessageOptions.YesNo) != global::DialogResult.Yes)
						return;
					folderTitle = MessageResources2.CopyFolderTitle();
					progressTitle = MessageResources2.CopyingProgress();
				}
				gAddInPath = FolderPicker.PickFolder(gAddInPath, folderTitle);
				if (GPathCommonBase.IsValid(gAddInPath))
				{
					using (var progress = new global::ProgressDialog(progressTitle, (string)null))
					{
						progress.SetMaximum(CountChecked());
						progress.SetStatusKind(StatusTypes.StatusKind.Generic);
						var count = 0;
						foreach (var entry in _mGrid.GetItems().GetEntries())
						{
							if (!entry.AllVisible)
								continue;
							var row = entry as RecordRow;
							progress.SetValue(count);
							count++;
							GetRowNames(row, out var name, out var number);
							var fileName = new PathSegment(string.Concat((string) row.GetRecordId(), CacheDecoder.LookupString(1405699485), name, CacheDecoder.LookupString(1405699485), number, CacheDecoder.LookupString(1405737829)));
							var path = gAddInPath.Combine(fileName);
							if (move)
								_mProject.MoveDatabase(row.GetRecordId(), path, ViewerLauncher.ViewerFlags.Batch);
							else
								_mProject.ImportFileToDatabase(row.GetRecordId(), path, ViewerLauncher.ViewerFlags.Batch);
						}
					}
				}
			}
			else
			{
				var document = move ? new ContentDocument(GetExportFilters()) : new ContentDocument(GetSaveFilters());
				var dialog = new SaveDialogHandler(global::DialogBase.DialogKind.Unknown);
				var current = _mEditingSafe;
				if (current != null)
				{
					GetRowNames(current, out var name, out var number);
					dialog.SetFileName(new GPathName(string.Concat(name, CacheDecoder.LookupString(1405737318), number)));
				}
				if (dialog.SaveFile(document))
				{
					if (move)
					{
						_mProject.MoveDatabase((GDbId) GetCurrentRecordId(), dialog.GetFileName(), ViewerLauncher.ViewerFlags.None);
					}
					else
					{
						if (dialog.GetSelectedFormat() == null)
							return;
						Mouse.OverrideCursor = Cursors.Wait;
						var kind = dialog.GetSelectedFormat().GetBinding();
						if (kind == FileKinds.GraphicsDatabaseFile || kind == FileKinds.DatabaseFile)
						{
							_mProject.ImportFileToDatabase((GDbId) GetCurrentRecordId(), dialog.GetFileName(), ViewerLauncher.ViewerFlags.None);
						}
						else if (kind == FileKinds.AttachedFile)
						{
							_mProject.AttachFile(dialog.GetFileName());
						}
						else if (kind == FileKinds.DetachedFile || kind == FileKinds.DetachedArchiveFile)
						{
							if (PathUtil.CanCreateFile(dialog.GetFileName(), FileHandle.AccessKind.Write))
								_mProject.DetachFile(dialog.GetFileName());
						}
						Mouse.OverrideCursor = null;
					}
				}
			}
			ReloadRecords();
		}

		private GDbId OpenDatabase()
		{
			var filters = new RuleSetProvider(GetImportFilters());
			var dialog = new FileOpenTool(global::DialogBase.DialogKind.Unknown);
			dialog.SetInitialDirectory(gHtmlLegendDir);
			if (!dialog.ShowOpenDialog(filters))
				return (GDbId)null;
			var id = _mProject.ResolveDatabaseId(dialog.GetFileName(), (GDbId)null);
			if (!string.IsNullOrWhiteSpace((string) id))
				SetCurrentRecordId((string) id);
			ReloadRecords();
			gHtmlLegendDir = dialog.GetFileName().GetFolder();
			return id;
		}

		private bool CheckToolVersion(GPathName path)
		{
			var info = FileVersionInfo.GetVersionInfo(path.GetFullPath());
			if (info != null && info.FileMajorPart != DeviceSettings.GetLevelCount())
			{
				AppHost.ShowErrorMessage(LogLevel3.Warning, global::LocalizedStrings.ResourceString102(), null, null, MessageOptions.None);
				return false;
			}
			return true;
		}

		private bool RunAdjustment()
		{
			try
			{
				if (!_mProject.IsDatabaseAvailable((GDbId) GetCurrentRecordId()))
				{
					AppHost.ShowErrorMessage(LogLevel3.Warning, MessageResources2.DatabaseUnavailable(), null, null, MessageOptions.None);
					return false;
				}
				var arguments = new StringBuilder();
				arguments.Append('"').Append(((int) _mProject.CurrentProject().GetOptions().Profile.GetDocument()).ToString()).Append('"');
				arguments.Append(CacheDecoder.LookupString(1405737339)).Append(EscapeArgument(_mProject.GetContainer().GetPrefix())).Append('"');
				arguments.Append(CacheDecoder.LookupString(1405737339)).Append(EscapeArgument(_mProject.GetContainer().GetFooter())).Append('"');
				arguments.Append(CacheDecoder.LookupString(1405737339)).Append(EscapeArgument(GetCurrentRecordId())).Append('"');
				arguments.Append(CacheDecoder.LookupString(1405737339)).Append(EscapeArgument(ProxySettings.GetProxyAddress())).Append('"');
				GPathName toolPath = AppHost.GetCommands().GetBaseFolder().Combine(CacheDecoder.LookupString(1405737292)).Combine(new PathSegment(CacheDecoder.LookupString(1405737287)));
				if (!CheckToolVersion(toolPath))
					return false;
				Registrar.GetOrCreate(typeof(AdjustmentRunner));
				var exitCode = ProcessLauncher.RunProcess(toolPath, arguments.ToString(), LaunchFlags.WaitForExit);
				if (GetCurrentRowIndex() >= 0 && GetCurrentRowIndex() < _mGrid.GetItemCount())
					RefreshProtectedFields(GetCurrentRowIndex());
				return exitCode == 1;
			}
			catch (Exception e)
			{
				Logger.Log(CacheDecoder.LookupString(1405737299), e, Logger.LogOptions.None);
				return false;
			}
		}

		internal static string EscapeArgument(object value)
		{
			var text = Convert.ToString(value) ?? string.Empty;
			text = Regex.Replace(text, @"(\\*)""", @"$1$1\""");
			return Regex.Replace(text, @"(\\+)$", "$1$1");
		}

		private void UpdateButtonTexts()
		{
			if (_mGrid.HasSelected())
			{
				SetFieldValue(CiIdDeleteRecord, Strings.DeleteSelectedText());
				SetFieldValue(CiIdLoadFromWb, Strings.MoveSelectedText());
				SetFieldValue(CiIdLoadFromMetaList, Strings.CopySelectedText());
				return;
			}
			SetFieldValue(CiIdDeleteRecord, Strings.DeleteText);
			SetFieldValue(CiIdLoadFromWb, Strings.MoveText);
			SetFieldValue(CiIdLoadFromMetaList, Strings.CopyText);
		}

		private bool WriteRecord(ElementSet values)
		{
			return _mProject.WriteRecordFromValues(_mContentsDefinition, values);
		}

		private string GetKeyValue()
		{
			return GetFieldValue(LookupKeys.LookupKeyOne);
		}

		private bool InitializeRecord(GDbId id)
		{
			var statement = string.Concat(CacheDecoder.LookupString(1405737103), string.Format(CacheDecoder.LookupString(1405736972), id), string.Format(CacheDecoder.LookupString(1405737066), id), string.Format(CacheDecoder.LookupString(1405737066), id), string.Format(CacheDecoder.LookupString(1405738923), id));
			return _mProject.Execute(statement, QueryOptions.None, null);
		}

		private bool SaveRecord()
		{
			using (new ExecutionScope())
			{
				var values = CollectValues();
				if (values == null)
					return false;
				SetEnabled(CiIdComposeAutoList, false, null);
				SetEnabled(CiIdSaveCurrentIndex, false, null);
				var key = GetKeyValue();
				bool saved;
				if (string.IsNullOrWhiteSpace(key))
				{
					var id = CreateRecord(values);
					if (id != (GDbId)null)
					{
						key = id.ToString();
						saved = InitializeRecord(id);
					}
					else
					{
						key = null;
						saved = false;
					}
				}
				else
				{
					saved = WriteRecord(values);
				}
				if (saved)
				{
					SetCurrentRecordId(key);
					ReloadRecords();
					if (_mProject.GetDbId() == (GDbId) key)
						_mProject.NotifyConnected((GDbId) key);
				}
				SetEnabled(CiIdComposeAutoList, true, null);
				SetEnabled(CiIdSaveCurrentIndex, true, null);
				return saved;
			}
		}

		private int CountChecked()
		{
			var count = 0;
			foreach (var entry in _mGrid.GetItems().GetEntries())
				if (entry.AllVisible)
					count++;
			return count;
		}

		private bool DeleteRecords()
		{
			var checkedCount = CountChecked();
			if (checkedCount > 0)
			{
				if (AppHost.ShowErrorMessage(LogLevel3.WarningQuestion, MessageResources2.ConfirmDeleteSelected(), null, null, MessageOptions.YesNo) == global::DialogResult.Yes)
				{
					if (!AppHost.GetTreeState().CheckPermission(IFlagSettings.PermissionKind.Manage))
						return false;
					using (var progress = new global::ProgressDialog(MessageResources2.DeletingProgress(), (string)null))
					{
						progress.SetMaximum(checkedCount);
						progress.SetStatusKind(StatusTypes.StatusKind.Generic);
						var deleted = 0;
						foreach (var entry in _mGrid.GetItems().GetEntries())
						{
							if (!entry.AllVisible)
								continue;
							progress.SetValue(deleted);
							var id = (string) (entry as RecordRow).GetRecordId();
							if (!string.IsNullOrWhiteSpace(id))
							{
								_mProject.SelectDatabase((GDbId) id);
								deleted++;
							}
						}
					}
				}
			}
			else if (AppHost.ShowErrorMessage(LogLevel3.WarningQuestion, MessageResources2.ConfirmDelete(), null, null, MessageOptions.YesNo) == global::DialogResult.Yes)
			{
				var key = GetKeyValue();
				if ((GDbId) key == _mProject.GetDbId() && !AppHost.GetTreeState().CheckPermission(IFlagSettings.PermissionKind.Manage))
					return false;
				if (!string.IsNullOrWhiteSpace(key))
					_mProject.SelectDatabase((GDbId) key);
			}
			ReloadRecords();
			return true;
		}

		private bool RelocateRecord(RecordRow row)
		{
			if (row == null)
				return false;
			if (AppHost.ShowErrorMessage(LogLevel3.Question, MessageResources2.ConfirmRelocate(), null, null, MessageOptions.YesNo) != global::DialogResult.Yes)
				return false;
			var filters = new RuleSetProvider(GetImportFilters());
			var dialog = new FileOpenTool(global::DialogBase.DialogKind.Unknown);
			dialog.SetFileName(new GPathName(row.GetFilePath()));
			if (!dialog.ShowOpenDialog(filters))
				return false;
			_mProject.ResolveDatabaseId(dialog.GetFileName(), row.GetRecordId());
			ReloadRecords();
			return true;
		}

		internal override void HandleCommand(BuildNode args)
		{
			if (args.GetKey() == EventKind.CheckChanged)
			{
				UpdateButtonTexts();
				return;
			}
			if (args.GetKey() == EventKind.SelectionChanged)
			{
				if (args.GetSource() == CiId_ButtonAll)
				{
					SelectRow(args.GetIndex());
					return;
				}
				UpdateDependentFields();
				return;
			}
			if (args.GetKey() == EventKind.DoubleClick)
			{
				if (args.GetSource() == CiId_ButtonAll)
					RaiseEvent(EventKind.Accept);
				return;
			}
			if (args.GetKey() != EventKind.Click)
				return;
			var source = args.GetSource();
			if (source == CiIdOsmList)
				PickRecord();
			else if (source == CiIdBtnOsmList)
				PickItem();
			else if (source == CiIdApplyRecord)
				ToggleAllChecked();
			else if (source == CiIdBtnNew)
				NewRecord();
			else if (source == CiIdDataSourceInfo)
				ResetKey();
			else if (source == CiIdComposeAutoList)
				SaveRecord();
			else if (source == CiIdDeleteRecord)
				DeleteRecords();
			else if (source == CiIdLoadFromMetaList)
				TransferChecked(SaveTarget.Copy);
			else if (source == CiIdNewDataSource)
				OpenDatabase();
			else if (source == CiIdLoadFromWb)
				TransferChecked(SaveTarget.Move);
			else if (source == CiIdMarkDuplication)
				RunAdjustment();
		}

		internal override ResultCode TryClose(BuildNode args)
		{
			var saved = false;
			if (string.IsNullOrWhiteSpace(GetKeyValue()))
			{
				if (!SaveRecord())
					return ResultCode.Failed;
				saved = true;
			}
			if (!(_mGrid.CurrentItem is RecordRow row))
				return ResultCode.Failed;
			if (row.IsExternal())
			{
				if (!RelocateRecord(row))
					return ResultCode.Failed;
			}
			else if (!saved && !SaveRecord())
			{
				return ResultCode.Failed;
			}
			AppHost.GetUserSettings().GetEditorSettings().LastDatabaseId = (string) row.GetRecordId();
			SettingsManager.GetChangeTracker().NotifyChanged(AppHost.GetUserSettings().GetEditorSettings(), null);
			if (_mProject.IsCurrentDatabase(row.GetRecordId()))
				return ResultCode.Reopen;
			return ResultCode.Success;
		}

		public int FindColumnIndex(ObjectLinkedNode column)
		{
			if (column == null)
			{
				Logger.Log(CacheDecoder.LookupString(1405738987));
				return -1;
			}
			for (var i = 0; i < _mGrid.GetColumns().Count; ++i)
				if ((_mGrid.GetColumns()[i] as ObjectLinkedNode)?.GetSource()?.GetAlias() == column.GetSource().GetAlias())
					return i;
			Logger.Log(CacheDecoder.LookupString(1405738954) + column.GetSource().BuildFullName());
			return -1;
		}

		public override void OnCellSelectionChanged(ColumnBinding args)
		{
			if (!(args?.Column is ObjectLinkedNode column))
				return;
			gLastIndexSortedAsc = column.GetDataType() == ColumnDataType.Ascending;
			gLastIndexName = column.GetSource()?.GetAlias();
			ReloadRecords();
		}

		[GeneratedCode("PresentationBuildTasks", "6.0.10.0")]
		[DebuggerNonUserCode]
		internal Delegate CreateEventDelegate(Type delegateType, string handler)
		{
			return Delegate.CreateDelegate(delegateType, this, handler);
		}

		private sealed class RecordRow : PointRecord5
		{
			public ElementSet Values;
			public DateValue Definition;

			public RecordRow(DateValue definition)
			{
				Definition = definition;
			}

			public GDbId GetRecordId()
			{
				if (Values != null)
				{
					var index = Definition.IndexOf(Definition.GetKeyName());
					if (index >= 0) return (GDbId) Values.GetItems()[index].GetText();
				}
				return (GDbId)null;
			}

			public bool IsExternal()
			{
				var cell = GetCell(LookupKeys.LookupKeyNine);
				return cell != null && cell.GetText() == CacheDecoder.LookupString(1405699136);
			}

			public string GetFilePath()
			{
				return GetCell(LookupKeys.LookupKeyTen)?.GetText();
			}

			public TextHolder GetCell(int index)
			{
				return Values[index];
			}

			public TextHolder GetCell(string name)
			{
				var index = Definition.IndexOf(name);
				return Values[index];
			}

			public override object ReadValue(int index)
			{
				return GetDisplayValue(index);
			}

			public object GetDisplayValue(int index)
			{
				var count = 0;
				for (var i = 0; i < Definition.GetFields().Count; ++i)
					if (Definition.GetFields()[i].IsStatic())
					{
						if (count == index)
							return Values.GetItems()[i].GetText();
						++count;
					}
				return string.Empty;
			}

			public object GetRawValue(int index)
			{
				return Values.GetItems()[index].GetText();
			}
		}

		private sealed class RecordRowCollection : EntryCollection
		{
			public RecordRow GetRow(int index)
			{
				return GetEntries()[index] as RecordRow;
			}
		}

		private static class FileKinds
		{
			public static readonly UniqueId GraphicsDatabaseFile = new UniqueId();
			public static readonly UniqueId DatabaseFile = new UniqueId();
			public static readonly UniqueId AnyDatabaseFile = new UniqueId();
			public static readonly UniqueId DetachedFile = new UniqueId();
			public static readonly UniqueId DetachedArchiveFile = new UniqueId();
			public static readonly UniqueId AttachedFile = new UniqueId();
		}
	}
}
