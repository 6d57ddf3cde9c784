using System.Text;
using System.Windows.Forms;

/// <summary>
/// Диалоговое окно для сохранения файла.
/// </summary>
public sealed class SaveDialogHandler : DialogBase
{
    private ContentDocument exportData;

    private FieldDescriptor selectedFormat;

    /// <summary>
    /// Инициализация.
    /// </summary>
    public SaveDialogHandler(DialogBase.DialogKind kind) : base(kind)
    {
    }

    /// <summary>
    /// Объект функции и отчета, файл которого будет сохраняться.
    /// </summary>
    public ContentDocument GetExportData()
    {
        return this.exportData;
    }

    public void SetExportData(ContentDocument data)
    {
        this.exportData = data;
    }

    public FieldDescriptor GetSelectedFormat()
    {
        return this.selectedFormat;
    }

    /// <summary>
    /// Отображает диалоговое окно сохранения и при нажатии на кнопку ОК
    /// записывает в файл создаваемый объект.
    /// </summary>
    /// <param name="document">
    /// Объект функции или отчета.
    /// </param>
    public bool SaveFile(ContentDocument document)
    {
        if (document != null)
        {
            this.SetExportData(document);
        }

        using (SaveFileDialog dialog = new SaveFileDialog())
        {
            // The file name comes from the current file data; it is null when there is none.
            dialog.FileName = this.GetFileName()?.GetPath();
            // The overwrite prompt is turned off, so an existing file is chosen without asking.
            dialog.OverwritePrompt = false;

            this.PrepareDialog(dialog);

            StringBuilder filter = new StringBuilder();

            int selectedIndex = -1;

            // The filter is built from the export data's entries, and their order sets the filter
            // index. The current content is read from the export data as well.
            for (int index = 0; index < this.GetExportData().GetCodeGroup().GetEntries().Count; index++)
            {
                FieldDescriptor format = this.GetExportData().GetCodeGroup().GetEntries()[index];

                if (filter.Length > 0)
                {
                    filter.Append('|');
                }

                filter.Append(format.GetSignature());

                // Preselects the format whose content matches the document's current one. Empty
                // contents never match.
                if (!string.IsNullOrWhiteSpace(format.GetContent()) && format.GetContent() == this.GetExportData().GetSelectedContent())
                {
                    selectedIndex = index;
                }
            }

            dialog.Filter = filter.ToString();

            if (selectedIndex >= 0)
            {
                // FilterIndex is 1-based, so entry 0 becomes index 1.
                dialog.FilterIndex = selectedIndex + 1;
            }

            bool result = this.RunDialog(dialog);

            // The file and format index are written back only on OK. selectedFormat is set only
            // when the index is within the entries.
            if (result && document != null)
            {
                document.SetPath(this.GetFileName());
                document.SetFilterIndex(this.GetFilterIndex());

                if (this.GetFilterIndex() >= 0 && this.GetFilterIndex() < document.GetCodeGroup().GetEntries().Count)
                {
                    this.selectedFormat = document.GetCodeGroup().GetEntries()[this.GetFilterIndex()];
                }
            }

            return result;
        }
    }

    public bool SaveFileFromSource(CodeGroup source)
    {
        // Wraps the group's entries in a new document, named after the group.
        ContentDocument document = new ContentDocument(source.GetEntries());

        document.SetTitle(source.GetGroupName());

        return this.SaveFile(document);
    }
}
