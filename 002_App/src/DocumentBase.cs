using Zalsatra.Core.Data.DataSource;
using Zalsatra.Core.Io;

/// <summary>
/// Base of the documents a file dialog and a save or export work on (ContentDocument,
/// RuleSetProvider): the file path, the list of file formats (code group) with the chosen one, a
/// title, and the data source and its view. The other names (GetPathName, GetFilePath, SetName) are the same jobs
/// under the names that other callers use.
/// </summary>
public abstract class DocumentBase
{
	private GPathName path;
	private CodeGroup codeGroup;
	private int formatIndex = -1;
	private string title;
	private GDataSource dataSource;
	private IDataSourceAccessor accessor;

	public GPathName GetPath()
	{
		return this.path;
	}

	public GPathName GetPathName()
	{
		return GetPath();
	}

	public GPathName GetFilePath()
	{
		return GetPath();
	}

	public void SetPath(GPathName value)
	{
		this.path = value;
	}

	/// <summary>The file formats the document can be written in or read from.</summary>
	public CodeGroup GetCodeGroup()
	{
		return this.codeGroup;
	}

	public void SetCodeGroup(CodeGroup value)
	{
		this.codeGroup = value;
	}

	/// <summary>Index of the chosen format in the code group; -1 before one is chosen.</summary>
	public int GetFormatIndex()
	{
		return this.formatIndex;
	}

	public void SetFilterIndex(int value)
	{
		this.formatIndex = value;
	}

	/// <summary>The chosen format of the code group, or null when none is chosen.</summary>
	public FieldDescriptor GetView()
	{
		if (this.codeGroup == null || this.formatIndex < 0 || this.formatIndex >= this.codeGroup.GetEntries().Count)
		{
			return null;
		}
		return this.codeGroup.GetEntries()[this.formatIndex];
	}

	/// <summary>The description (content) of the chosen format, or null when none is chosen.</summary>
	public string GetSelectedContent()
	{
		return GetView()?.GetContent();
	}

	/// <summary>
	/// Chooses the format whose description (content) is the given one, as the file dialog then
	/// preselects it (DataSourceManager: the format chosen last time); none is chosen when no format
	/// has it.
	/// </summary>
	public void SetSelectedName(string content)
	{
		int index = -1;
		if (this.codeGroup != null)
		{
			index = this.codeGroup.GetEntries().FindIndex(entry => entry.GetContent() == content);
		}
		SetFilterIndex(index);
	}

	public string GetTitle()
	{
		return this.title;
	}

	public void SetTitle(string value)
	{
		this.title = value;
	}

	public void SetName(string value)
	{
		SetTitle(value);
	}

	public GDataSource GetDataSource()
	{
		return this.dataSource;
	}

	public void SetDataSource(GDataSource value)
	{
		this.dataSource = value;
	}

	/// <summary>The view (accessor) of the data source that is saved or exported.</summary>
	public IDataSourceAccessor GetAccessor()
	{
		return this.accessor;
	}

	public void SetAccessor(IDataSourceAccessor value)
	{
		this.accessor = value;
	}
}
