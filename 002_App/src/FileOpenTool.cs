/*
 * Shows a Windows Forms open-file dialog. Its filter list is built from a RuleSetProvider's code
 * group entries, and it preselects the entry whose content matches the provider's selected
 * content. On acceptance it writes the chosen path, filter position and read-only state back. The
 * second overload wraps a CodeGroup and a path in a new provider and delegates to the first. Set
 * the multiselect and read-only flags before the call, because they are copied onto the dialog.
 */
using System.Text;
using System.Windows.Forms;
using Zalsatra.Core.Io;

public sealed class FileOpenTool : DialogBase
{
	private RuleSetProvider m_currentFile;
	private bool m_multiselect;
	private string m_filter;
	private bool m_showReadOnly;
	private bool m_readOnlyChecked;

	public FileOpenTool(DialogBase.DialogKind kind)
		: base(kind)
	{
	}

	public RuleSetProvider GetCurrentFile()
	{
		return m_currentFile;
	}

	public void SetCurrentFile(RuleSetProvider value)
	{
		m_currentFile = value;
	}

	public bool GetMultiselect()
	{
		return m_multiselect;
	}

	public void SetMultiselect(bool value)
	{
		m_multiselect = value;
	}

	public string GetFilter()
	{
		return m_filter;
	}

	public void SetFilter(string value)
	{
		m_filter = value;
	}

	public bool GetShowReadOnly()
	{
		return m_showReadOnly;
	}

	public void SetShowReadOnly(bool value)
	{
		m_showReadOnly = value;
	}

	public bool GetReadOnlyChecked()
	{
		return m_readOnlyChecked;
	}

	public void SetReadOnlyChecked(bool value)
	{
		m_readOnlyChecked = value;
	}

	/// <summary>
	/// When file is null, the provider from an earlier SetCurrentFile call is used, so one must
	/// already be set. The initial path is applied only when the file's path is valid.
	/// </summary>
	public bool ShowOpenDialog(RuleSetProvider file)
	{
		if (file != null)
		{
			if (GPathCommonBase.IsValidPath(file.GetPath()))
				SetInitialPath(file.GetPath());
			SetCurrentFile(file);
		}

		using (OpenFileDialog dialog = new OpenFileDialog())
		{
			dialog.ShowReadOnly = GetShowReadOnly();
			dialog.Multiselect = GetMultiselect();
			PrepareDialog(dialog);

			StringBuilder filter = new StringBuilder();
			int selectedIndex = -1;
			// Entries are joined with '|' in list order. selectedIndex keeps the last entry whose
			// content equals the selected content, or stays -1 when none match.
			for (int i = 0; i < GetCurrentFile().GetCodeGroup().GetEntries().Count; i++)
			{
				FieldDescriptor entry = GetCurrentFile().GetCodeGroup().GetEntries()[i];
				if (filter.Length > 0)
					filter.Append('|');
				filter.Append(entry.GetSignature());
				if (entry.GetContent() == GetCurrentFile().GetSelectedContent())
					selectedIndex = i;
			}

			dialog.Filter = filter.ToString();
			// FilterIndex is 1-based, so a match at i = 2 selects filter 3. With no match the
			// dialog keeps its own default.
			if (selectedIndex >= 0)
				dialog.FilterIndex = selectedIndex + 1;

			bool accepted = RunDialog(dialog);
			if (accepted)
			{
				// Converted back to 0-based, so filter 3 stores 2. Only a passed-in provider
				// receives it, while the path goes to the current provider.
				if (file != null)
					file.SetFilterIndex(dialog.FilterIndex - 1);
				SetReadOnlyChecked(dialog.ReadOnlyChecked);
				GetCurrentFile().SetPath(new GPathName(dialog.FileName));
			}
			return accepted;
		}
	}

	public bool ShowOpenDialog(CodeGroup group, GPathName path)
	{
		RuleSetProvider file = new RuleSetProvider(group.GetEntries());
		file.SetName(group.GetGroupName());
		file.SetPath(path);
		return ShowOpenDialog(file);
	}
}
