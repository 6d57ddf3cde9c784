/*
 * Lets the user describe the column layout of a text file, previews the file with that layout
 * highlighted, and shows the values each column would yield. BuildGrid creates ten columns of
 * input controls and a 10×10 grid of result boxes. Each column has a gap width box, followed by a
 * value cell with its own width box, a text box and a data type combo. Every grid edit triggers
 * RefreshEditor, which first rebuilds the shared static ProgramDocument from the controls through
 * SaveProgram. It then redraws the editor so LineColorizer paints gaps and fields from that
 * document's cell widths, and fills the result grid by splitting the loaded lines. LoadProgram and
 * ApplyMode work the other way, pushing a stored program or a preset into the controls, while
 * SetFile loads up to 100 lines to preview.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using Zalsatra.Core.BaseTypes;

namespace App.Views
{
	public sealed partial class ExportDialog : Dialog
	{
		#region Constructor

		/// <summary>
		/// Builds the grid before anything else, because every later step writes into controls that
		/// BuildGrid creates. The grid's text boxes and combos call RefreshEditor when they change,
		/// so each grid edit made here already rebuilds the shared program.
		/// </summary>
		public ExportDialog()
		{
			InitializeComponent();
			this.BuildGrid();
			// A valid shared program is loaded into the controls; otherwise defaults are set:
			// space separator, reset checked, and the first three value columns typed CompleteNum,
			// Y and X.
			if (GetCurrentProgram().IsValid())
				this.LoadProgram(GetCurrentProgram());
			else
			{
				this.SetChecked(EditorOptions.SpaceSeparatorOption, true);
				this.SetChecked(EditorOptions.ResetOption, true);
				this.SelectDataType(0, DataType.CompleteNum);
				this.SelectDataType(1, DataType.Y);
				this.SelectDataType(2, DataType.X);
			}
			// The colorizer reads the shared program each time a line is rendered, so it picks up
			// every rebuild after Redraw.
			this.reportEdit.TextArea.TextView.LineTransformers.Add(new LineColorizer());
		}

		#endregion


		#region Types

		/// <summary>
		/// Groups control bindings by slot: the separator, reset and content options share slot 3,
		/// the editor text uses slot 4 and the refresh button uses slot 20. HandleMessage compares
		/// a command's source against these instances.
		/// </summary>
		internal sealed class EditorOptions : ControlBindingBase
		{
			internal static readonly ColumnSlot KindDefault = new ColumnSlot(0);
			internal static readonly ColumnSlot KindOne = new ColumnSlot(1);
			internal static readonly ColumnSlot KindTwo = new ColumnSlot(2);
			internal static readonly ColumnSlot KindOptions = new ColumnSlot(3);
			internal static readonly ColumnSlot KindEditor = new ColumnSlot(4);
			internal static readonly ColumnSlot KindFlagged = new ColumnSlot(20);

			internal static readonly ControlBinding SpaceSeparatorOption = new ControlBinding(KindOptions, ControlId.Button1);
			internal static readonly ControlBinding TabSeparatorOption = new ControlBinding(KindOptions, ControlId.Button2);
			internal static readonly ControlBinding CommaSeparatorOption = new ControlBinding(KindOptions, ControlId.Button3);
			internal static readonly ControlBinding SemicolonSeparatorOption = new ControlBinding(KindOptions, ControlId.Button4);
			internal static readonly ControlBinding ResetOption = new ControlBinding(KindOptions, ControlId.Button10);
			internal static readonly ControlBinding ContentOption = new ControlBinding(KindOptions, ControlId.Edit1);
			internal static readonly ControlBinding EditorTextOption = new ControlBinding(KindEditor, ControlId.Edit);
			internal static readonly ControlBinding RefreshOption = new ControlBinding(KindFlagged, ControlId.Button1);
		}


		/// <summary>
		/// Pairs a data type with the label shown in every type combo.
		/// </summary>
		private sealed class DataTypeChoice
		{
			private DataType dataType;
			private string label;

			public DataTypeChoice(DataType dataType, string label)
			{
				this.SetDataType(dataType);
				this.SetLabel(label);
			}

			public DataType GetDataType() => this.dataType;

			public void SetDataType(DataType dataType) { this.dataType = dataType; }

			public string GetLabel() => this.label;

			public void SetLabel(string label) { this.label = label; }
		}


		/// <summary>
		/// Controls for one entry of the cells array. Even entries use only the code box, which
		/// holds the gap width before a column. Odd entries use the value box, the code box for the
		/// field width, and the type combo.
		/// </summary>
		private sealed class RowControls
		{
			private DataType dataType;
			private TextBox valueBox;
			private TextBox codeBox;
			private ComboBox typeCombo;
			private bool isFlagged;

			public DataType GetDataType() => this.dataType;

			public void SetDataType(DataType dataType) { this.dataType = dataType; }

			public TextBox GetValueBox() => this.valueBox;

			public void SetValueBox(TextBox valueBox) { this.valueBox = valueBox; }

			public TextBox GetCodeBox() => this.codeBox;

			public void SetCodeBox(TextBox codeBox) { this.codeBox = codeBox; }

			public ComboBox GetTypeCombo() => this.typeCombo;

			public void SetTypeCombo(ComboBox typeCombo) { this.typeCombo = typeCombo; }

			public bool GetIsFlagged() => this.isFlagged;

			public void SetIsFlagged(bool isFlagged) { this.isFlagged = isFlagged; }
		}


		/// <summary>
		/// Colors each editor line by walking the shared program's cells in order, each cell
		/// covering the next Count() characters of the line.
		/// </summary>
		private sealed class LineColorizer : DocumentColorizingTransformer
		{
			protected override void ColorizeLine(DocumentLine line)
			{
				// An exception stops coloring of that line and is not rethrown, so rendering goes
				// on with whatever parts were already changed.
				try
				{
					if (!line.IsDeleted)
					{
						// start and end are character offsets in the line, and each cell covers
						// start up to end. Example: a gap cell of 2 followed by a Y cell of 5
						// paints characters 0–2 as gap and 2–7 as field.
						int start = 0;
						int end = 0;
						for (int i = 0; i < ExportDialog.GetCurrentProgram().GetCells().Count; i++)
						{
							ObjectTypeInfo cell = ExportDialog.GetCurrentProgram().GetCells()[i];
							end = start + cell.Count();
							// A typed cell with no width is delimited, so its extent can't be
							// known; coloring stops there and later cells stay plain.
							if ((cell.DataType() != DataType.Unset) && (cell.Count() <= 0))
								break;

							// Both bounds are clamped to the line end, so cells lying past a short
							// line give empty ranges instead of reaching beyond it.
							int from = Math.Min(line.EndOffset, line.Offset + start);
							int to = Math.Min(line.EndOffset, line.Offset + end);
							// Cells without a data type, which include every gap cell and any
							// value cell with no type selected, are painted as gaps.
							if (cell.DataType() == DataType.Unset)
								base.ChangeLinePart(from, to, this.PaintGap);
							else
								base.ChangeLinePart(from, to, this.PaintField);
							start = end;
						}
					}
				}
				catch
				{
				}
			}

			private void PaintGap(VisualLineElement element)
			{
				element.TextRunProperties.SetBackgroundBrush(Brushes.Lavender);
				element.TextRunProperties.SetForegroundBrush(Brushes.DarkGray);
			}

			private void PaintField(VisualLineElement element)
			{
				element.TextRunProperties.SetBackgroundBrush(Brushes.LightSkyBlue);
				element.TextRunProperties.SetForegroundBrush(Brushes.Navy);
			}
		}

		#endregion


		#region Data

		/// <summary>
		/// Four mode names; ApplyMode has presets for modes 0 to 3.
		/// </summary>
		readonly List<string> allButtons = new List<string>() { "Button1", "Button2", "Button3", "Button4" };
		readonly string allEdits = "Edit1";


		/// <summary>
		/// The order fixes the meaning of combo indexes. BuildGrid adds these labels in this order,
		/// so a combo's SelectedIndex is the index into this array in SaveProgram, LoadProgram and
		/// SelectDataType.
		/// </summary>
		static readonly DataTypeChoice[] types = new DataTypeChoice[] {
			new DataTypeChoice(DataType.Unset, LocalizedStrings3.GetText18()),
			new DataTypeChoice(DataType.CompleteNum, LocalizedStrings3.GetText08()),
			new DataTypeChoice(DataType.X, LocalizedStrings3.GetText20()),
			new DataTypeChoice(DataType.Y, LocalizedStrings3.GetText22()),
			new DataTypeChoice(DataType.Z, LocalizedStrings3.GetText24()),
			new DataTypeChoice(DataType.Prec, LocalizedStrings3.GetText16()),
			new DataTypeChoice(DataType.Type, LocalizedStrings3.GetText19()),
			new DataTypeChoice(DataType.Origin, LocalizedStrings3.GetText15()),
			new DataTypeChoice(DataType.Code, LocalizedStrings3.GetText07()),
			new DataTypeChoice(DataType.Note, LocalizedStrings3.GetText14()),
			new DataTypeChoice(DataType.Prec2, LocalizedStrings3.GetText17()),
			new DataTypeChoice(DataType.X2, LocalizedStrings3.GetText21()),
			new DataTypeChoice(DataType.Y2, LocalizedStrings3.GetText23()),
			new DataTypeChoice(DataType.Z2, LocalizedStrings3.GetText25()),
			new DataTypeChoice(DataType.B, LocalizedStrings3.GetText03()),
			new DataTypeChoice(DataType.B_Deg, LocalizedStrings3.GetText04()),
			new DataTypeChoice(DataType.B_Min, LocalizedStrings3.GetText05()),
			new DataTypeChoice(DataType.B_Sec, LocalizedStrings3.GetText06()),
			new DataTypeChoice(DataType.L, LocalizedStrings3.GetText10()),
			new DataTypeChoice(DataType.L_Deg, LocalizedStrings3.GetText11()),
			new DataTypeChoice(DataType.L_Min, LocalizedStrings3.GetText12()),
			new DataTypeChoice(DataType.L_Sec, LocalizedStrings3.GetText13()),
			new DataTypeChoice(DataType.H, LocalizedStrings3.GetText09())
		};


		/// <summary>
		/// Static, so it is shared by every dialog instance and by LineColorizer; SaveProgram
		/// replaces it with a new object on each refresh.
		/// </summary>
		static ProgramDocument currentProgram = new ProgramDocument();

		/// <summary>
		/// Source of the preview lines, set through SetFile.
		/// </summary>
		FileHandle file;

		/// <summary>
		/// Two entries per column: 2i is the gap before column i and 2i+1 is that column's value
		/// cell, as OffsetIndex and ValueIndex compute.
		/// </summary>
		readonly RowControls[] cells = new RowControls[20];

		/// <summary>
		/// Result boxes indexed by line and column, covering the first ten file lines and the ten
		/// value columns.
		/// </summary>
		readonly TextBox[,] report = new TextBox[10,10];

		/// <summary>
		/// Raw file lines with tabs kept, which FillNoteCells splits.
		/// </summary>
		List<string> lines = new List<string>();

		#endregion


		#region Methods manual

		#region Properties

		public override List<string> ModeNames => this.allButtons;

		public override string ConfigKey => this.allEdits;

		public FileHandle GetFile() => this.file;

		/// <summary>
		/// Opens the handle for reading when it is not open yet, then reloads the lines before
		/// refreshing so the result grid is filled from the new file.
		/// </summary>
		public void SetFile(FileHandle file)
		{
			this.file = file;
			if (!this.file.IsOpen())
				this.file.Open(FileAccess.Read, FileMode.Open, FileHandle.LogWriterMode.None);
			this.ReloadLines();
			this.RefreshEditor();
		}

		public static ProgramDocument GetCurrentProgram() => currentProgram;

		/// <summary>
		/// Replaces the program seen by all instances and by the colorizer.
		/// </summary>
		public static void SetCurrentProgram(ProgramDocument program) { currentProgram = program; }

		#endregion


		#region Event handlers

		/// <summary>
		/// Attached to every grid input text box, so any edit rebuilds and redraws.
		/// </summary>
		void Changed(object sender, TextChangedEventArgs e) => RefreshEditor();

		void DataTypeChanged(object sender, SelectionChangedEventArgs e) => RefreshEditor();

		#endregion


		#region Others

		/// <summary>
		/// Sets column i's type combo to the first entry of types with the given data type. An
		/// index outside 0 to 9, or a type missing from the list, leaves the combo unchanged.
		/// </summary>
		public void SelectDataType(int i, DataType dataType)
		{
			if ((i >= 0) && (i < 10))
			{
				for (int j = 0; j < types.Length; j++)
				{
					if (types[j].GetDataType() == dataType)
					{
						this.cells[i * 2 + 1].GetTypeCombo().SelectedIndex = j;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Selects by label string, which works because the combo items are the labels themselves;
		/// First throws if the data type is not listed.
		/// </summary>
		private void SelectLabel(int column, DataType dataType)
		{
			this.cells[this.ValueIndex(column)].GetTypeCombo().SelectedItem = types.First(t => t.GetDataType() == dataType).GetLabel();
		}

		/// <summary>
		/// Column 3 maps to cell 6 for its gap and cell 7 for its value.
		/// </summary>
		private int OffsetIndex(int column) => column * 2;

		private int ValueIndex(int column) => column * 2 + 1;

		/// <summary>
		/// Decides one separator option from a stored line. If the unescaped text holds the
		/// delimiter, the option is checked and every copy of that character is removed; otherwise
		/// the option is unchecked. The stripped text is returned so calls can be chained. Example:
		/// with unescaped text "; abc", a space delimiter checks the option and returns ";abc".
		/// </summary>
		private string Param(string srcValue, char delim, ControlBinding opt)
		{
			string val = StringExtensions.UnescapeSpecialCharacters(srcValue);
			string s = delim.ToString();
			if (val.Contains(s))
			{
				this.SetChecked(opt, true);
				val = val.Replace(s, string.Empty);
			}
			else
				this.SetChecked(opt, false);
			return val;
		}

		/// <summary>
		/// Unchecks all four separators, checks reset and empties the content text.
		/// </summary>
		public void ResetCheckboxes()
		{
			this.SetChecked(EditorOptions.SpaceSeparatorOption, false);
			this.SetChecked(EditorOptions.TabSeparatorOption, false);
			this.SetChecked(EditorOptions.CommaSeparatorOption, false);
			this.SetChecked(EditorOptions.SemicolonSeparatorOption, false);
			this.SetChecked(EditorOptions.ResetOption, true);
			this.SetText(EditorOptions.ContentOption, string.Empty);
		}

		/// <summary>
		/// Empties both code boxes of each column and its value text, and sets its combo to no
		/// selection.
		/// </summary>
		public void ClearRows()
		{
			for (int i = 0; i < 10; i++)
			{
				int c1 = this.OffsetIndex(i);
				this.cells[c1].GetCodeBox().Text = string.Empty;

				int c2 = this.ValueIndex(i);
				RowControls cell2 = this.cells[c2];
				cell2.GetValueBox().Text = string.Empty;
				cell2.GetCodeBox().Text = string.Empty;
				cell2.GetTypeCombo().SelectedIndex = -1;
			}
		}

		public void ClearNotes()
		{
			for (int r = 0; r < 10; r++)
				for (int c = 0; c < 10; c++)
					this.report[r, c].Text = string.Empty;
		}

		/// <summary>
		/// Returns every control to the blank state that ApplyMode builds its presets on.
		/// </summary>
		public void ResetAll()
		{
			this.ResetCheckboxes();
			this.ClearRows();
			this.ClearNotes();
		}

		/// <summary>
		/// Pushes a program into the controls, the reverse of SaveProgram.
		/// </summary>
		public void LoadProgram(ProgramDocument program)
		{
			// Separators are recovered by testing the stored line for each delimiter in turn;
			// whatever remains is shown, escaped, as the content text.
			string value = GetCurrentProgram().GetLine();
			value = this.Param(value, ' ', EditorOptions.SpaceSeparatorOption);
			value = this.Param(value, ',', EditorOptions.CommaSeparatorOption);
			value = this.Param(value, ';', EditorOptions.SemicolonSeparatorOption);
			value = this.Param(value, '\t', EditorOptions.TabSeparatorOption);
			this.SetText(EditorOptions.ContentOption, StringExtensions.EscapeSpecialCharacters(value));
			this.SetChecked(EditorOptions.ResetOption, GetCurrentProgram().GetReset());
			for (int r = 0; r < 10; r++)
			{
				// Stops early when the program has fewer cells than expected. Each column uses two
				// cells (2r and 2r+1), so the check compares the value index with the cell count.
				if (this.ValueIndex(r) >= program.GetCells().Count)
					break;

				// Cells are read through program, which stays the same object even though each
				// grid text change makes RefreshEditor replace the shared program.
				int c1 = this.OffsetIndex(r);
				ObjectTypeInfo w = program.GetCells()[c1];
				// Zero widths are left blank, matching how TryGetWidth reads an empty box as 0.
				if (w.Count() > 0)
					this.cells[c1].GetCodeBox().Text = w.Count().ToString();

				int c2 = this.ValueIndex(r);
				ObjectTypeInfo ec = program.GetCells()[c2];
				this.cells[c2].GetValueBox().Text = ec.Text();
				if (ec.Count() > 0)
					this.cells[c2].GetCodeBox().Text = ec.Count().ToString();

				// Unset shows as no selection (index -1) rather than as the Unset entry; other
				// types select the first matching entry in types.
				if (ec.DataType() == DataType.Unset)
					this.cells[c2].GetTypeCombo().SelectedIndex = -1;
				else
				{
					for (int i = 0; i < types.Length; i++)
					{
						if (types[i].GetDataType() == ec.DataType())
						{
							this.cells[c2].GetTypeCombo().SelectedIndex = i;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Resets everything, then applies one of four presets. Each preset sets separators and
		/// column types, then gap and width codes or fixed value texts, and finally loads a sample
		/// file from under AppHelpers.GetSecondaryKey(). SetFile comes last so the preview is built
		/// with the finished layout. Other mode values leave the dialog reset, and the result is
		/// true in every case.
		/// </summary>
		public override bool ApplyMode(int mode)
		{
			this.ResetAll();
			if (mode == 0)
			{
				// Mode 0 checks only the semicolon option and leaves columns 1 and 2 untyped ahead
				// of Y, X and Z.
				this.SetChecked(EditorOptions.SemicolonSeparatorOption, true);
				this.SelectLabel(0, DataType.CompleteNum);
				this.SelectLabel(1, DataType.Unset);
				this.SelectLabel(2, DataType.Unset);
				this.SelectLabel(3, DataType.Y);
				this.SelectLabel(4, DataType.X);
				this.SelectLabel(5, DataType.Z);
				this.SetFile(new FileHandle(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405723481)))));
			}
			else if (mode == 1)
			{
				this.SetChecked(EditorOptions.TabSeparatorOption, true);
				this.SetChecked(EditorOptions.ResetOption, true);
				this.SelectLabel(0, DataType.CompleteNum);
				this.SelectLabel(1, DataType.Unset);
				this.cells[this.ValueIndex(1)].GetValueBox().Text = CacheDecoder.LookupString(1405705445);
				this.SelectLabel(2, DataType.Y);
				this.SelectLabel(3, DataType.Unset);
				this.cells[this.ValueIndex(3)].GetValueBox().Text = CacheDecoder.LookupString(1405705445);
				this.SelectLabel(4, DataType.X);
				this.SelectLabel(5, DataType.Unset);
				this.cells[this.ValueIndex(5)].GetValueBox().Text = CacheDecoder.LookupString(1405705445);
				this.SelectLabel(6, DataType.Z);
				this.SelectLabel(7, DataType.Code);
				this.SetFile(new FileHandle(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405723302)))));
			}
			else if (mode == 2)
			{
				// Mode 2 checks no separator and describes the file purely through the gap and
				// width codes set beside each column.
				this.SelectLabel(0, DataType.CompleteNum);
				this.cells[this.ValueIndex(0)].GetCodeBox().Text = CacheDecoder.LookupString(1405723271);
				this.cells[this.OffsetIndex(1)].GetCodeBox().Text = CacheDecoder.LookupString(1405723288);
				this.SelectLabel(1, DataType.Y);
				this.cells[this.ValueIndex(1)].GetCodeBox().Text = CacheDecoder.LookupString(1405723280);
				this.cells[this.OffsetIndex(2)].GetCodeBox().Text = CacheDecoder.LookupString(1405723288);
				this.SelectLabel(2, DataType.X);
				this.cells[this.ValueIndex(2)].GetCodeBox().Text = CacheDecoder.LookupString(1405723280);
				this.cells[this.OffsetIndex(3)].GetCodeBox().Text = CacheDecoder.LookupString(1405723288);
				this.SelectLabel(3, DataType.Z);
				this.cells[this.ValueIndex(3)].GetCodeBox().Text = CacheDecoder.LookupString(1405723369);
				this.cells[this.OffsetIndex(4)].GetCodeBox().Text = CacheDecoder.LookupString(1405723288);
				this.SelectLabel(4, DataType.Prec);
				this.cells[this.ValueIndex(4)].GetCodeBox().Text = CacheDecoder.LookupString(1405699136);
				this.cells[this.OffsetIndex(5)].GetCodeBox().Text = CacheDecoder.LookupString(1405723288);
				this.SelectLabel(5, DataType.Code);
				this.cells[this.ValueIndex(5)].GetCodeBox().Text = CacheDecoder.LookupString(1405723361);
				this.SetFile(new FileHandle(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405723386)))));
			}
			else if (mode == 3)
			{
				this.SetChecked(EditorOptions.TabSeparatorOption, true);
				this.SetChecked(EditorOptions.ResetOption, true);
				this.SelectLabel(0, DataType.CompleteNum);
				this.SelectLabel(1, DataType.Unset);
				this.cells[this.ValueIndex(1)].GetCodeBox().Text = CacheDecoder.LookupString(1405704642);
				this.SelectLabel(2, DataType.Y);
				this.SelectLabel(3, DataType.Unset);
				this.cells[this.ValueIndex(3)].GetCodeBox().Text = CacheDecoder.LookupString(1405704642);
				this.SelectLabel(4, DataType.X);
				this.SelectLabel(5, DataType.Unset);
				this.cells[this.ValueIndex(5)].GetCodeBox().Text = CacheDecoder.LookupString(1405704642);
				this.SelectLabel(6, DataType.Z);
				this.SelectLabel(7, DataType.Code);
				this.SetFile(new FileHandle(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405723302)))));
			}
			return true;
		}

		public void ReloadLines()
		{
			// Display text swaps tabs for ► so they are visible, while lines keeps them. Finding
			// any tab checks the tab separator option but never unchecks it.
			bool err = false;
			this.lines = new List<string>();
			StringBuilder sb = new StringBuilder();
			if (this.GetFile() != null)
			{
				// Reads at most 100 lines; with no file the editor is emptied and lines stays
				// empty.
				for (int r = 0; r < 100; r++)
				{
					string line = this.GetFile().ReadLine();
					if (line == null)
						break;

					if (line.Contains('\t'))
						err = true;

					sb.Append(line.Replace('\t', '►'));
					sb.Append(Environment.NewLine);
					this.lines.Add(line);
				}
			}

			this.SetText(EditorOptions.EditorTextOption, sb.ToString());

			if (err)
				this.SetChecked(EditorOptions.TabSeparatorOption, true);
		}

		public void ClearOverlay()
		{
		}

		/// <summary>
		/// Splits each of the first ten lines with the shared program and shows only the value
		/// parts, skipping the gap parts.
		/// </summary>
		public void FillNoteCells()
		{
			this.ClearNotes();
			for (int i = 0, i_max = Math.Min(10, this.lines.Count); i < i_max; i++)
				for (int c = 0; c < 10; c++)
					if (i <= this.lines.Count)
					{
						string[] sep = GetCurrentProgram().SplitLine(this.lines[i]);
						if (c <= sep.Length)
						{
							// Column c takes split element 2c+1, matching the odd value cells,
							// when the split has more than 2c+1 parts. Example: for c = 2 the box
							// gets element 5, which needs at least six parts.
							int pos = this.ValueIndex(c);
							if (sep.Length > pos)
								this.report[i, c].Text = sep[c * 2 + 1];
						}
					}
		}

		/// <summary>
		/// Rebuilds the shared program from the controls, redraws so the colorizer sees the new
		/// widths, then refills the result grid from the same program. This order keeps all three
		/// in step. The SaveProgram result is not checked, so a bad width still redraws with the
		/// cells built so far.
		/// </summary>
		public void RefreshEditor()
		{
			this.SaveProgram(null);

			this.ClearOverlay();

			this.reportEdit.TextArea.TextView.Redraw();

			this.FillNoteCells();
		}

		#endregion


		#region Checks

		/// <summary>
		/// Reads a width from the code box at index. Empty or whitespace text, or a missing box,
		/// gives 0 and true; otherwise the text must parse as an integer from 0 to 1000. Example:
		/// "12" gives 12, while "1001" or "x" returns false.
		/// </summary>
		private bool TryGetWidth(int index, out int width)
		{
			width = 0;
			if (this.cells[index].GetCodeBox() != null)
			{
				string text = this.cells[index].GetCodeBox().Text;
				if (!string.IsNullOrWhiteSpace(text))
				{
					long val;
					if (!this.GetFormatter().TryParseInt(text, out val, ValueFormatter.ParseOptions.Integer))
						return false;
					if ((val < 0L) || (val > 1000L))
						return false;
					width = (int)val;
				}
			}
			return true;
		}

		#endregion


		#region Low level handlers

		/// <summary>
		/// Only Changed commands act. The refresh button first empties the grid and result boxes,
		/// so the rebuild that follows produces a program with zero widths and no selected types.
		/// </summary>
		internal override void HandleMessage(CommandArgs args)
		{
			if (args.GetKey() == CommandId.Changed)
			{
				if (args.GetSource() == EditorOptions.RefreshOption)
				{
					this.ClearRows();
					this.ClearNotes();
				}
				this.RefreshEditor();
			}
		}

		/// <summary>
		/// Builds a fresh program from the controls and makes it the shared one before filling it,
		/// so readers of GetCurrentProgram see it while cells are added. The line is a fixed string
		/// for each checked separator, in the order space, tab, comma, semicolon, followed by the
		/// content text.
		/// </summary>
		internal override bool SaveProgram(CommandArgs args)
		{
			ProgramDocument program = new ProgramDocument();
			program.SetReset(this.IsChecked(EditorOptions.ResetOption));
			program.SetLine(string.Empty);
			SetCurrentProgram(program);

			if (this.IsChecked(EditorOptions.SpaceSeparatorOption))
				program.SetLine(program.GetLine() + CacheDecoder.LookupString(1405707080));
			if (this.IsChecked(EditorOptions.TabSeparatorOption))
				program.SetLine(program.GetLine() + CacheDecoder.LookupString(1405723354));
			if (this.IsChecked(EditorOptions.CommaSeparatorOption))
				program.SetLine(program.GetLine() + CacheDecoder.LookupString(1405707037));
			if (this.IsChecked(EditorOptions.SemicolonSeparatorOption))
				program.SetLine(program.GetLine() + CacheDecoder.LookupString(1405712768));

			program.SetLine(program.GetLine() + this.GetText(EditorOptions.ContentOption));

			// Each column adds two cells, gap then value, giving 20 in order. A width that fails
			// TryGetWidth returns false at once and leaves only the cells added so far.
			for (int i = 0; i < 10; i++)
			{
				int offset;
				if (!this.TryGetWidth(this.OffsetIndex(i), out offset))
					return false;

				// The gap cell is always fixed-width and untyped, even with width 0.
				ObjectTypeInfo offsetCell = new ObjectTypeInfo();
				offsetCell.SetDataType(DataType.Unset);
				offsetCell.SetKindOverride(LineKind.Fixed);
				offsetCell.SetCount(offset);
				GetCurrentProgram().AddCell(offsetCell);

				int c2 = this.ValueIndex(i);
				int selected = this.cells[c2].GetTypeCombo().SelectedIndex;
				DataTypeChoice choice = null;
				if (selected >= 0)
					choice = types[selected];

				int width;
				if (!this.TryGetWidth(c2, out width))
					return false;

				ObjectTypeInfo valueCell = new ObjectTypeInfo();
				// A width above 0 makes the value field fixed-width. A width of 0 or an empty box
				// makes it delimited, which LineColorizer treats as the point where coloring stops
				// if the cell has a type.
				valueCell.SetCount(width);
				if (width > 0)
					valueCell.SetKindOverride(LineKind.Fixed);
				else
					valueCell.SetKindOverride(LineKind.Delimited);

				if (choice != null)
					valueCell.SetDataType(choice.GetDataType());

				// Empty value text leaves the cell's text unset.
				string text = this.cells[c2].GetValueBox().Text;
				if (!string.IsNullOrEmpty(text))
					valueCell.SetText(text);

				GetCurrentProgram().AddCell(valueCell);
			}

			return true;
		}

		/// <summary>
		/// Reports Handled for any arguments.
		/// </summary>
		internal override ResultCode GetResultKind(CommandArgs args)
		{
			return ResultCode.Handled;
		}

		#endregion


		#region Low level layout

		/// <summary>
		/// Lays out ten columns, each spanning three grid columns starting at i*3+1. Row 2 holds
		/// the value text, row 3 the gap and field widths, row 4 the type combo, and rows 5 to 14
		/// the result boxes. Example: column 0 puts the gap box at grid column 1, the combo at 2,
		/// the width box at 3 and the value box at 4.
		/// </summary>
		public void BuildGrid()
		{
			for (int i = 0; i < 10; i++)
			{
				RowControls cell2 = new RowControls();
				TextBox edit1 = new TextBox();
				edit1.TextChanged += Changed;
				edit1.HorizontalContentAlignment = HorizontalAlignment.Center;
				edit1.SetValue(Grid.RowProperty, 2);
				edit1.SetValue(Grid.ColumnProperty, i * 3 + 3 + 1);
				edit1.SetValue(Grid.ColumnSpanProperty, 2);
				edit1.Width = 30d;
				this.inputGrid.Children.Add(edit1);
				cell2.SetValueBox(edit1);

				TextBox edit2 = new TextBox();
				edit2.TextChanged += Changed;
				edit2.HorizontalContentAlignment = HorizontalAlignment.Center;
				edit2.SetValue(Grid.RowProperty, 3);
				edit2.SetValue(Grid.ColumnProperty, i * 3 + 0 + 1);
				edit2.SetValue(Grid.ColumnSpanProperty, 2);
				edit2.Width = 15d;
				this.inputGrid.Children.Add(edit2);
				RowControls cell1 = new RowControls();
				cell1.SetCodeBox(edit2);
				this.cells[i * 2 + 0] = cell1;

				TextBox edit22 = new TextBox();
				edit22.TextChanged += Changed;
				edit22.HorizontalContentAlignment = HorizontalAlignment.Center;
				edit22.SetValue(Grid.RowProperty, 3);
				edit22.SetValue(Grid.ColumnProperty, i * 3 + 2 + 1);
				this.inputGrid.Children.Add(edit22);

				ComboBox cb = new ComboBox();
				cb.SelectionChanged += DataTypeChanged;
				cb.SetValue(Grid.RowProperty, 4);
				cb.SetValue(Grid.ColumnProperty, i * 3 + 1 + 1);
				cb.SetValue(Grid.ColumnSpanProperty, 3);
				// Labels are added in the order of types, so SelectedIndex maps straight into that
				// array.
				foreach (DataTypeChoice type in types)
					cb.Items.Add(type.GetLabel());
				this.inputGrid.Children.Add(cb);

				cell2.SetCodeBox(edit22);
				cell2.SetTypeCombo(cb);

				this.cells[i * 2 + 1] = cell2;
			}

			// Result boxes have no Changed handler, so FillNoteCells can write them without
			// triggering another refresh.
			for (int r = 0; r < 10; r++)
				for (int c = 0; c < 10; c++)
				{
					TextBox edit = new TextBox();
					edit.SetValue(Grid.RowProperty, r + 5);
					edit.SetValue(Grid.ColumnProperty, c * 3 + 1 + 1);
					edit.SetValue(Grid.ColumnSpanProperty, 3);
					this.inputGrid.Children.Add(edit);
					this.report[r, c] = edit;
				}
		}

		#endregion
		#endregion
	}
}
