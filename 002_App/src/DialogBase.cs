using System.Collections.Generic;
using System.Windows.Forms;
using Zalsatra.Core.Io;

/// <summary>
/// Base of the program's file dialogs (FileOpenTool, SaveDialogHandler): the kind of file asked
/// for, the title, the folder and file the dialog starts with, and the file, files and filter the
/// user chose. Without a start folder a dialog opens in the folder last chosen for its kind.
/// </summary>
public abstract class DialogBase
{
    /// <summary>
    /// Kind of file a dialog asks for.
    /// </summary>
    public enum DialogKind
    {
        Unknown,
        DataFile,
        CalculationFile,
        CodeTable,
        ExportDataFile,
    }

    private static readonly Dictionary<DialogKind, string> lastDirectories = new Dictionary<DialogKind, string>();

    private readonly DialogKind kind;
    private string title;
    private string initialDirectory;
    private string fileName;
    private int filterIndex = -1;
    private List<string> fileNames = new List<string>();

    protected DialogBase(DialogKind kind)
    {
        this.kind = kind;
    }

    public DialogKind GetKind()
    {
        return kind;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public void SetInitialDirectory(GPathCommonBase directory)
    {
        initialDirectory = directory?.GetPath();
    }

    /// <summary>
    /// Starts the dialog at a file: its folder becomes the start folder and its name the file name.
    /// </summary>
    public void SetInitialPath(GPathName path)
    {
        initialDirectory = System.IO.Path.GetDirectoryName(path.GetPath());
        fileName = path.GetFileName();
    }

    public void SetFileName(GPathName path)
    {
        fileName = path?.GetPath();
    }

    public void SetFileName(string name)
    {
        fileName = name;
    }

    /// <summary>
    /// The file chosen, or the one the dialog starts with; null when there is none.
    /// </summary>
    public GPathName GetFileName()
    {
        return string.IsNullOrEmpty(fileName) ? null : new GPathName(fileName);
    }

    /// <summary>
    /// All files chosen in a dialog that allows several.
    /// </summary>
    public IEnumerable<string> GetFileNames()
    {
        return fileNames;
    }

    /// <summary>
    /// Index (from 0) of the filter chosen; -1 before a file is chosen.
    /// </summary>
    public int GetFilterIndex()
    {
        return filterIndex;
    }

    protected void PrepareDialog(FileDialog dialog)
    {
        if (title != null)
            dialog.Title = title;
        string directory = initialDirectory;
        if (string.IsNullOrEmpty(directory))
            lastDirectories.TryGetValue(kind, out directory);
        if (!string.IsNullOrEmpty(directory))
            dialog.InitialDirectory = directory;
        if (!string.IsNullOrEmpty(fileName))
            dialog.FileName = fileName;
    }

    /// <summary>
    /// Shows the dialog; on OK keeps the file, the files and the filter chosen and remembers the
    /// folder for the dialog's kind.
    /// </summary>
    protected bool RunDialog(FileDialog dialog)
    {
        if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            return false;
        fileName = dialog.FileName;
        fileNames = new List<string>(dialog.FileNames);
        filterIndex = dialog.FilterIndex - 1;
        lastDirectories[kind] = System.IO.Path.GetDirectoryName(dialog.FileName);
        return true;
    }
}
