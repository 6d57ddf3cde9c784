/*
 * Shows a point-set document as editable text, one formatted pair per line, and parses edited text
 * back into it. show() renders the sorted items and clears the changed flag that TextChanged sets.
 * updateProject rebuilds the document's items from the lines read through the text host. Save,
 * normalize, validate and closing all call updateProject first when the text has changed, so edits
 * reach the document before it is written, normalized, validated or the dialog closes. Load,
 * normalize and validate then redraw the text through show().
 */
using System;
using System.Text;

namespace App.Views
{
	public sealed partial class ItemTextEditor : DialogBase
	{
		private readonly string title = CacheDecoder.LookupString(1405755159);
		private readonly string code;

		/// <summary>
		/// Host wrapped around TextEditor; updateProject reads the line count and each line's text
		/// back through it.
		/// </summary>
		private readonly IConfigStore action;

		private bool changed;
		private PointSetDocument projectText;

		public ItemTextEditor()
		{
			InitializeComponent();
			this.TextEditor.TextChanged += new EventHandler(this.TextEditorTextChanged);
			this.action = new TextEditorHost(this, this.TextEditor, default(MessageTypes.Severity));
		}

		public ItemTextEditor(PointSetDocument projectText) : this()
		{
			this.projectText = projectText;
			// A null document is replaced by an empty one, so show() always has a document to
			// display.
			if (this.projectText == null)
			{
				this.projectText = new PointSetDocument();
			}

			show();
		}

		private static readonly BindingSet items = new BindingSet(new CommandDescriptor[]
		{
			new CommandDescriptor(EditorIds.EditBinding, ResourceStrings6.EditorText(), ToolTipHelper.BindingMode.Default),

			new CommandDescriptor(EditorIds.Button1Binding, ResourceStrings6.SaveText(), ToolTipHelper.BindingMode.Default),

			new CommandDescriptor(EditorIds.Button2Binding, ResourceStrings6.LoadText(), ToolTipHelper.BindingMode.Default),

			new CommandDescriptor(EditorIds.Button3Binding, ResourceStrings6.NormalizeText(), ToolTipHelper.BindingMode.Default),

			new CommandDescriptor(EditorIds.Button4Binding, ResourceStrings6.ValidateText(), ToolTipHelper.BindingMode.Default)
		});

		public override string Title()
		{
			return title;
		}

		public override string Code()
		{
			return code;
		}

		public override bool ActivateEditor(int cookie)
		{
			this.projectText = new PointSetDocument();
			// Always starts from a new document loaded from a fixed file under the secondary key
			// path, replacing any document given to the constructor.
			this.projectText.LoadFromFile(AppHelpers.GetSecondaryKey().Combine(new PathSegment(CacheDecoder.LookupString(1405755260))));
			this.show();
			return true;
		}

		public override BindingSet CommandBindings()
		{
			return items;
		}

		private bool isChanged()
		{
			return this.changed;
		}

		private IConfigStore Action()
		{
			return this.action;
		}

		private bool show()
		{
			bool result;
			if (this.projectText == null)
			{
				result = false;
			}
			else
			{
				// Sorting reorders the document's own item list, not just the displayed text.
				this.projectText.GetItems().Sort();
				StringBuilder stringBuilder = new StringBuilder();
				foreach (PointPair pair in this.projectText.GetItems())
				{
					if (pair != null)
					{
						string text = pair.Format();
						stringBuilder.Append(text);
						// A separator follows each pair, including the last one; null pairs
						// produce no line.
						stringBuilder.Append(CacheDecoder.LookupString(1405699715));
					}
				}
				this.TextEditor.Text = stringBuilder.ToString();
				// Cleared after the Text assignment, because that assignment can itself raise
				// TextChanged.
				this.changed = false;
				result = true;
			}
			return result;
		}

		private bool updateProject()
		{
			bool result;
			if (this.projectText == null)
			{
				result = false;
			}
			else
			{
				// An emptied editor gives zero lines, which returns false before the document is
				// touched; ValidateClose then refuses to close while the text is marked as
				// changed.
				long num = this.Action().GetLongValue();
				if (num < 1L)
				{
					result = false;
				}
				else
				{
					// Items are rebuilt from scratch. Lines that fail to parse are dropped without
					// notice, while a rejected AddItem stops the loop and leaves the document
					// holding only the lines read before it.
					this.projectText.ResetItems();
					for (int i = 0; i < num; i++)
					{
						ColumnDescriptor descriptor = (ColumnDescriptor)this.Action().GetItemText(i);
						PointPair pair = new PointPair();
						if (pair.Parse(descriptor) && !this.projectText.AddItem(pair))
						{
							return false;
						}
					}
					result = true;
				}
			}
			return result;
		}

		internal override void HandleAction(BuildNode na)
		{
			if (na.GetKey() == EventKind.Apply)
			{
				if (na.GetSource() == EditorIds.Button1Binding)
				{
					this.saveProject();
					return;
				}
				if (na.GetSource() == EditorIds.Button2Binding)
				{
					this.loadProject();
					return;
				}
				if (na.GetSource() == EditorIds.Button3Binding)
				{
					this.normalizeProject();
					return;
				}
				if (na.GetSource() == EditorIds.Button4Binding)
				{
					this.validateProject();
				}
			}
		}

		internal override ResultCode ValidateClose(BuildNode na)
		{
			// Unchanged text closes at once; edited text closes only if it parses back into the
			// document.
			if (!this.isChanged() || this.updateProject())
			{
				return ResultCode.Done;
			}
			return ResultCode.Fail;
		}

		private void loadProject()
		{
			// Reloading replaces any unsaved text in the editor, and show() clears the changed
			// flag.
			this.projectText.LoadFromDialog();
			this.show();
		}

		private void saveProject()
		{
			// Nothing is written unless the text was edited and then parsed back successfully.
			if (this.isChanged() && this.updateProject())
			{
				this.projectText.SaveToFile();
			}
		}

		private void normalizeProject()
		{
			using (new ExecutionScope())
			{
				// Pending edits are parsed back first. If that fails, the method returns without
				// normalizing or redrawing, so the user's text stays on screen.
				if (this.isChanged() && !this.updateProject())
				{
					return;
				}
				if (this.projectText != null)
				{
					this.projectText.NormalizeEndpoints();
				}
			}
			this.show();
		}

		private void validateProject()
		{
			using (new ExecutionScope())
			{
				// Uses the same guard as normalizeProject, then validates the document and redraws
				// the result.
				if (this.isChanged() && !this.updateProject())
				{
					return;
				}
				if (this.projectText != null)
				{
					this.projectText.ValidateEntries();
				}
			}
			this.show();
		}

		private void TextEditorTextChanged(object sender, EventArgs e)
		{
			// Set by any text change; show() clears it after filling the text.
			this.changed = true;
		}

		private sealed class EditorIds : KeyHolderBase
		{
			/// <summary>
			/// The editor uses group 3, and the four buttons share group 20; HandleAction tells the
			/// buttons apart by their binding, which differs only in operation code.
			/// </summary>
			internal static readonly ControlGroup editGroup = new ControlGroup(3);

			internal static readonly ControlGroup buttonGroup = new ControlGroup(20);

			internal static readonly ControlBinding EditBinding = new ControlBinding(editGroup, OperationCode.Edit);

			internal static readonly ControlBinding Button1Binding = new ControlBinding(buttonGroup, OperationCode.Button1);

			internal static readonly ControlBinding Button2Binding = new ControlBinding(buttonGroup, OperationCode.Button2);

			internal static readonly ControlBinding Button3Binding = new ControlBinding(buttonGroup, OperationCode.Button3);

			internal static readonly ControlBinding Button4Binding = new ControlBinding(buttonGroup, OperationCode.Button4);
		}
	}
}
